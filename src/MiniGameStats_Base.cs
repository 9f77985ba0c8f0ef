/*
 * Base for mini-game stats with throw, hit and miss counters and a list of hit values. The
 * counters are zeroed on Start and again one frame after the game-start event. Instance returns
 * the first scene instance or creates one on a new object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MiniGameStats_Base : MessengerEnabledBehavior {

    private static MiniGameStats_Base _instance;

    protected int _passesThrown;
    protected int _hits;
    protected int _misses;
    protected List<float> _hitList;

    public virtual void Start()
    {
        Reset();
    }

    protected void Reset()
    {
        // Reset keeps the existing list and clears it, creating the list only on first use.
        if (_hitList == null) {
            _hitList = new List<float>();
        }
        _hitList.Clear();
        _passesThrown = 0; 
        _hits = 0;
        _misses = 0;
    }

    protected override IEnumerator GameStartedFromSS()
    {
        // Waits one frame before zeroing, so the reset lands after other handlers of the same
        // event have run that frame.
        yield return null;
        Reset();

    }

    // MARK: Singleton Members
    public static MiniGameStats_Base Instance {
        get {
            // Unity's overloaded bool treats a destroyed instance as missing.
            if (!_instance)
            {
                // check if an instance is already available in the scene graph
                MiniGameStats_Base[] managerArray = FindObjectsOfType(typeof(MiniGameStats_Base)) as MiniGameStats_Base[];
                
                if (managerArray.Length > 0)
                {
                    // set the 'singleton' instance
                    _instance = managerArray [0];
                }
            }
            
            // no instance available!
            if (_instance == null) {
                GameObject go = new GameObject();
                _instance = go.AddComponent<MiniGameStats_Base>();
                go.name = "__GameplayControllers";            
            }
            
            return _instance;
        }
    }
}
