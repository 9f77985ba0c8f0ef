/*
 * Spawns a level's targets in waves and decides when the next wave starts. GameStartedFromSS loads
 * the sequence, random and indie groups from the current level and starts the ProcessRandomGroups
 * loop. SpawnNextTargets spawns every item of the current sequence group, retires random spawners
 * linked to the previous wave, creates spawners linked to this wave and advances the wave index.
 * Reports of a completed or self-destructed target lead to CheckAndSpawnNext, which starts the
 * next wave only when no live Target-type sequence target remains and the delay lock is off. The
 * code relies on Start having created the target lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using DG.Tweening;

public class TargetController_Base : MessengerEnabledBehavior
{
    /// <summary>
    /// Singleton backing field, filled lazily by Instance.
    /// </summary>
    static TargetController_Base _instance;
    int _sequenceSpawnGroupIndex;
    int _randomSpawnGroupIndex;
    int _indieSpawnGroupIndex;
    int _sequenceSpawnGroupLoopCounter;
    /// <summary>
    /// Set while StartDelaySpawnTimer waits out the longest delay in the current wave.
    /// ActiveTargetsRemaining counts it as a live target, because delayed instances are not yet in
    /// any list and would otherwise look like an empty wave.
    /// </summary>
    bool _targetSpawnDelayLock;

    /// <summary>
    /// Counts down each time the sequence runs past its last group. A value of 2 gives two passes
    /// and 1 or 0 give one pass. A negative value is never decremented and never equals 0, so the
    /// sequence wraps forever.
    /// </summary>
    int _spawnGroupsLoopCount;
    protected List<TargetSpawnGroup> _sequenceSpawnGroups;
    protected List<TargetSpawnGroup> _indieSpawnGroups;
    protected List<TargetSpawnGroup> _randomSpawnGroups;
    /// <summary>
    /// Holds one spawner per started random group. A spawner is added when the wave index reaches
    /// the group's linkedStart and removed when that group's linkedEnd wave is passed.
    /// </summary>
    protected List<RandomSpawner> _randomSpawners;
    
    protected List<GameObject> _sequenceTargets;
    protected List<GameObject> _randomTargets;
    protected List<GameObject> _indieTargets;

    Transform _instancesRoot;

    /// <summary>
    /// Loop condition of ProcessRandomGroups. Clearing it ends the loop after its current wait.
    /// </summary>
    bool _processRandomGroups;

    void dummy()
    {
        Debug.Log(_indieSpawnGroupIndex + _randomSpawnGroupIndex);
    }

    #region [ Properties ]

    public int SequenceSpawnGroupIndex
    {
        get
        {
            return this._sequenceSpawnGroupIndex;
        }
        set
        {
            _sequenceSpawnGroupIndex = value;
        }
    }

    #endregion

    #region [ Unity Methods ]

    public void Start()
    {
        // All four lists are created together, so checking one of them stands for all four.
        if (_sequenceTargets == null)
        {
            _sequenceTargets = new List<GameObject>();
            _indieTargets = new List<GameObject>();
            _randomTargets = new List<GameObject>();
            _randomSpawners = new List<RandomSpawner>();
        }

        // If no object has this name, Find returns null and reading transform throws.
        _instancesRoot = GameObject.Find(Settings.InstancesRootGameObjectName).transform;
    }

    #endregion

    #region [ Public Methods ]


    public void SpawnNextTargets()
    {
        // No wave starts after the game has ended, or once the index is past the last group with
        // no loops left.
        if (GameplayController_Base.Instance.CurrentState == GameplayController_Base.GameplayStates.GameEnded)
            return;

        if (_sequenceSpawnGroupIndex >= _sequenceSpawnGroups.Count)
            return;

        if (this._sequenceTargets == null)
            this._sequenceTargets = new List<GameObject>();

        // Tracks the longest item delay so the lock lasts until the last delayed item of this wave
        // is active. For example, delays of 0.5, 2 and 1 lock spawning for 2 seconds.
        float longestDelay = 0.0f;
        foreach (TargetSpawnItem spawn in _sequenceSpawnGroups[_sequenceSpawnGroupIndex].spawnList)
        {
            DelaySpawn(spawn, _sequenceTargets, string.Empty);
            longestDelay = longestDelay < spawn.spawnDelay ? spawn.spawnDelay : longestDelay;
        }

        // The coroutine is started by name so that it can be stopped by name. Stopping it first
        // restarts the lock timer for the new wave.
        StopCoroutine("StartDelaySpawnTimer");
        StartCoroutine("StartDelaySpawnTimer", longestDelay);



        //last sequence index from a previous set
        int lastSequenceIndex;
        //if sequence index = 0 then we are at the end of the list, else just get the last index
        lastSequenceIndex = SequenceSpawnGroupIndex == 0 ? _sequenceSpawnGroups.Count - 1 : _sequenceSpawnGroupIndex - 1;

        // The index still points at the wave just spawned, so the previous wave is index - 1. At
        // index 0 this wraps to the last group, which matches a loop back from the end. With 4
        // groups, index 0 gives 3 and index 2 gives 1.
        RemoveRandomSpawnGroupTargets(lastSequenceIndex);

        // Runs before the increment, so linkedStart is compared with the index of the wave just
        // spawned.
        CheckAndAddRandomSpawnGroups();

        //we can increment now
        SequenceSpawnGroupIndex++;

        if (_sequenceSpawnGroupIndex >= _sequenceSpawnGroups.Count)
        {
            if (_spawnGroupsLoopCount > 0)
                _spawnGroupsLoopCount--;

            if (_spawnGroupsLoopCount != 0)
                _sequenceSpawnGroupIndex = 0;
        }
    }

    protected IEnumerator StartDelaySpawnTimer(float duration)
    {
        _targetSpawnDelayLock = true;
        yield return new WaitForSeconds(duration);
        _targetSpawnDelayLock = false;
    }

    /// <summary>
    /// Sets all targets to their disengage state. This usually plays the disengage (defeat) or introduction animatione in targets.
    /// </summary>
    public void DisengageAllTargets()
    {
        foreach(GameObject target in _sequenceTargets)
        {
            if(target != null)
                target.SendMessage("Disengage", SendMessageOptions.DontRequireReceiver);
        }

        foreach(GameObject target in _randomTargets)
        {
            if(target != null)
                target.SendMessage("Disengage", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void CleanUpAllTargets()
    {
        RemoveNullTargetsFromAllLists();
        CleanUpTargetsInList(_sequenceTargets);
        CleanUpTargetsInList(_randomTargets);
        CleanUpTargetsInList(_indieTargets);
        ResetController();
    }

    public void CleanUpTargetsInList(List<GameObject> targetList)
    {
        foreach (GameObject target in targetList)
        {
            if(target == null)
                continue;

            target.SendMessage("StartLevoduction", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void ReportTargetComplete(GameObject completedTarget) {
        // Completions reported outside running play are ignored.
        if(GameplayController_Base.Instance.CurrentState != GameplayController_Base.GameplayStates.PlayRunning)
            return;
        

        StartCoroutine(ReportTargetCompleteDelay(completedTarget));
    }

    private IEnumerator ReportTargetCompleteDelay(GameObject completedTarget)
    {
        // Polls once per frame until the ball is no longer live, so the wave check happens only
        // after the play is over.
        while(GameBallController_Base.Instance.ActiveBall.BallIsLive)
        {
            yield return null;
        }
        
        //Don't move the line of scrimmage up when completing a touchdown
        if( LevelController_Base.Instance.CurrentLevel.gameType == LevelSettings_Base.GameTypes.TheDrive && !GameRules_Base.Instance.CheckTargetInEndzone(completedTarget) )
        { 
            // Only happens in The Drive for completions outside the endzone: the line of scrimmage
            // moves to the completed target's z, then the sequence targets behind it are
            // destroyed.
            CheckAndUpdateLineOfScrimmage(completedTarget);
            PruneTargetsBehindLineOfScrimmage();
        }
        CheckAndSpawnNext();
    }

    private void CheckAndUpdateLineOfScrimmage(GameObject completedTarget)
    {
        DownAndDistanceController.Instance.SetDownAndDistance(completedTarget.transform.position.z);
    }

    private void PruneTargetsBehindLineOfScrimmage()
    {
        foreach(GameObject target in _sequenceTargets)
        {
            if(target != null)
            {
                // A target is removed if it is less than 1 unit past the new line. With the line
                // at 30, a target at z 30.5 self-destructs and one at 31 stays.
                if(target.transform.position.z < DownAndDistanceController.Instance.LineOfScrimmage + 1.0f)
                {
                    target.SendMessage("SelfDestruct", 0, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    public void ReportTargetSelfDestruct(GameObject selfDestructedTarget)
    {
        if(GameplayController_Base.Instance.CurrentState != GameplayController_Base.GameplayStates.PlayRunning)
            return;
        
        CheckAndSpawnNext();
    }

    public bool TargetsRemainInLevel()
    {
        RemoveNullTargets(_sequenceTargets);
        // This stays true while any wave remains. With looping, the index is reset to 0, so it
        // stays true until the loop count runs out.
        if(_sequenceSpawnGroupIndex  < _sequenceSpawnGroups.Count)
            return true;
        if(ActiveTargetsRemaining())
            return true;

        return false;
    }

    void CheckAndSpawnNext()
    {
        if(!ActiveTargetsRemaining())
        {
            // Any sequence targets still present, such as shields or bonuses that do not keep play
            // going, get StartLevoduction before the next wave spawns.
            this.CleanUpTargetsInList(_sequenceTargets);
            this.SpawnNextTargets();
        }
    }

    #endregion

    #region [ Utility Methods ]
    /// <summary>
    /// Clears only the lists and the wave index. The objects are not destroyed, which is why
    /// CleanUpAllTargets messages them first.
    /// </summary>
    private void ResetController()
    {
        SequenceSpawnGroupIndex = 0;

        _sequenceTargets.Clear();
        _randomTargets.Clear();
        _indieTargets.Clear();
        _randomSpawners.Clear();
    }

    protected Vector3 InitialTargetPosition(TargetSpawnItem t)
    {
        Vector3 randomSpawn = Vector3.zero;
        // Each axis gets an offset between -range and +range. For example, a range x of 2 gives an
        // x offset in [-2, 2].
        if(t.spawnRandom)
        {
            randomSpawn = new Vector3(UnityEngine.Random.Range(t.spawnRandomRange.x, -t.spawnRandomRange.x), 
                                  UnityEngine.Random.Range(t.spawnRandomRange.y,-t.spawnRandomRange.y), 
                                  UnityEngine.Random.Range(t.spawnRandomRange.z, -t.spawnRandomRange.z));
        }

        Vector3 spawnPoint = t.spawnPoint;
        // Relative points are shifted along z by the current line of scrimmage. A spawnPoint of
        // (0, 0, 10) with the line at 25 gives z 35.
        if(!t.absolutePos)
        {
            spawnPoint = new Vector3(0.0f, 0.0f, DownAndDistanceController.Instance.LineOfScrimmage) + t.spawnPoint;
        }

        spawnPoint += randomSpawn;

        // Caps z at a random value between 56 and 59. A computed z of 70 becomes, for example,
        // 57.3, while a z of 40 is kept.
        spawnPoint.z = Mathf.Min(spawnPoint.z, UnityEngine.Random.Range(56.0f, 59.0f));
        return spawnPoint;
    }

    private void LoadSpawnTargets()
    {
        _sequenceSpawnGroups = LevelController_Base.Instance.CurrentLevel.sequenceSpawnGroups;
        _randomSpawnGroups = LevelController_Base.Instance.CurrentLevel.randomSpawnGroups;
        _indieSpawnGroups = LevelController_Base.Instance.CurrentLevel.indieSpawnGroups;

        _spawnGroupsLoopCount = LevelController_Base.Instance.CurrentLevel.loopSequenceSpawnGroups;
    }

    protected virtual void DelaySpawn(TargetSpawnItem spawnItem, List<GameObject> targetList, string spawnGroupID)
    {
        StartCoroutine(DelaySpawn_CR(spawnItem, targetList, spawnGroupID));
    }

    protected virtual IEnumerator DelaySpawn_CR(TargetSpawnItem spawnItem, List<GameObject> targetList, string spawnGroupID)
    {
        if(spawnItem == null)
        { 
            Debug.LogError("Spawn Item is NULL"); 
            yield break; 
        } //bypass error

        //Fail safe - if the prefab is an empty string
        if(spawnItem.spawnPrefabName == string.Empty)
        {
            Debug.LogError("I am missing a spawn target: " + spawnItem.spawnPrefabName);
            yield break;
        }

        // The path is the resource root plus the type name with "s/" plus the prefab name, so type
        // Target with name X loads from "…Targets/X".
        GameObject prefab = Resources.Load(GameSettings_Base.miniGamePrefabResourcePath + spawnItem.spawnType.ToString() + "s/" + spawnItem.spawnPrefabName) as GameObject;
        GameObject spawnInstance = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
        // The instance is placed right away and stays inactive during the delay. Its position
        // therefore uses the line of scrimmage at call time, not at activation time.
        spawnInstance.SetActive(false);

        //set the position and parent
        spawnInstance.transform.position = InitialTargetPosition(spawnItem);
        spawnInstance.transform.parent = _instancesRoot;
        // Sequence targets pass an empty ID, so their names end in "-ID". Random targets end in
        // "-ID" plus the spawner's ID, which is what GetTargetsBySpawnGroupID matches.
        spawnInstance.name += "-ID" + spawnGroupID;
        yield return new WaitForSeconds(spawnItem.spawnDelay);

        spawnInstance.SetActive(true);

        // The default of -1 means no timed self-destruct.
        if(spawnItem.selfDestructTime > -1.0f)
        {
            spawnInstance.SendMessage("SelfDestruct", spawnItem.selfDestructTime, SendMessageOptions.DontRequireReceiver);
        }

        // Unlike the earlier SendMessage calls, these two require a receiver, so Unity reports an
        // error if the prefab has no matching method.
        spawnInstance.SendMessage("SetDestroyEvent", spawnItem.destroyEvent);
        spawnInstance.SendMessage("SetDestroyDelay", spawnItem.destroyDelay);

        //add to target list
        targetList.Add(spawnInstance);
    }

    /// <summary>
    /// Matching is on the ID at the end of the object name.
    /// </summary>
    private List<GameObject> GetTargetsBySpawnGroupID(string spawnGroupID, List<GameObject> targetList)
    {
        List<GameObject> matchingGroup = new List<GameObject>();
        foreach (GameObject target in targetList)
        {
            if(target == null)
                continue;

            // Matching on the name ending keeps IDs that share a prefix apart. For ID "RSG1-1", a
            // name ending in "-IDRSG1-10" does not match.
            if(target.name.EndsWith("-ID" + spawnGroupID))
            {
                matchingGroup.Add(target);
            }
        }
        
        return matchingGroup;
    }

    protected virtual void CheckAndAddRandomSpawnGroups()
    {
        int i = 0;
        // i counts every group in the list, including those not started now. The third group
        // starting at wave 2 gets the ID "RSG2-2".
        foreach (TargetSpawnGroup randomSpawn in _randomSpawnGroups)
        {
            if(randomSpawn.linkedStart == _sequenceSpawnGroupIndex)
            {
                // A new spawner's timer starts at 0, so it may spawn on the next 0.2-second tick.
                // The ID is "RSG" plus the wave index, "-" and the group's position in the list.
                RandomSpawner rs = new RandomSpawner();
                rs.spawnGroup = randomSpawn;
                rs.spawnGroupID = "RSG" + _sequenceSpawnGroupIndex.ToString() + "-" + i.ToString();
                _randomSpawners.Add (rs);
            }
            i++;
        }
    }

    protected virtual IEnumerator ProcessRandomGroups()
    {
        // Timers are reduced by this fixed 0.2 each tick, not by the real elapsed time.
        float updateFreq = 0.2f;
        _processRandomGroups = true;
        while(_processRandomGroups)
        {
            foreach (RandomSpawner spawner in _randomSpawners)
            {
                spawner.UpdateTimer(updateFreq);
                // A spawner fires only when its timer has reached 0 and fewer than
                // randomMaxTargets of its own targets exist.
                if(spawner.CanSpawnNewTarget(_randomTargets))
                {
                    TargetSpawnItem spawnItem = spawner.NextSpawnItem();
                    // Items are taken in order and wrap around. The timer then restarts at a
                    // random value between the group's minimum and maximum frequency.
                    DelaySpawn(spawnItem, _randomTargets, spawner.spawnGroupID);
                    spawner.ResetTimer();
                }
            }

            yield return new WaitForSeconds(updateFreq);
        }
    }

    protected virtual void RemoveRandomSpawnGroupTargets(int sequenceLevel)
    {
        // Spawners are collected first and removed afterwards, because removing from a list inside
        // its foreach throws InvalidOperationException.
        List<RandomSpawner> removeRandomSpawners = new List<RandomSpawner>();
        foreach (RandomSpawner spawner in _randomSpawners)
        {
            // A spawner whose linkedEnd never matches a passed wave stays until ResetController
            // clears the list.
            if(spawner.spawnGroup.linkedEnd == sequenceLevel)
            {
                CleanUpAndRemoveTargetsByID(spawner.spawnGroupID, this._randomTargets);
                removeRandomSpawners.Add(spawner);
            }
        }

        foreach (RandomSpawner spawner in removeRandomSpawners)
        {
            _randomSpawners.Remove(spawner);
        }
    }

    /// <summary>
    /// This method was created to provide for a method of removing missed targets when the spawn sequence moves on
    /// Self destruct all random targets
    /// </summary>
    protected virtual void CleanUpAndRemoveTargetsByID(string spawnGroupID, List<GameObject> targetList)
    {
        RemoveNullTargets(targetList);
        List<GameObject> matchingTargets = GetTargetsBySpawnGroupID(spawnGroupID, targetList);
        foreach (GameObject target in matchingTargets)
        {
            // This call requires a receiver, so every matching random target needs a SelfDestruct
            // method.
            target.SendMessage("SelfDestruct", 0.0f);
        }
    }

    #endregion

    #region [ Target List Utility Methods ]

    bool ActiveTargetsRemaining()
    {
        RemoveNullTargets(_sequenceTargets);

        bool remain = false;
        //going to prune all target groups in targets that have target rigs as a child
        //if there is at least one target rig that has an active game state
        //and that the target rig is a valid active target type (not a bonus not a shield)
        //then we know there is still an active target disc
        foreach (GameObject surfaceGroup in _sequenceTargets)
        {
            if(surfaceGroup != null)
            {
                // Sequence objects without a TargetGroupManager_Base never keep the wave alive.
                TargetGroupManager_Base tgm  = surfaceGroup.GetComponent<TargetGroupManager_Base>();
                if(tgm != null && tgm.IsLive && IsValidActiveTargetType(tgm))
                    remain = true;
            }
        }

        // Pending delayed spawns count as remaining targets; see _targetSpawnDelayLock.
        if(_targetSpawnDelayLock)
            remain = true;

        return remain;
    }

    //valid active targets are targets only that can keep play going
    //shields and bonus do not count
    public bool IsValidActiveTargetType(TargetGroupManager_Base gm)
    {
        bool valid = false;
        // Only the Target type counts. Every other type, such as Shield or Bonus, falls to the
        // default case and returns false.
        switch (gm.targetType)
        {
            case TargetRigNode.TargetTypes.Target:
                valid = true;
                break;

            default:
                break;
        }

        return valid;
    }

    public void RemoveNullTargetsFromAllLists()
    {
        RemoveNullTargets(_sequenceTargets);
        RemoveNullTargets(_randomTargets);
        RemoveNullTargets(_indieTargets);
    }

    void RemoveNullTargets(List<GameObject> goList)
    {
        // Unity's == treats destroyed objects as null, so this also drops targets that have been
        // destroyed.
        goList.RemoveAll( item => item == null );
    }

    void DebugTargetList(List<GameObject> targetList)
    {
        string result = "Target List: ";
        foreach (GameObject target in targetList)
        {
            TargetGroupManager_Base gm = target.GetComponent<TargetGroupManager_Base>();
            if(gm.IsLive)
                result += target.name + ", ";
        }

        Debug.Log(result);
    }
    #endregion

    #region [ Reference Methods ]
    
    public void Reset()
    {
        // Unlike ResetController, this resets only the wave index and leaves every list as it is.
        SequenceSpawnGroupIndex = 0;
    }
    #endregion

    #region [ Virtual Methods ]

    protected override IEnumerator GameStartedFromSS()
    {
        yield return null;
        // The level is read one frame after the start message, before the random loop begins.
        LoadSpawnTargets();
        // Started by name, matching how the coroutine is stopped elsewhere.
        StartCoroutine("ProcessRandomGroups");
        
    }

    protected override IEnumerator GameEndedFromSS()
    {
        // The loop stops at its next check, which is at most one 0.2-second wait later.
        _processRandomGroups = false;
        yield return null;
    }

    protected override IEnumerator GameOver()
    {
        _processRandomGroups = false;
        yield return null;
    }

    protected override IEnumerator KickOffStarted()
    {
        yield return null;
    }

    protected override IEnumerator Incomplete(Football football)
    {
        yield return null;
    }

    #endregion

    #region [ Singleton ]
    public static TargetController_Base Instance
    {
        get
        {
            // A destroyed instance converts to false, so the getter searches again. It reuses any
            // controller already in the scene, or else adds one to "__GameplayControllers",
            // creating that object if needed.
            if (!_instance)
            { 
                TargetController_Base[] objects = FindObjectsOfType(typeof(TargetController_Base)) as TargetController_Base[];
                if(objects.Length > 0)
                {
                    _instance = objects[0];
                }
            }
            if (_instance == null)
            {
                GameObject parent = GameObject.Find("__GameplayControllers");
                if(parent == null)
                {
                    parent = new GameObject();
                    parent.name = "__GameplayControllers";
                }
                _instance = parent.AddComponent<TargetController_Base>();
            }
            return _instance;
        }
    }
    #endregion


}
