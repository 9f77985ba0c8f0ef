/*
 * Holds the serializable settings of one spawn group: its ordered items, its kind, the wave
 * indexes where a random group starts and ends, and the random timing and target cap. A new group
 * starts with one default item and its foldout open. Duplicate creates a new T and fills it
 * through Copy, which copies every field except showGUIError. Copy rebuilds the spawnList from
 * item duplicates, so the two groups share no items.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

[Serializable]
public class TargetSpawnGroup : ICopyPaste
{
	public string spawnGroupName;
	public List<TargetSpawnItem> spawnList;
	public bool foldout;
    public SpawnGroupTypes spawnGroupType;
    /// <summary>
    /// This is the sequence wave index at which a RandomSpawner is created for this group.
    /// linkedEnd is the wave whose passing removes it.
    /// </summary>
    public int linkedStart;
    public int linkedEnd;
    public int randomSpawnLoop;
    public float randomFrequencyMin;
    public float randomFrequencyMax;
    /// <summary>
    /// This caps how many of this group's targets, counted by name, may exist at once.
    /// </summary>
    public int randomMaxTargets;
    private bool showGUIError;
    public bool randomDestroyOnNextWave = true;

    public TargetSpawnGroup()
	{
        Initialize();
    }
	
	public enum SpawnGroupTypes
	{
		SequenceSpawn,
		RandomSpawn,
		IndieSpawn
	}
	
	public bool ShowGUIError
    {
        get { return showGUIError; }
        set { showGUIError = value; }
    }

    private void Initialize()
    {
        spawnList = new List<TargetSpawnItem>();
        spawnList.Add(new TargetSpawnItem());
        foldout = true;
    }
    
    public T Duplicate<T>() where T : new()
    {
        return this.Duplicate<T>(this);
    }

    public T Duplicate<T>(object src) where T : new()
    {
        T cpy = new T();
        // T must be TargetSpawnGroup, or the casts in Copy throw InvalidCastException.
        object result = this.Copy(src, cpy);

        return (T) result;
    }

    public object Copy(object srcObj, object targetObj)
    {
        TargetSpawnGroup tSrcObj = (TargetSpawnGroup)srcObj;
        TargetSpawnGroup tTargetObj = (TargetSpawnGroup)targetObj;

        tTargetObj.foldout = tSrcObj.foldout;
        tTargetObj.spawnGroupName = tSrcObj.spawnGroupName;
        tTargetObj.spawnGroupType = tSrcObj.spawnGroupType;
        tTargetObj.linkedStart = tSrcObj.linkedStart;
        tTargetObj.linkedEnd = tSrcObj.linkedEnd;
        tTargetObj.randomSpawnLoop = tSrcObj.randomSpawnLoop;
        tTargetObj.randomFrequencyMin = tSrcObj.randomFrequencyMin;
        tTargetObj.randomFrequencyMax = tSrcObj.randomFrequencyMax;
        tTargetObj.randomMaxTargets = tSrcObj.randomMaxTargets;
        tTargetObj.randomDestroyOnNextWave = tSrcObj.randomDestroyOnNextWave;

        //create a new list from source to target
        if(tTargetObj.spawnList == null)
            tTargetObj.spawnList = new List<TargetSpawnItem>();

        // The new target's constructor already added one default item. Clearing the list drops
        // that item, so the copy ends with exactly the source's items.
        tTargetObj.spawnList.Clear();
        foreach(TargetSpawnItem ctp in tSrcObj.spawnList)
        {
            tTargetObj.spawnList.Add( ctp.Duplicate<TargetSpawnItem>() );
        }

        return tTargetObj;
    }
}
