using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds one random group's countdown and its round-robin position in that group's spawn list.
/// </summary>
public class RandomSpawner
{
	public float spawnTimer;
	public List<GameObject> spawnedTargets;
	public TargetSpawnGroup spawnGroup;
	public int spawnItemIndex;
	public string spawnGroupID;
	
	public RandomSpawner()
	{
        spawnedTargets = new List<GameObject>();
    }
	
	//set the new rand base_on the min/max freq
    public void ResetTimer()
    {
        // The next wait is random between randomFrequencyMin and randomFrequencyMax.
        spawnTimer = UnityEngine.Random.Range(spawnGroup.randomFrequencyMin, spawnGroup.randomFrequencyMax);
    }

    //get the count for the current random spawned active targets
    public int ActiveTargetCount(List<GameObject> targetList)
    {
        int count = 0;
        //go through all the new targets
        foreach (GameObject target in targetList)
        {
            //if its null move on
            if(target == null)
                continue;
            
            if(target.name.Contains(spawnGroupID))
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// A target may spawn only when the list is not empty, the timer has run out, and fewer than
    /// randomMaxTargets targets carrying this ID are tracked.
    /// </summary>
    public bool CanSpawnNewTarget(List<GameObject> targetList)
    {
        if(this.spawnGroup.spawnList.Count == 0)
            return false;

        //if the spawntimer is greater than 0 then we cannot spawn
        if(spawnTimer > 0.0f)
            return false;

        if(ActiveTargetCount(targetList) < spawnGroup.randomMaxTargets)
            return true;
        
        return false;
    }
	
	public void UpdateTimer(float deltaTime)
	{
		// A timer that goes below zero stays negative until the next call. CanSpawnNewTarget
		// treats that the same as zero.
		if (spawnTimer > 0.0f)
		{
			spawnTimer -= deltaTime;
		}
		else
		{
			spawnTimer = 0.0f;
		}
	}

    public TargetSpawnItem NextSpawnItem()
    {
        if(spawnGroup.spawnList.Count == 0)
            return null;
        
        // Items are used round-robin: with 3 items the order is 0, 1, 2, 0.
        TargetSpawnItem spawnItem = spawnGroup.spawnList[spawnItemIndex];
        
        if(spawnItemIndex < spawnGroup.spawnList.Count - 1)
        {
            spawnItemIndex++;
        }
        else
        {
            spawnItemIndex = 0;
        }
        
        return spawnItem;
    }

    public void CleanUpSpawnedTargets()
    {

    }
}
