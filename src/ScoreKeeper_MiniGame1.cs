/*
 * Scores a target-shooting mini game. CalculateScore turns a hit into points, ReportScore adds
 * them to the running score and plays a sound, and ReportBonus sends bonus pickups to the clock or
 * to the ball controller. While play is running, each clock display tick recomputes a time bonus
 * from the level's time settings and pushes it to the bonus display. The Final* values and the
 * tier level read as zero until CheckObjectiveCompleted allows them. That flag is cleared at game
 * start and set when the objective-completed notice arrives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScoreKeeper_MiniGame1 : ScoreKeeper_Base {

  private bool updateBonusDisplay;


  /// <summary>
  /// Returns the bonus stored by the last CalculateTimeBonus call, which is the value from the last
  /// clock tick during PlayRunning.
  /// </summary>
  public override int FinalTimeBonus
  {
    get
    {
      if(CheckObjectiveCompleted() == true)
      {
        return _currentBonus;
      }
      else
      {
        return 0;
      }
    }
  }

  public override int FinalTargetScore
  {
    get
    {
      if (CheckObjectiveCompleted() == true)
      {
        return _currentScore;
      }
      else
      {
        return 0;
      }
    }
  }

  /// <summary>
  /// Sums the stored time bonus and the current score; FinalScoreTierLevel ranks this value.
  /// </summary>
  public override int FinalCombinedScore
  {
    get
    {
      if (CheckObjectiveCompleted() == true)
      {
        return _currentBonus + _currentScore;
      }
      else
      {
        return 0;
      }
    }
  }

  private void Start()
  {

  }

  private void Update()
  {

  }


  public override void OnEnable()
  {
    // Subscribes after the base setup. OnDisable removes the same handler, so a disabled keeper
    // gets no clock ticks.
    base.OnEnable();
    Clocks.UpdateClockDisplay += HandleUpdateClockDisplay;
  }

  public override void OnDisable()
  {
    base.OnDisable();
    Clocks.UpdateClockDisplay -= HandleUpdateClockDisplay;
  }


  public override int FinalScoreTierLevel()
  {
    if (CheckObjectiveCompleted() == false)
    {
      return 0;
    }

    var levelDetails = LevelController_Base.Instance.CurrentLevel;

    // Thresholds are strict: with Tier3Score 300, a combined 300 ranks 2 and 301 ranks 3.
    if (FinalCombinedScore > levelDetails.Tier3Score)
    {
      return 3;
    }
    else if (FinalCombinedScore > levelDetails.Tier2Score)
    {
      return 2;
    }
    else if (FinalCombinedScore > levelDetails.Tier1Score)
    {
      return 1;
    }
    else
    {
      return 0;
    }
  }

  public override int CalculateScore(int baseHitValue, float scoreMultiplier, 
                            TargetRigNode.TargetTypes targetType, Transform target)
  {
    // Positive hits are scaled by all four multipliers, and targets other than ScoreableRig are
    // also scaled by DistBasedScore of the target's z position. For example, 10 × 1.5 × level 2 ×
    // global 1 gives 30. Zero or negative hits use only the hit multiplier.
    float fScore = 0f;

    if (baseHitValue > 0)
    {
      if (targetType == TargetRigNode.TargetTypes.ScoreableRig)
      {
        fScore = baseHitValue * 
                  scoreMultiplier * 
                  _levelScoreMultiplier *
                  GlobalScoreMultiplier;
      }
      else
      {
        fScore = DistBasedScore(target.position.z) * 
                  baseHitValue * 
                  scoreMultiplier * 
                  _levelScoreMultiplier *
                  GlobalScoreMultiplier;
      }
    }
    else
    {
      fScore = baseHitValue * scoreMultiplier;
    }

    // The cast truncates toward zero, so 29.9 becomes 29 and -7.5 becomes -7.
    return (int)fScore;
  }


  public override void ReportScore(int score, Transform scoreLoc)
  {
    CurrentScore += score;

    UpdateScoreDisplayEvent(true, CurrentScore, false);

    // A score of zero counts as a bad hit. With no location, the sound plays without a position.
    string scoreStatus = score > 0 ? "TargetHitGood" : "TargetHitBad";

    if (scoreLoc == null)
    {
      AudioController.Play(scoreStatus);
    }
    else
    {
      AudioController.Play(scoreStatus, scoreLoc.position, null);
    }
  }

  /// <summary>
  ///   Report Bonus grabs info off the Collidable we were given and uses those to determine what to add the bonus to
  ///      we can do this at the scoreKeeper Level because once we know we have a bonus, it's the same logic for 
  ///      any type of FP
  ///      
  ///   For now, still passing the vars back up, just in case we need it
  /// </summary>
  public override void ReportBonus(Scoreable scoreable)
  {
    ReportBonus(scoreable.BonusValue, scoreable.TargetType, scoreable.transform);
  }

  public override void ReportBonus(int Bonus, TargetRigNode.TargetTypes targetType, Transform scoreLocation)
  {
        Debug.Log("Reporting Bonus from miniGame");
    // Any target type other than BonusTime is treated as bonus balls.
    if(targetType == TargetRigNode.TargetTypes.BonusTime)
    {
      Clocks.Instance.AddBonusTime(Bonus);
    }
    else // BonusBalls
    {
      // pass info along to some ball manager to add the balls
      GameBallController_Base.Instance.ReportBonusBalls(Bonus);
    }
  }

  public override bool CheckObjectiveCompleted()
  {
    // Only TheDrive and SeekAndDestroy levels wait for the objective flag; every other game type
    // counts as completed.
    if (LevelController_Base.Instance.CurrentLevel.gameType == LevelSettings_Base.GameTypes.TheDrive)
    {
      return _objectiveCompleted;
    }
    else if (LevelController_Base.Instance.CurrentLevel.gameType == LevelSettings_Base.GameTypes.SeekAndDestroy)
    {
      return _objectiveCompleted;
    }
    else
    {
      return true;
    }
  }

  private void HandleUpdateClockDisplay(float gameTime)
  {
    // Outside PlayRunning the bonus is neither recomputed nor displayed, so _currentBonus keeps
    // its last value.
    if(GameplayController_Base.Instance.CurrentState == GameplayController_Base.GameplayStates.PlayRunning)
    {
      UpdateBonusDisplayEvent(CalculateTimeBonus(), true);
    }
  }

  private int CalculateTimeBonus()
  {
    float totalTimeLimit = LevelController_Base.Instance.CurrentLevel.timeLimit;
    int timeBonusMax = LevelController_Base.Instance.CurrentLevel.timeBonusMax;
    float timeBonusMaxPercentage = LevelController_Base.Instance.CurrentLevel.timeBonusMaxPercentage;
    float timeBonusMinPercentage = LevelController_Base.Instance.CurrentLevel.timeBonusMinPercentage;
    float currentTime = Clocks.Instance.GameTime;

    // Times above the threshold built from timeBonusMaxPercentage earn the full bonus, times below
    // the one built from timeBonusMinPercentage earn none, and between them the bonus rises
    // linearly. Example: limit 60, max 0.5, min 0.25 and bonus 1000 give thresholds 30 and 15 and
    // a range of 15. A time of 20 lies 5 into the range, so (15 - 10) / 15 × 1000 = 333.
    float minBonusTimeThreshold = timeBonusMaxPercentage * totalTimeLimit;
    float maxBonusTimeThreshold = timeBonusMinPercentage * totalTimeLimit;

    float bonusPercentageRange = totalTimeLimit * (timeBonusMaxPercentage - timeBonusMinPercentage);

    float finalTimeBonus = 0;

    if (currentTime > minBonusTimeThreshold)
    {
      finalTimeBonus = timeBonusMax;
    }
    else if (currentTime < maxBonusTimeThreshold)
    {
      finalTimeBonus = 0;
    }
    else
    {
      float timeWithinTimeBonusRange = currentTime - maxBonusTimeThreshold;
      // The numerator reduces to timeWithinTimeBonusRange, so this is the fraction of the range
      // covered times timeBonusMax.
      finalTimeBonus = ((bonusPercentageRange - (bonusPercentageRange - timeWithinTimeBonusRange)) / bonusPercentageRange) *
        timeBonusMax;
    }

    // Stored as well as returned, because FinalTimeBonus and FinalCombinedScore read
    // _currentBonus.
    _currentBonus = (int)finalTimeBonus;

    return _currentBonus;
  }

  // I handle reports I get from other scripts & clean them
  // back to ScoreKeeper_MiniGame

  // handles game start coming from GameFlow_MiniGame_Base call chain
  protected override IEnumerator GameStartedFromSS()
  {
    // clear out member vars
    yield return null;
    // The reset runs one frame after the start notice. It also reads the current level's score
    // multiplier, which CalculateScore uses from then on.
    _objectiveCompleted = false;
    CurrentScore = 0;
    _levelScoreMultiplier = LevelController_Base.Instance.CurrentLevel.levelScoreMultiplier;

    yield return null;

    UpdateScoreDisplayEvent(true, CurrentScore, false);
  }

  protected override IEnumerator ObjectiveCompleted()
  {
    Debug.Log("Received Objective Completed");
    // Only sets the flag that CheckObjectiveCompleted returns for TheDrive and SeekAndDestroy
    // levels.
    _objectiveCompleted = true;
    yield return null;
  }
}
