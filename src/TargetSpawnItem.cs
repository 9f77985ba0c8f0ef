/*
 * Describes one spawned target: its prefab name and type, which together give the resource path,
 * its position and optional random offset, the delay before activation, an optional self-destruct
 * time and the destroy settings sent to the instance. Duplicate and Copy work as in the group type
 * and copy every field except showGUIError.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[Serializable]
public class TargetSpawnItem : ICopyPaste
{
	public Vector3 spawnPoint;
	public Vector3 spawnRandomRange;
	public bool spawnRandom;
	public string spawnPrefabName;
	public float spawnDelay;
	/// <summary>
	/// When false, spawnPoint is relative to the line of scrimmage along z.
	/// </summary>
	public bool absolutePos;
	public SpawnTypes spawnType;
    /// <summary>
    /// The default of -1 means no timed self-destruct. The instance gets SelfDestruct only when
    /// this value is above -1.
    /// </summary>
    public float selfDestructTime = -1.0f;
    private bool showGUIError;
    public enum DestroyEvent
    {
        Completed,
        NextSpawnGroup
    }
    public DestroyEvent destroyEvent;
    public float destroyDelay = -1.0f;

    public bool ShowGUIError
    {
        get { return showGUIError; }
        set { showGUIError = value; }
    }

    public T Duplicate<T>() where T : new()
    {
        return this.Duplicate<T>(this);
    }

    public T Duplicate<T>(object src) where T : new()
    {
        T cpy = new T();
        object result = this.Copy(src, cpy);

        return (T) result;
    }

    public object Copy(object srcObj, object targetObj)
    {
        TargetSpawnItem tSrcObj = (TargetSpawnItem)srcObj;
        TargetSpawnItem tTargetObj = (TargetSpawnItem)targetObj;

        // Vector3 is a struct, so positions and ranges are copied by value and later edits do not
        // affect the source.
        tTargetObj.spawnPoint = tSrcObj.spawnPoint;
        tTargetObj.spawnRandom = tSrcObj.spawnRandom;
        tTargetObj.spawnRandomRange = tSrcObj.spawnRandomRange;
        tTargetObj.spawnPrefabName = tSrcObj.spawnPrefabName;
        tTargetObj.spawnDelay = tSrcObj.spawnDelay;
        tTargetObj.absolutePos = tSrcObj.absolutePos;
        tTargetObj.spawnType = tSrcObj.spawnType;
        tTargetObj.selfDestructTime = tSrcObj.selfDestructTime;
        tTargetObj.destroyEvent = tSrcObj.destroyEvent;
        tTargetObj.destroyDelay = tSrcObj.destroyDelay;

        return tTargetObj;
    }
   
    public enum SpawnTypes
    {
    	None,
    	Target,
    	Shield,
    	Bonus
    }
}
