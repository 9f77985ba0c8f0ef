/*
 * Counts the balls left in a mini game: the count is set from the level's initial count one frame
 * after game start, drops by one on each pass, and grows by reported bonuses.
 */
using UnityEngine;
using System.Collections;

public class GameBallController_MiniGame : GameBallController_Base
{
    protected int _ballsRemaining;

    public override int BallsRemaining
    {
        get { return _ballsRemaining; }
        set { _ballsRemaining = value; }
    }

    public override void ReportBonusBalls(int ballBonus)
    {
        _ballsRemaining += ballBonus;
        Debug.Log("This would be a great time to animate Bonus Balls");
    }

    protected override IEnumerator GameStartedFromSS()
    {
        yield return null;
        _ballsRemaining = LevelController_Base.Instance.InitialBallCount;
    }

    protected override IEnumerator Passed(Football football)
    {
        _football = football;
        BallsRemaining--;
        yield return null;
    }
}
