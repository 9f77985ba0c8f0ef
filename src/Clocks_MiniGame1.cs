/*
 * Mini-game clock that ignores snap, pass, score and end-of-play messages, never expires and never
 * animates the timeout display. It starts counting down from the level's time as soon as the game
 * starts, and none of these play events stops it.
 */
using UnityEngine;
using System.Collections;

public class Clocks_MiniGame1 : Clocks
{
    protected override void CheckAnimateTimeout()
    {
        //Do not allow timeouts
    }
    #region overrides
    //Overrides for disabling out of bounds timer
    protected override void CheckTimeExpire()
    {
        //Intentionall left blank for the purpose of disbaling time expiration
    }
    protected override IEnumerator Snapped(Football football)
    {
        yield return null;
        
    }
    protected override IEnumerator Passed(Football football)
    {
        yield return null;
    }
    protected override IEnumerator QBScramble(FP_Controller_Base ballCarrier)
    {
        yield return null;
    }
    protected override IEnumerator Score()
    {
        yield return null;
    }
    protected override IEnumerator Incomplete(Football football)
    {
        yield return null;
    }
    protected override IEnumerator Intercepted(Football football)
    {
        yield return null;
    }
    protected override IEnumerator PlayEnd()
    {
        yield return null;
    }
    protected override IEnumerator Tackled(FP_Controller_Base ballCarrier)
    {
        yield return null;
    }
    protected override IEnumerator SuddenDeathStarted()
    {
        yield return null;
    }

    protected override IEnumerator GameStartedFromSS()
    {
        yield return null;
        //Init game length
        GameLength = LevelController_Base.Instance.LevelTime;
        InitializeClock(GameLength);
        //Run game timer
        RunTheClock();
    }

    protected override IEnumerator GameQuit()
    {
        yield return null;
        StopAll();
    }
    #endregion overrides
}
