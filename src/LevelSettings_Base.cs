/*
 * Serializable description of one level: game type, limiter and its limits, score tiers, time
 * bonus, field position and three lists of target spawn groups. Each spawn group is meant to sit
 * in the one list matching its spawnGroupType, which AddToCorrectSpawnGroup enforces when a type
 * changes. The constructor seeds one empty sequence group. Duplicate and Copy build a clone whose
 * spawn groups are duplicated one by one.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class LevelSettings_Base : ICopyPaste 
{
    public enum GameTypes
    {
        Waves,
        HighScore,
        SeekAndDestroy,
        TheDrive,
        Accuracy,
        Zones,
    }

    public enum GameLimiters
    {
        TimeLimit,
        BallLimit,
        AccuracyLimit
    }

    /// <summary>
    /// The foldout flags are editor display state; Copy carries over only foldout.
    /// </summary>
    public bool foldout; 
    public bool randomSpawnGroupFoldout;
    public bool indieSpawnGroupFoldout;

    public bool sequencepawnGroupFoldout = true;
    public List<TargetSpawnGroup> sequenceSpawnGroups;
    public List<TargetSpawnGroup> indieSpawnGroups; 

    public List<TargetSpawnGroup> randomSpawnGroups;

    public string levelName = "New Level";
    public GameTypes gameType;
    public GameLimiters gameLimiter;
    public int Tier1Score;
    public int Tier2Score;
    public int Tier3Score;
    public int timeLimit;
    public int ballLimit;
    public float accuracyLimit;

    public float levelScoreMultiplier = 1f;

    /// <summary>
    /// The loop counts default to 1 for each spawn-group list.
    /// </summary>
    public int loopSequenceSpawnGroups = 1;
    public int loopRandomSpawnGroups = 1;
    public int loopIndieSpawnGroups = 1;

    public bool useTimeBonus;
    public bool showTimeBonusCountdown;
    public int timeBonusMax;
    public float timeBonusMaxPercentage;
    public float timeBonusMinPercentage;

    public float startingFieldPosition;
    public int advanceIncrement;

    /// <summary>
    /// These private flags are not serialized by Unity, so they reset whenever the settings are
    /// reloaded.
    /// </summary>
    private bool showGUIError = false;
    private bool showSequenceGroupGUIError = false;
    private bool showRandomGroupGUIError = false;
    private bool showIndieGroupGUIError = false;
    
    public bool ShowGUIError 
    {
        get { return showGUIError; }
        set {showGUIError = value;} 
    }
    
    public bool ShowSequenceGroupGUIError 
    {
        get { return showSequenceGroupGUIError; }
        set {showSequenceGroupGUIError = value;} 
    }
    
    public bool ShowRandomGroupGUIError 
    {
        get { return showRandomGroupGUIError; }
        set {showRandomGroupGUIError = value;} 
    }
    
    public bool ShowIndieGroupGUIError 
    {
        get { return showIndieGroupGUIError; }
        set {showIndieGroupGUIError = value;} 
    }

    public LevelSettings_Base()
    {
        // Any new instance, including the target built by Duplicate, starts with one default
        // sequence group and two empty lists.
        Initialize();
    }

    public int GetLimiterVal()
    {
        if (gameLimiter == GameLimiters.AccuracyLimit) {
            // The accuracy limit is truncated toward zero; for example, 87.9 gives 87 and 0.75
            // gives 0.
            return (int)accuracyLimit;
        }
        else if (gameLimiter == GameLimiters.BallLimit)
        {
            return ballLimit;
        }
        else
        {
            // TimeLimit and any unmatched limiter fall through to timeLimit.
            return timeLimit;
        }
    }

    /// <summary>
    /// Counts only sequence groups; for example, groups with 3 and 4 spawns give 7, whatever the
    /// random and indie lists hold.
    /// </summary>
    public int TotalTargetCount()
    {
        int count = 0;
        foreach(TargetSpawnGroup sg in sequenceSpawnGroups)
        {
            count += sg.spawnList.Count;
        }
        return count;
    }

    // This is used in editor for changing targetspawngroup types
    public void RemoveSpawnGroupFromAllLists(TargetSpawnGroup sg)
    {
        RemoveSpawnGroupFromList(indieSpawnGroups, sg);
        RemoveSpawnGroupFromList(sequenceSpawnGroups, sg);
        RemoveSpawnGroupFromList(randomSpawnGroups, sg);
    }
    
    public void RemoveSpawnGroupFromList(List<TargetSpawnGroup> list, TargetSpawnGroup sg)
    {
        // List.Remove drops the first match and does nothing when the group is absent.
        list.Remove(sg);
    }

    public void AddToCorrectSpawnGroup(TargetSpawnGroup spawnGroup)
    {
        // Removing first means a group whose type changed moves rather than appearing in two
        // lists. A type matching none of the three branches leaves the group in no list.
        RemoveSpawnGroupFromAllLists(spawnGroup);
        
        if (spawnGroup.spawnGroupType == TargetSpawnGroup.SpawnGroupTypes.IndieSpawn)
        {
            indieSpawnGroups.Add(spawnGroup);
        }
        if (spawnGroup.spawnGroupType == TargetSpawnGroup.SpawnGroupTypes.RandomSpawn)
        {
            randomSpawnGroups.Add(spawnGroup);
        }   
        if (spawnGroup.spawnGroupType == TargetSpawnGroup.SpawnGroupTypes.SequenceSpawn)
        {
            sequenceSpawnGroups.Add(spawnGroup);
        }
    }
    
    // Make sure the level is set up with at least 1 sequence group
    private void Initialize()
    {
        sequenceSpawnGroups = new List<TargetSpawnGroup>();
        sequenceSpawnGroups.Add(new TargetSpawnGroup());

        randomSpawnGroups = new List<TargetSpawnGroup>();
        indieSpawnGroups = new List<TargetSpawnGroup>();
    }

    /// <summary>
    /// T must be LevelSettings_Base or a subclass, or the casts in Copy throw InvalidCastException.
    /// </summary>
    public T Duplicate<T>() where T : new()
    {
        return this.Duplicate<T>(this);
    }

    public T Duplicate<T>(System.Object src) where T : new()
    {
        // new T() runs the constructor, so the target already holds one default sequence group
        // before Copy fills it.
        T newTarget = new T();
        System.Object newObj = Copy(src, newTarget);
        return (T)newObj;
    }

    public System.Object Copy(System.Object srcObj, System.Object targetObj)
    {
        LevelSettings_Base src = (LevelSettings_Base)srcObj;
        LevelSettings_Base target = (LevelSettings_Base)targetObj;

        target.foldout = src.foldout;
        // The clone's name gains a suffix; for example, "Level 1" becomes "Level 1(Clone)".
        target.levelName = src.levelName + "(Clone)";
        target.gameType = src.gameType;
        target.gameLimiter = src.gameLimiter;
        target.Tier1Score = src.Tier1Score;
        target.Tier2Score = src.Tier2Score;
        target.Tier3Score = src.Tier3Score;
        target.timeLimit = src.timeLimit;
        target.ballLimit = src.ballLimit;
        target.accuracyLimit = src.accuracyLimit;
        target.startingFieldPosition = src.startingFieldPosition;
        target.advanceIncrement = src.advanceIncrement;
        target.levelScoreMultiplier = src.levelScoreMultiplier;
        target.loopSequenceSpawnGroups = src.loopSequenceSpawnGroups;
        target.loopRandomSpawnGroups = src.loopRandomSpawnGroups;
        target.loopIndieSpawnGroups = src.loopIndieSpawnGroups;
        target.useTimeBonus = src.useTimeBonus;
        target.timeBonusMaxPercentage = src.timeBonusMaxPercentage;
        target.timeBonusMinPercentage = src.timeBonusMinPercentage;
        target.timeBonusMax = src.timeBonusMax;
        target.showTimeBonusCountdown = src.showTimeBonusCountdown;

        if (target.sequenceSpawnGroups == null) {
            target.sequenceSpawnGroups = new List<TargetSpawnGroup>();
        }
        // Clearing drops the constructor's default group, so the clone's sequence list matches the
        // source count exactly.
        target.sequenceSpawnGroups.Clear();
        foreach (TargetSpawnGroup tsg in src.sequenceSpawnGroups) {
            // Each group goes through its own Duplicate rather than sharing the source reference.
            target.sequenceSpawnGroups.Add(tsg.Duplicate<TargetSpawnGroup>());
        }

        // The random and indie lists are appended without clearing. They come out matching the
        // source only when the target starts empty, as a freshly constructed one does.
        foreach (TargetSpawnGroup tsg in src.randomSpawnGroups) {
			target.randomSpawnGroups.Add(tsg.Duplicate<TargetSpawnGroup>());
        }

        foreach (TargetSpawnGroup tsg in src.indieSpawnGroups) {
            target.indieSpawnGroups.Add(tsg.Duplicate<TargetSpawnGroup>());
        }

        return target;
    }
}
