/*
 * Abstract base for a game's scorekeeper, holding the current score, bonus and score to beat
 * behind virtual properties that subclasses can override. Scoring flows from a hit GameObject to
 * its Scoreable component, whose hit value, multiplier and target type go to CalculateScore and
 * then to ReportScore. In this base the calculation returns 0 and reporting does nothing. Static
 * events let display code react to score and bonus changes, and FinalScoreTierLevel ranks the
 * combined score against the current level's tier thresholds.
 */
using UnityEngine;
using System.Collections;

public abstract class ScoreKeeper_Base : MessengerEnabledBehavior
{

    //Singleton variable
    static ScoreKeeper_Base _instance = null;

    protected int _currentScore;
    protected int _currentBonus;
    /// <summary>
    /// Read and written only through ConvertMode.
    /// </summary>
    ConvertModes _convertMode;
    protected bool _objectiveCompleted;
    
    /// <summary>
    /// Default target of 2 until ScoreToBeat is assigned.
    /// </summary>
    protected int _scoreToBeat = 2;

	protected float _levelScoreMultiplier = 1.0f;
    
    //---------------------------------------------------------------
	//---------------------------------------------------------------
	//-----------  Instances and Events  ------------------------/
	//---------------------------------------------------------------
	//---------------------------------------------------------------


    public delegate void ScoreUpdated(bool isPlayerTeam, int score, bool animate);
    public delegate void BonusUpdated(int bonus, bool animate);

    public static float GlobalScoreMultiplier = 1.0f;
    
   

    /// <summary>
    /// Static events, so subscribers hear raises from any scorekeeper instance.
    /// </summary>
    public static event ScoreUpdated UpdateScoreDisplay;
    public static event BonusUpdated UpdateBonusDisplay;

    protected ScoreKeeper_Base() { }

    public virtual int CurrentScore
    {

        get { return _currentScore; }
        set { _currentScore = value; }
    }

    public virtual int ScoreToBeat
    {
        get { return _scoreToBeat; }
        set { _scoreToBeat = value; }
    }

    public virtual int TimeBonus
    {
        get { return _currentBonus; }
    }

   

    public virtual int FinalTimeBonus
    {
        get
        {
            return _currentBonus;
        }
    }

    public virtual int FinalTargetScore
    {
        get { return _currentScore; }
    }

    /// <summary>
    /// Bonus plus score, e.g. 40 + 120 = 160; FinalScoreTierLevel ranks this value.
    /// </summary>
    public virtual int FinalCombinedScore
    {
        get { return _currentBonus + _currentScore; }
    }

    public ScoreKeeper_Base.ConvertModes ConvertMode
    {
        get { return _convertMode; }
        set { _convertMode = value; }
    }

    //---------------------------------------------------------------
	//---------------------------------------------------------------
	//-----------  Errery-Day ScoreKeeper Functions -/
	//---------------------------------------------------------------
	//---------------------------------------------------------------

    protected virtual string FormatScoreForDisplay(int score)
    {

        // Pad our display so it looks like 02 instead of 2
        if (score < 10)
        {
            // Only single digits are padded: 7 shows as "07", 12 as "12".
            return "0" + score.ToString();
        }
        else
        {
            return score.ToString();
        }
    }

    /// <summary>
    /// The null check lets a raise go through when nothing has subscribed.
    /// </summary>
    protected virtual void UpdateScoreDisplayEvent (bool isPlayerTeam, int score, bool animate)
    {
        if (UpdateScoreDisplay != null)
        {
            UpdateScoreDisplay(isPlayerTeam, score, animate);
        }
    }

    protected virtual void UpdateBonusDisplayEvent(int bonus, bool animate)
    {
        if (UpdateBonusDisplay != null)
        {
            UpdateBonusDisplay(bonus, animate);
        }
    }

    public virtual void ForceScoreUpdate()
    {
       
    }


    public virtual void FailedFirstDownConversion()
    {
        
    }

    public virtual void AutomaticConversion()
    {
       
    }
    
    //---------------------------------------------------------------
	//---------------------------------------------------------------
    //-----------  Score Calculations -/
	//---------------------------------------------------------------
	//---------------------------------------------------------------

    public virtual int FinalScoreTierLevel()
    {
        // Thresholds are checked from Tier3 down and must be exceeded, not just met; with tiers of
        // 100, 200 and 300, a combined score of 200 ranks 1 and 301 ranks 3.
        LevelSettings_Base level = LevelController_Base.Instance.CurrentLevel;

        if (FinalCombinedScore > level.Tier3Score)
        {
            return 3;
        }
        else if (FinalCombinedScore > level.Tier2Score)
        {
            return 2;
        }
        else if (FinalCombinedScore > level.Tier1Score)
        {
            return 1;
        }
        else
            return 0;
    }


    /// <summary>
    /// The score is calculated first so the value reported is the one returned; a target without a
    /// Scoreable scores 0, and that 0 is still reported.
    /// </summary>
    public virtual int CalculateAndReportScore(GameObject target)
    {
        int score = CalculateScore(target);
        ReportScore(score, target.transform);
        return score;
    }

    public virtual int CalculateScore(GameObject target)
    {
        Scoreable scoringInfo = target.GetComponent<Scoreable>();
        
        if(scoringInfo != null) {
            return CalculateScore(scoringInfo);
        }
        else{
            return 0; 
        }
    }

    public virtual int CalculateScore(Scoreable scoreable)
    {
       return CalculateScore(scoreable.BaseHitValue, scoreable.ScoreMultiplier, scoreable.TargetType, scoreable.transform);
    }

    public virtual int CalculateScore(int baseHitValue, float scoreMultiplier, TargetRigNode.TargetTypes targetType, Transform target)
    {
        return 0;
      
    }

    public virtual void ReportScore(int score)
    {
        ReportScore(score, null);
    }
    public virtual void ReportScore(int score, Transform scoreLocation)
    {
    }
    

    /// <summary>
    /// Targets without a Scoreable are ignored; otherwise the Scoreable's base hit value is passed
    /// on as the bonus.
    /// </summary>
    public virtual void ReportBonus(GameObject bonusTarget)
    {
        Scoreable scoreInfoHolder = bonusTarget.GetComponent<Scoreable>();
        if (scoreInfoHolder != null)
        {
            ReportBonus(scoreInfoHolder);
        }
    }

    public virtual void ReportBonus(Scoreable scoreable)
    {
        ReportBonus(scoreable.BaseHitValue, scoreable.TargetType, scoreable.transform);
    }

    public virtual void ReportBonus(int Bonus, TargetRigNode.TargetTypes targetType, Transform scoreLocation)
    {
        Debug.Log("Reporting Bonus from Base");
    }

    //---------------------------------------------------------------
	//---------------------------------------------------------------
    //-----------  Objective Completion -/
	//---------------------------------------------------------------
	//---------------------------------------------------------------


    public virtual bool CheckObjectiveCompleted()
    {
        return false;
    }

    /// <summary>
    /// Distance past the line of scrimmage, truncated toward zero: a hit at 47.8 with the line at
    /// 30 scores 17.
    /// </summary>
    protected virtual int DistBasedScore(float targetHitPos)
    {

        return (int)(targetHitPos - DownAndDistanceController.Instance.LineOfScrimmage);
    }

    /// <summary>
    /// Records that the objective was met; CheckObjectiveCompleted in this base still returns
    /// false, so subclasses decide how the flag is read.
    /// </summary>
    protected override IEnumerator ObjectiveCompleted()
    {
        Debug.Log("Received Objective Completed from Base Scorekeeper");
        _objectiveCompleted = true;
        yield return null;
    }

    //Singleton
    public static ScoreKeeper_Base Instance
    {
        // Returns the cached instance, else the first ScoreKeeper_Base found in the loaded scene,
        // with the same destroyed-object recheck as PanelController.Instance.
        get
        {
            if (!_instance)
            {
                // check if a ScoreKeeper_Base is already available in the scene graph
                var scoreKeepers = FindObjectsOfType(typeof(ScoreKeeper_Base)) as ScoreKeeper_Base[];
                if (scoreKeepers.Length>0) //only set it if there's actually one
                    _instance = scoreKeepers[0];
            }
            
            // nope, create a new one
            if (_instance == null)
            {
                var go = new GameObject();
                _instance = go.AddComponent<ScoreKeeper_Base>();
                go.name = "__GameplayControllers";
            }

            return _instance;
        }
    }

    #region Nested type: EnumName

    /// <summary>
    /// Values held by ConvertMode.
    /// </summary>
    public enum ConvertModes
    {
        None,
        Start,
        Success,
        Fail

    }
    #endregion
}
