/*
 * Tracks one game's offensive stats for the quarterback and three receivers, then turns them into
 * career records and achievement reports. Play notices drive it. PlayStart clears the per-play
 * fields and captures the line of scrimmage. Passed, Intercepted, RecordCatch, Down and Score fill
 * those fields in, and PlayEnd folds them into the PlayerGameStats objects through RecordPlayData.
 * A game start replaces the four stats objects and takes the game ID. A game end outside the
 * tutorial writes career stats and, after a delay, reports achievements.
 */
using UnityEngine;
using System.Collections;

public class StatsTracker : MessengerEnabledBehavior 
{
  static StatsTracker _instance;

  /// <summary>
  /// Resolves the singleton lazily. The first StatsTracker found in the scene is reused; otherwise
  /// a new GameObject named __GameplayControllers is created to host one. The !_instance test uses
  /// Unity's object check, so a destroyed tracker is looked up again.
  /// </summary>
  public static StatsTracker Instance
  {
    get
    {
      if (!_instance)
      {
        // check if an StatsTracker is already available in the scene graph
        StatsTracker[] trackers = FindObjectsOfType(typeof(StatsTracker)) as StatsTracker[];
        if (trackers.Length > 0)
        {
          _instance = trackers[0];
        }
      }
      // nope, create a new one
      if (_instance == null)
      {
        GameObject gameplayControl = new GameObject();
        _instance = gameplayControl.AddComponent<StatsTracker>();
        gameplayControl.name = "__GameplayControllers";
      }
      return _instance;
    }
  }

  /// <summary>
  /// Replaced with new objects at every game start, so they hold one game's totals; StatsByName
  /// maps ball carriers onto them.
  /// </summary>
  public PlayerGameStats QB;
  public PlayerGameStats xWR;
  public PlayerGameStats yWR;
  public PlayerGameStats zWR;

  /// <summary>
  /// Per-play fields, reset by InitPlayVariables at each play start; NaN marks a position not yet
  /// recorded.
  /// </summary>
  private float _playStartLOS;
  private float _playEndFieldPosition;
  private float _playCatchFieldPos;
  private FP_Controller_Base _playBallCarrier;
  private bool _passPlay;
  private bool _passComplete;
  private bool _score;
  private float _teamYards;

  public int StatsGameID;

  void Update () {
	
  }

  #region Play Data handling
  private void InitPlayVariables()
  {
    _playBallCarrier = null;
    _playCatchFieldPos = float.NaN;
    _playStartLOS = float.NaN;
    _playEndFieldPosition = float.NaN;
    _passPlay = false;
    _passComplete = false;
    _score = false;
  }

  void RecordPlayData()
  {
    //bail early if the score was a conversion
    if (_score && ScoreKeeper_Base.Instance.ConvertMode != ScoreKeeper_Base.ConvertModes.Start)
      return;

    float finalYardage = 0;
    float yardsAfterCatch = 0;
    float rushYards = 0;
    int receptions = 0;

    // Incomplete and intercepted passes add nothing here; their attempts and interceptions were
    // already counted when those notices arrived.
    if (_passPlay)              //pass
    {
      if (_passComplete)
      {
        if (_playBallCarrier == null)
        {
          Debug.LogError("No Ball Carrier");
          return;
        }
        var receiver = StatsByName(_playBallCarrier.transform.name);
        // a completion
        finalYardage = _playEndFieldPosition - _playStartLOS;
        yardsAfterCatch = Mathf.Max(_playEndFieldPosition - _playCatchFieldPos, 0);
        receptions++;
        if (finalYardage > receiver.longestReception)
          receiver.longestReception = finalYardage;

        // The same yards go to both the QB's passing total and the receiver's receiving total,
        // including negative gains.
        QB.passingYards += finalYardage;
        receiver.receivingYards += finalYardage;
        receiver.receptions += receptions;
        receiver.yardsAfterCatch += yardsAfterCatch;

        if(_score)
        {
          QB.passingTDs++;
          receiver.receivingTDs++;
        }
      }
    }
    else                                                    //rush
    {
      if (_playBallCarrier == null)
      {
        Debug.LogError("No Ball Carrier");
        return;
      }
      var ballCarrier = StatsByName(_playBallCarrier.transform.name);
      // Rushing attempts are always charged to the QB, while the yards, longest rush and
      // touchdowns go to whoever carried the ball.
      QB.rushingAttempts++;
      rushYards = _playEndFieldPosition - _playStartLOS;
      if (rushYards > ballCarrier.longestRush)
        ballCarrier.longestRush = rushYards;

      ballCarrier.rushingYards += rushYards;
      if(_score)
      {
        ballCarrier.rushingTDs++;
      }
    }
  }

  #endregion
  /// <summary>
  /// Applies the static formula to the QB's current game totals.
  /// </summary>
  public float QBRating()
  {
    //(completions, attempts, touchdowns, interceptions)
    return QBRating(QB.completions, QB.attempts, QB.passingTDs, QB.interceptions, QB.passingYards);
  }

  /// <summary>
  /// Standard four-part passer rating. Each part is capped at 2.375, and the sum divided by 6 and
  /// multiplied by 100 gives at most 158.3. Example: 10 of 20, 150 yards, 1 TD and 1 interception
  /// give parts 1.0, 1.125, 1.0 and 1.125, so 4.25 / 6 × 100 ≈ 70.8. Zero attempts returns 0 before
  /// any division.
  /// </summary>
  public static float QBRating(float completions, float attempts, float touchdowns, float interceptions, float yards)
  {
    if (attempts == 0) return 0f;

    float aPart = Mathf.Clamp(((completions / attempts) - 0.3f) * 5.0f, 0f, 2.375f);
    float bPart = Mathf.Clamp(((yards / attempts) - 3f) * 0.25f, 0f, 2.375f);
    float cPart = Mathf.Clamp((touchdowns / attempts) * 20f, 0f, 2.375f);
    float dPart = 2.375f - (interceptions / attempts) * 25f;

    // this will kick in if more than 9.5% of a quarterback's passes are
    // intercepted; like the other parts, this one stops at 0
    if (dPart < 0f) dPart = 0f;

    float qbRating = ((aPart + bPart + cPart + dPart) / 6f) * 100f;

    qbRating = Mathf.Clamp(qbRating, 0f, 158.3f);

    return qbRating;
  }

  private PlayerGameStats StatsByName(string name)
  {
    // Matches by case-sensitive substring in the order QB, X, Y, Z, so the first match wins. A
    // name that contains none of them falls back to the QB after a warning.
    if (name.Contains("QB"))
      return QB;

    if (name.Contains("X"))
      return xWR;

    if (name.Contains("Y"))
      return yWR;

    if (name.Contains("Z"))
      return zWR;

    Debug.LogWarning("This is a mistake, should always be one of the players");
    return QB;
  }

  #region Special Common Play functions

  protected override IEnumerator GameStartedFromSS()
  {
    // Each game starts with new stats objects, which drops the previous game's totals; the base
    // coroutine runs last.
    QB = new PlayerGameStats();
    // test to pick up the player for the play
    QB.player = Team_Offense.Instance.QB != null ? Team_Offense.Instance.QB : null;

    xWR = new PlayerGameStats();
    xWR.player = Team_Offense.Instance.X_Receiver != null ? Team_Offense.Instance.X_Receiver : null;

    yWR = new PlayerGameStats();
    yWR.player = Team_Offense.Instance.Y_Receiver != null ? Team_Offense.Instance.Y_Receiver : null;

    zWR = new PlayerGameStats();
    zWR.player = Team_Offense.Instance.Z_Receiver != null ? Team_Offense.Instance.Z_Receiver : null;

    //GameFlow_Base.Instance.GameID returns -1 (not initialized) 
    StatsGameID = SceneScript_Base.Instance.ActiveGame.GameID;

    yield return base.GameStartedFromSS();
  }

  protected override IEnumerator GameEndedFromSS()
  {
    // Tutorial games write no career stats and report no achievements. Achievements run as a
    // separately started coroutine, so this returns after one frame.
    if (SceneScript_Base.Instance.ActiveGame.GameType != GameFlow_Base.GameType.Tutorial)
    {
      UpdatePlayerCareerStats();
      UpdateTeamCareerStats();
      StartCoroutine("UpdateAchievements");
    }
    yield return null;
  }

  /// <summary>
  /// This tells us to RSD on our career team
  /// </summary>
  void UpdateTeamCareerStats()
  {
    //RecordStats should have already given us
    // our final score and target score.

    var team = new GT_Team(Career.Instance.CareerTeamID);
    team.GamesPlayed++;
    // Only a score strictly above ScoreToBeat counts as a win. Yards and touchdowns add the QB's
    // passing to the QB's own rushing, truncated to ints.
    if (ScoreKeeper_Base.Instance.CurrentScore > ScoreKeeper_Base.Instance.ScoreToBeat)
      team.Wins++;
    team.PointsTotal += ScoreKeeper_Base.Instance.CurrentScore;
    team.YardTotal += (int)(QB.passingYards + QB.rushingYards);
    team.TDTotal += (int)(QB.passingTDs + QB.rushingTDs);
  }

  void UpdatePlayerCareerStats()
  {
    // Needs all four players assigned at game start, since each player's Attributes is read
    // directly.
    var QbCarrer = new PlayerCareerStats(QB.player.Attributes.PlayerID, QB);

    var xWRCareer = new PlayerCareerStats(xWR.player.Attributes.PlayerID, xWR);

    var yWRCareer = new PlayerCareerStats(yWR.player.Attributes.PlayerID, yWR);

    var zWRCareer = new PlayerCareerStats(zWR.player.Attributes.PlayerID, zWR);
  }

  IEnumerator UpdateAchievements()
  {
    // Waits 1.5 seconds, then reports each achievement group in turn.
    yield return new WaitForSeconds(1.5f);

    QBAchievement();
    PassingYardsGameAchievement();
    WinsAchievement();
    RushingYardsAchievement();
    ScorerAchievement();
  }


  void QBAchievement()
  {
    // We need to report passing yards
    // first check for no passes
    float passingYards = QB.passingYards;
    if (passingYards < 0)
      passingYards = 0f;

    //this is a hack to insure that 5 gets reported OK.
    // (I beleive this would have been an issue on previous versions of google play services as well)
    if (passingYards < 5f && passingYards > 0)
      passingYards = 5f;

    // Progress is yards divided by the goal, times 10000. For example, 1250 yards reports 5000
    // toward the 2500-yard goal and 1250 toward the 10000-yard goal.
    float percentComplete = passingYards / 2500f * 10000f;
    GT_Achievements.ReportAchievement("gt2_ac_qb_rookie", percentComplete);

    percentComplete = passingYards / 10000f * 10000f;
    GT_Achievements.ReportAchievement("gt2_ac_qb_pro", percentComplete);

    percentComplete = passingYards / 25000f * 10000f;
    GT_Achievements.ReportAchievement("gt2_ac_qb_allstar", percentComplete);

    percentComplete = passingYards / 50000f * 10000f;
    GT_Achievements.ReportAchievement("gt2_ac_qb_halloffame", percentComplete);
  }

  void PassingYardsGameAchievement()
  {
    // The checks are independent, so 250 yards reports both the 100 and the 200 achievements.
    if (QB.passingYards >= 100f)
      GT_Achievements.ReportAchievement("gt2_ac_passing_100");

    if (QB.passingYards >= 200f)
      GT_Achievements.ReportAchievement("gt2_ac_passing_200");

    if (QB.passingYards >= 300f)
      GT_Achievements.ReportAchievement("gt2_ac_passing_300");
  }

  void WinsAchievement()
  {
    // A win reports a count of 1 to each of the four wins achievements; a tie or loss reports
    // nothing.
    if (ScoreKeeper_Base.Instance.CurrentScore > ScoreKeeper_Base.Instance.ScoreToBeat)
    {
      float numWins = 1f;
      GT_Achievements.ReportAchievement("gt2_ac_wins_rookie", numWins);
      GT_Achievements.ReportAchievement("gt2_ac_wins_pro", numWins);
      GT_Achievements.ReportAchievement("gt2_ac_wins_allstar", numWins);
      GT_Achievements.ReportAchievement("gt2_ac_wins_halloffame", numWins);
    }
  }

  void RushingYardsAchievement()
  {
    // Reports the QB's rushing yards for this game unchanged, including a negative total.
    float rushingYards = QB.rushingYards;
    GT_Achievements.ReportAchievement("gt2_ac_rusher_rookie", rushingYards);
    GT_Achievements.ReportAchievement("gt2_ac_rusher_pro", rushingYards);
    GT_Achievements.ReportAchievement("gt2_ac_rusher_allstar", rushingYards);
    GT_Achievements.ReportAchievement("gt2_ac_rusher_halloffamer", rushingYards);
  }
  void ScorerAchievement()
  {
    // Touchdowns are the QB's passing plus rushing touchdowns, truncated to an int.
    int touchDowns = (int)(QB.passingTDs + QB.rushingTDs);
    GT_Achievements.ReportAchievement("gt2_ac_scorer_rookie", touchDowns);
    GT_Achievements.ReportAchievement("gt2_ac_scorer_pro", touchDowns);
    GT_Achievements.ReportAchievement("gt2_ac_scorer_allpro", touchDowns);
    GT_Achievements.ReportAchievement("gt2_ac_scorer_halloffame", touchDowns);
  }

  #endregion

  // I handle reports I get from other scripts & clean them
  // back to ScoreKeeper_StandardGame

  protected override IEnumerator PlayEnd()
  {
    yield return null;
    // Records the play one frame after the play-end notice.
    RecordPlayData();
  }

  protected override IEnumerator PlayStart()
  {
    // The fields are cleared before the line of scrimmage is captured; the base enumerator is
    // returned rather than yielded.
    InitPlayVariables();
    _playStartLOS = DownAndDistanceController.Instance.LineOfScrimmage;
    return base.PlayStart();
  }

  protected override IEnumerator Snapped(Football football)
  {
    yield return base.Snapped(football);
  }

  protected override IEnumerator Passed(Football football)
  {
    // Marks the play as a pass even during a conversion; only the attempt count depends on
    // ConvertMode being None.
    _passPlay = true;

    if (ScoreKeeper_Base.Instance.ConvertMode == ScoreKeeper_Base.ConvertModes.None)
    {
      QB.attempts++;
    }

    yield return base.Passed(football);
  }

  protected override IEnumerator Intercepted(Football football)
  {
    _passComplete = false;
    if (ScoreKeeper_Base.Instance.ConvertMode == ScoreKeeper_Base.ConvertModes.None)
    {
      QB.interceptions++;
    }
    return base.Intercepted(football);
  }

  protected override IEnumerator Incomplete(Football football)
  {
    _passComplete = false;

    yield return base.Incomplete(football);
  }

  public void RecordCatch(FP_Controller_Base ballCarrier)
  {
    // Only carriers tagged OffensivePlayer count as a completion. Their z position becomes the
    // catch spot used for yards after the catch.
    if (ballCarrier.tag == "OffensivePlayer")
    {
      _passComplete = true;
      if (ScoreKeeper_Base.Instance.ConvertMode == ScoreKeeper_Base.ConvertModes.None)
      {
        QB.completions++;
      }
      _playCatchFieldPos = ballCarrier.transform.position.z;
    }
  }

  protected override IEnumerator Catch(FP_Controller_Base ballCarrier)
  {
    yield return base.Catch(ballCarrier);
  }

  #region Score stuff

  protected override IEnumerator Down(FP_Controller_Base ballCarrier)
  {
    // The carrier comes from the ball controller, while the end spot comes from the argument's z
    // position.
    _playBallCarrier = GameBallController_Base.Instance.BallCarrier;
    _playEndFieldPosition = ballCarrier.transform.position.z;
    yield return base.Down(ballCarrier);
  }

  protected override IEnumerator Score()
  {
    //record the hack touchdown hack on the last memer
    _score = true;
    // A scoring play ends at z 50, so from a line of scrimmage at 30 it records 20 yards.
    _playEndFieldPosition = 50.0f;
    _playBallCarrier = GameBallController_Base.Instance.BallCarrier;

    yield return base.Score();
  }
  #endregion
  #region public mambers for the presenter

  public int PassingTouchDowns
  {
    // Counts only the three receivers' touchdowns; the QB's receivingTDs are not included.
    get { return xWR.receivingTDs + yWR.receivingTDs + zWR.receivingTDs; }
  }

  public int RushingTouchdowns
  {
    // Counts only the QB's rushing touchdowns; receivers' rushing touchdowns are not included.
    get { return (int)QB.rushingTDs; }
  }
  #endregion
}
