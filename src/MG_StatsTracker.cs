/*
 * Collects per-game passing stats from messenger events. Passed counts throws; TargetHit counts
 * hits, extends the streak and records the pass distance; Incomplete breaks the streak. Derived
 * figures such as incompletions, longest or average distance and accuracy are computed on each
 * call. The counters are reset on Start and again when the game starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MG_StatsTracker : MessengerEnabledBehavior 
{
    protected int _passesThrown;
    protected int _targetsHit;
    protected int _deflectorsHit;
    protected int _longestStreak;
    /// <summary>
    /// The current streak counts consecutive target hits and drops to 0 on an incompletion; the
    /// longest streak keeps its maximum.
    /// </summary>
    protected int _currentStreak;
    
    /// <summary>
    /// One entry per target hit: the ball's z position minus the line of scrimmage.
    /// </summary>
    protected List<float> _passDistanceList;

    public int LongestStreak {
        get {return _longestStreak; }
    }

    public int PassesThrown {
        get { return _passesThrown; }
    }

    public int TargetsHit {
        get { return _targetsHit; }
    }

    public int Incompletions
    {
        // For example, 10 passes and 7 hits give 3 incompletions.
        get { return _passesThrown - _targetsHit; }
    }

    public  IEnumerator Start()
    {
        _passDistanceList = new List<float>();
        ResetStats();
        yield return null;
    }

    public void ResetStats()
    {
        _passesThrown = 0;
        _targetsHit = 0;
        _deflectorsHit = 0;
        _currentStreak = 0;
        _longestStreak = 0;
        _passDistanceList = new List<float>();
    }

    public float LongestCompletion()
    {
        // Starting from 0, an empty list or only negative distances return 0.
        float distanceResult = 0f;
        
        foreach(float f in _passDistanceList) 
        {
            if (f > distanceResult) 
            {
                distanceResult = f;
            }
        }
        
        return distanceResult;
    }
    
    public float AverageCompletion()
    {
        float distanceResult = 0f;
        
        foreach(float f in _passDistanceList) 
        {
            distanceResult += f;
        }
        
        // For example, 10, 20 and 30 average to 20; an empty list returns 0 instead of dividing by
        // zero.
        return _passDistanceList.Count > 0 ? distanceResult/_passDistanceList.Count : 0f;
    }
    
    public float AccuracyPercentage()
    {
        // Returns a 0-based fraction, not a percentage: 7 hits from 10 passes give 0.7. Zero
        // passes return 0.
        return _passesThrown > 0 ? (float)_targetsHit / (float)_passesThrown : 0f;
    }

    private void RecordTargetHitDistance(Football football)
    {
        // For example, a ball at z 45 with the line at 20 records 25.
        _passDistanceList.Add(football.transform.position.z - DownAndDistanceController.Instance.LineOfScrimmage);
    }

    private void RecordStreak(bool targetHit)
    {
        if (targetHit) 
        {
            _currentStreak++;
            // For example, hit, hit, miss, hit leaves the current streak at 1 and the longest at
            // 2.
            _longestStreak = Mathf.Max (_longestStreak, _currentStreak);
        }
        else
        {
            _currentStreak = 0;
        }
    }
    
    protected override IEnumerator GameStartedFromSS()
    {
        // We have to reset on this during SS due to the delay in setup
        ResetStats();
        yield return null;
    }

    protected override IEnumerator GameEndedFromSS()
    {
        yield return null;
    }

    protected override IEnumerator Passed(Football football)
    {
        // Only the throw count changes here; the streak moves on Incomplete or TargetHit.
        _passesThrown++;
        yield return null;
    }

    protected override IEnumerator Incomplete(Football football)
    {
        RecordStreak(false);
        yield return null;
    }

    protected override IEnumerator TargetHit(Football football)
    {
        _targetsHit++;
        RecordStreak(true);

        RecordTargetHitDistance(football);
        yield return null;
    }
    
    // MARK: Singleton Members
    private static MG_StatsTracker _instance;
    
    public static MG_StatsTracker Instance
    {
        get
        {
            
            // Unity's overloaded bool treats a destroyed instance as missing.
            if(!_instance)
            {
                // check if an instance is already available in the scene graph
                MG_StatsTracker[] managerArray = FindObjectsOfType(typeof(MG_StatsTracker)) as MG_StatsTracker[];
                
                if(managerArray.Length > 0)
                {
                    // set the 'singleton' instance
                    _instance = managerArray[0];
                }
            }
            
            // no instance available!
            if( _instance == null)
            {
                // Unlike LevelController_Base.Instance, this creates a new "__GameplayControllers"
                // object instead of looking for an existing one.
                GameObject go = new GameObject();
                _instance = go.AddComponent<MG_StatsTracker>();
                go.name = "__GameplayControllers";            
            }
            
            return _instance;
        }
    }
}
