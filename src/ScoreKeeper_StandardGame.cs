using System.Collections;
using UnityEngine;

public class ScoreKeeper_StandardGame : ScoreKeeper_Base
{
  bool _didScore = false; //internal flag to distinguish between play end on score and any other reason

  // handles debug call
  void Update()
  {
    if (Input.GetKeyDown("i"))
    {
      StartCoroutine(Score());
    }
  }

  public override int CurrentScore
  {
    get { return _currentScore; }
    set { _currentScore = value; }
  }

  public override int ScoreToBeat
  {
    get { return _scoreToBeat; }
    set { _scoreToBeat = value; }
  }

  public override void ForceScoreUpdate()
  {
    UpdateScoreDisplayEvent(true, CurrentScore, false);
    UpdateScoreDisplayEvent(false, ScoreToBeat, false);
  }

  /// <summary>
  /// Special case of the score report function, outside of the pattern of its other functions. Call this if there is no handling logic,
  /// just need to update the score.
  /// </summary>
  public override void FailedFirstDownConversion()
  {
    ScoreToBeat += 3;
    UpdateScoreDisplayEvent(false, ScoreToBeat, true);
  }

  /// <summary>
  ///   This is a special case to handle the auto +1 that happens after the first touchdown in tutorial mode.
  /// </summary>
  public override void AutomaticConversion()
  {
    CurrentScore += 1;
    ConvertMode = ConvertModes.None;

    UpdateScoreDisplayEvent(true, CurrentScore, true);
  }

  protected override string FormatScoreForDisplay(int score)
  {
    return (score < 10) ? "0" + score.ToString() : score.ToString();
  }

  protected override IEnumerator PlayEnd()
  {
    if (ConvertMode == ConvertModes.Start && _didScore == false) ConvertMode = ConvertModes.Fail;
    yield return null;
    _didScore = false;
  }

  protected override IEnumerator PreSnapStart()
  {
    if (ConvertMode != ConvertModes.Start) ConvertMode = ConvertModes.None;
    _didScore = false;
    yield return null;
  }

  protected override IEnumerator GameStartedFromSS()
  {
    yield return null;
    CurrentScore = 0;
    ScoreToBeat = DifficultyController.Instance.scoreToBeat;
    yield return null;
  }

  protected override IEnumerator PlaySelection()
  {
    yield return null;					//this seems to be required so present editor doesn't require score in present editor...
    UpdateScoreDisplayEvent(true, CurrentScore, false);
    UpdateScoreDisplayEvent(false, ScoreToBeat, false);
  }

  protected override IEnumerator Score()
  {
    _didScore = true;

    if (ConvertMode == ConvertModes.Start)
    {
      CurrentScore += 2;
      ConvertMode = ConvertModes.Success;
    }
    else
    {
      CurrentScore += 6;
      ConvertMode = ConvertModes.Start;
    }
    UpdateScoreDisplayEvent(true, CurrentScore, true);
    yield return null;
  }

  /// <summary>
  /// Called when the ball is intercepted.
  /// </summary>
  protected override IEnumerator Intercepted(Football football)
  {
    if (ConvertMode == ConvertModes.None)
    {
      ScoreToBeat += 3;
      UpdateScoreDisplayEvent(false, ScoreToBeat, true);
    }
    yield return null;
  }

  /// <summary>
  /// Called when safety event occurs.  Like Intercepted above but only 2 points
  /// </summary>
  protected override IEnumerator Safety()
  {
    if (ConvertMode == ConvertModes.None)
    {
      ScoreToBeat += 2;
      UpdateScoreDisplayEvent(false, ScoreToBeat, true);
    }
    yield return null;
  }
}
