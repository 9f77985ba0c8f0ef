/*
 * Loads level definitions from a GameSettings_Base asset in Resources and activates one level.
 * LoadLevelData stores the chosen LevelSettings_Base and replaces this object's GameRules_Base
 * component with the type matching the level's game type. The level properties read that stored
 * level, so LoadLevelData must run before them. Instance returns a scene-wide singleton and
 * creates one when none exists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelController_Base : MessengerEnabledBehavior 
{
    public static int LevelID;

    protected LevelSettings_Base    _currentLevel;

    /// <summary>
    /// Combined with GameSettings_Base.subFolderName this gives the Resources path
    /// "GameSettings/GameSettings_MiniGame1".
    /// </summary>
    protected string _resourceName = "GameSettings_MiniGame1";
    public int LevelCount
    {
        // Reloads the settings asset on every read and returns -1 when the asset cannot be loaded.
        get { 
            GameSettings_Base gs = GetGameSettings();
            if (gs != null)
            {
                return gs.levels.Count;
            }

            return -1;
        }
    }

    public LevelSettings_Base CurrentLevel
    {
        get { return _currentLevel; }
    }

    public int LevelTime
    {
        // This property and the ones after it that read the current level throw
        // NullReferenceException until LoadLevelData has set _currentLevel.
        get { return _currentLevel.timeLimit; }
    }

    public string CurrentLevelName
    {
        get { return _currentLevel.levelName; }
    }

    // Use this for initialization
    IEnumerator Start () 
    {
        yield return null;
    }
	
    void Update()
    {
    }

    public LevelSettings_Base GetLevel(int levelID)
    {
        GameSettings_Base gs = GetGameSettings();

        if (gs == null) {
            return null;
        }

        // levelID is a zero-based index; a value outside 0..Count-1 throws
        // ArgumentOutOfRangeException from the list indexer.
        return gs.levels[levelID];
    }

    public string LevelName(int levelID)
    {
        GameSettings_Base gs = GetGameSettings();

        if (gs == null) {
            return string.Empty;
        }

        return gs.levels[levelID].levelName;
    }

    private GameSettings_Base GetGameSettings()
    {
        return GetGameSettings(_resourceName);
    }

    private GameSettings_Base GetGameSettings(string gameSettingName)
    {
		string       resourceName = GameSettings_Base.subFolderName + gameSettingName;
        // Resources.Load returns null when no GameSettings_Base asset exists at that path; callers
        // handle null by returning null, empty or -1, or by logging.
        GameSettings_Base levelData = Resources.Load<GameSettings_Base>(resourceName);
        
        return levelData;
    }

    public void LoadLevelData(int levelID)
    {
        // Load the level data from the Game Settings
        GameSettings_Base gs = GetGameSettings();

        if (gs != null)
        {
            // _currentLevel must be set before InitGameRules, which reads its gameType and
            // gameLimiter.
            _currentLevel = gs.levels[levelID];
            InitGameRules();
        }
        else
        {
            Debug.Log ("Level Settings is NULL");
        }
    }

    private void InitGameRules()
    {
        GameRules_Base gr = GetComponent<GameRules_Base>();
        if (gr != null) {
            // Destroy takes effect at the end of the frame, so the old rules component still
            // exists while the new one is added.
            Destroy(gr);
        }

        GameRules_Base newRules = null;
        if ( _currentLevel.gameType == LevelSettings_Base.GameTypes.Waves)
        {
            newRules = gameObject.AddComponent<GameRules_Waves>();
        }

        if (_currentLevel.gameType == LevelSettings_Base.GameTypes.HighScore)
        {
            newRules = gameObject.AddComponent<GameRules_HighScore>();
        }

        if (_currentLevel.gameType == LevelSettings_Base.GameTypes.TheDrive)
        {
            newRules = gameObject.AddComponent<GameRules_TheDrive>();
        }

        // Game types without a branch here, namely SeekAndDestroy, Accuracy and Zones, get the
        // plain GameRules_Base.
        if (newRules == null)
        {
            newRules = gameObject.AddComponent<GameRules_Base>();
        }

        // Hands the level's limiter to the new rules component, where checks such as
        // GameRules_Waves compare against it.
        newRules.Limiter = CurrentLevel.gameLimiter;

    }

    public List<TargetSpawnGroup> SpawnGroups
    {
        get { return _currentLevel.sequenceSpawnGroups; }
    }

    public virtual int InitialBallCount
    {
        get { 
            return CurrentLevel.ballLimit;
        }
    }

    // MARK: Singleton Members
    private static LevelController_Base _instance = null;

    public static LevelController_Base Instance
    {
        get
        {
            // Unity's overloaded bool treats a destroyed instance as missing, so a stale reference
            // triggers a fresh scene search.
            if(!_instance)
            {
                LevelController_Base[] controllerArray = FindObjectsOfType(typeof(LevelController_Base)) as LevelController_Base[];
                
                if(controllerArray.Length > 0)
                {
                    _instance = controllerArray[0];
                }
            }

            if( _instance == null)
            {
                // Reuses an existing "__GameplayControllers" object when there is one, so the
                // controllers can share a single host.
                GameObject go = GameObject.Find ("__GameplayControllers");
                if(go == null)
                {
                    go = new GameObject();
                    go.name = "__GameplayControllers";
                }
                _instance = go.AddComponent<LevelController_Base>();

            }
            
            return _instance;
        }
    }
}
