/*
 * A singleton holding the game's difficulty tuning values. The inspector values are used until
 * GameStartedFromSS runs. At that point, unless overrideDifficultySettings is set, one row is read
 * from the SQLite Difficulty table for the active game's difficulty and replaces the fields. If no
 * row matches, the existing values stay in place.
 */
using UnityEngine;
using System.Collections;

public class DifficultyController : MessengerEnabledBehavior {
    private static DifficultyController _instance;

    public bool overrideDifficultySettings = false;

    public float passRushDelay = 3f;
    public float startFieldPos = -40f;
	public bool passRushEnabled = true;
    public int scoreToBeat = 6;
    public int gameLength = 60;
    public float tackleModifier = 1f; // lower is better / more missed tackles / more broken tackles
    public float breakTackleModifier = 1f; // lower is better / less yards after contact
    public float chaseModifier = 1f; // lower is better / moved faster
    public float defenderCatchHeight = 1f; // multiplier of how high the defender jumps for an int
    public float defenderDropMultiplier = 1f; // how fast a defender drops back in coverage

    // Accessor
    public static DifficultyController Instance{
        get{
            // Any DifficultyController already in the scene is found and cached first.
            if  (!_instance){
                DifficultyController[] ctrls = FindObjectsOfType(typeof(DifficultyController)) as DifficultyController[];
                if(ctrls.Length > 0) _instance = ctrls[0];
            }
            
            // If none exists, the component is added to the "__GameplayControllers" object, which
            // is created when it is missing. Later calls return the cached instance.
            if(_instance == null) { 
                GameObject controllers = GameObject.Find("__GameplayControllers");

                if(controllers == null){
                    Debug.Log("Accessing INstance"); 
                    controllers = new GameObject();
                    controllers.name = "__GameplayControllers";
                }

                _instance = controllers.AddComponent<DifficultyController>();
            }
            return _instance;
        }
    }

    void Awake() {
     
    }

    void LoadDifficultSettings(){
        // The default of 1 is replaced in both branches by the active game's difficulty.
        int dif = 1;

        if(SceneScript_Base.Instance.ActiveGame.GameType == 1){
            dif = SceneScript_Base.Instance.ActiveGame.Difficulty;
        }
        else{
            dif = SceneScript_Base.Instance.ActiveGame.Difficulty;
        }
        
        // Only an integer is concatenated into the query text.
        string q = "SELECT * FROM Difficulty WHERE nDifficultyID = " + dif.ToString();
        
        SQLiteQuery qr = new SQLiteQuery(DB.Instance.db, q);
        
        // Step is called once, so only the first matching row is read.
        if(qr.Step()){                        
            scoreToBeat = qr.GetInteger("nScoreToBeat");
            // The integer column is widened to float for the field.
            startFieldPos = qr.GetInteger("nStartFieldPos");
            gameLength = qr.GetInteger("nGameLength");
            tackleModifier = (float)qr.GetDouble("nTackleModifier");
            breakTackleModifier = (float)qr.GetDouble("nBreakTackleModifier");
            chaseModifier = (float)qr.GetDouble("nChaseModifier");
            passRushDelay = (float)qr.GetDouble("nPassRushDelay");
            defenderCatchHeight = (float)qr.GetDouble("nDefenderCatchHeight");
            defenderDropMultiplier = (float)qr.GetDouble("nDefenderDropMultiplier");
        }           
        
        // The query is released whether or not a row was found.
        qr.Release();
    }

    protected override IEnumerator IntroStarted() {

        yield return null;
    }

    protected override IEnumerator GameStartedFromSS() {
        
        // With the override set, the values from the inspector or from other code are kept as they
        // are.
        if(!overrideDifficultySettings){
            LoadDifficultSettings();
        }

        yield return null;
    }

   

}
