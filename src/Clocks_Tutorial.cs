/*
 * Tutorial clock that ignores every gameplay message, game start and play selection included, so
 * it is never initialized or counted down by them. Start only sets ClockRunning, so code that
 * reads the flag sees a running clock.
 */
using UnityEngine;
using System.Collections;

public class Clocks_Tutorial : Clocks
{
    //Override for making sure the clock doesnt get turned off during tutorial
    void Start()
    {
        // Sets the flag without starting RunGameClock, so GameTime does not change.
        ClockRunning = true;
    }

    void Update()
    {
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
    }

    protected override IEnumerator PlaySelection()
    {
        yield return null;
    }

    protected override IEnumerator IntroStarted()
    {
        yield return null;
    }

    protected override IEnumerator GameQuit()
    {
        // Unlike the base version, quitting does not call StopAll here.
        yield return null;
    }
}
