/*
 * Holds one defender's assignment: where it lines up for man and for zone, its coverage at the
 * snap, after a shift and during a pass rush, the zone indices for coverage and pass rush, and
 * whether it blitzes. Copy makes a deep copy, building new zone lists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class DefenderAssignments : ICopyPaste
{
    public enum Align
    {
        XWR, YWR, ZWR, QB, Zone0, Zone1, Zone2, Zone3, Zone4, Zone5, Zone6, Zone7, Zone8, None
    }

    public enum Cover
    {
        Zone, XWR, YWR, ZWR, DblXWR, DblYWR, DblZWR, PassRush, DblBest, DblFastest, DblTopScorer, DblRandom, DblDeepest, SplitDeepest, UnderShadow, CenterField, DeepCenterField, Ditto, None, DblShallowest
    }

    public Align AlignMan;
    public Align AlignZone;
    public Cover Snap;
    public Cover Shift = Cover.Ditto;
    public Cover PassRush = Cover.Ditto;
    public List<int> Zones;
    public List<int> PassRushZones;
    public bool Blitzer = true;

    public DefenderAssignments()
    {
        Zones = new List<int>();
        PassRushZones = new List<int>();
    }

    public T Duplicate<T>() where T : new()
    {
        return this.Duplicate<T>(this);
    }

    /// <summary>
    /// T must be DefenderAssignments or a subclass, since any other type makes the casts in Copy
    /// throw. A null source throws once its fields are read.
    /// </summary>
    public T Duplicate<T>(object src) where T : new()
    {
        T target = new T();
        object returnVal = Copy(src, target);
        return (T)returnVal;
    }

    public object Copy(object srcObj, object targetObj)
    {
        DefenderAssignments src = (DefenderAssignments)srcObj;
        DefenderAssignments target = (DefenderAssignments)targetObj;

        target.AlignMan = src.AlignMan;
        target.AlignZone = src.AlignZone;
        target.Snap = src.Snap;
        target.Shift = src.Shift;
        target.PassRush = src.PassRush;
        target.Blitzer = src.Blitzer;
        // Fresh lists keep later zone edits on either object from reaching the other.
        target.Zones = new List<int>();

        foreach (int val in src.Zones)
        {
            target.Zones.Add(val);
        }
        target.PassRushZones = new List<int>();
        foreach (int val in src.PassRushZones)
        {
            target.PassRushZones.Add(val);
        }

        return target;
    }
}
