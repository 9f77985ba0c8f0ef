/*
 * Wave-mode end conditions. CheckRuleConditions runs the time or ball check matching the level's
 * limiter, then always checks whether any targets remain. Every check returns early while the ball
 * is in the air, so a game never ends mid-flight. Every check also skips EndGame once the gameplay
 * controller already reports GameEnded. Only the target check reports ObjectiveCompleted before
 * ending.
 */
using UnityEngine;

public class GameRules_Waves : GameRules_Base
{
    public override void CheckRuleConditions()
    {
        if (_limiter == LevelSettings_Base.GameLimiters.TimeLimit) {
            // Each Check method repeats its own limiter test, so calling it directly is harmless
            // for the wrong limiter.
            CheckTimeConditions (); 
        }

        if (_limiter == LevelSettings_Base.GameLimiters.BallLimit) {
            CheckBallConditions ();
        }

        CheckTargetConditions ();
    }

    public override void CheckTimeConditions ()
    {
        if (_limiter != LevelSettings_Base.GameLimiters.TimeLimit) {
            return;
        }

        // The test uses <= 0 rather than == 0 so a clock that steps past zero still ends the game.
        // If the ball is airborne at that moment, the end waits for a later check after it lands.
        if (Clocks.Instance.GameTime <= 0f) 
        {	
            if (GameplayController_Base.Instance.PlayRunningState == GameplayController_Base.PlayRunningStates.BallInAir) {
                return;
            }

            if (GameplayController_Base.Instance.CurrentState != GameplayController_Base.GameplayStates.GameEnded) 
            {
                Debug.Log ("Ending from Time Conditions");
                EndGame();
            }
        }
    }
	
    public override void CheckBallConditions ()
    {
        if (_limiter != LevelSettings_Base.GameLimiters.BallLimit) {
            return;
        }

        if (GameplayController_Base.Instance.PlayRunningState == GameplayController_Base.PlayRunningStates.BallInAir) {
            return;
        }

        // Ending needs exactly zero balls left and the ball out of the air. The last throw
        // therefore resolves, and can still hit targets, before the game ends.
        if (GameBallController_Base.Instance.BallsRemaining == 0 &&
            GameplayController_Base.Instance.CurrentState != GameplayController_Base.GameplayStates.GameEnded) 
            {
                Debug.Log("Ending from Ball Conditions");
                EndGame();
            }
    }

    public override void CheckTargetConditions ()
    {
        // Wait for the ball to hit the ground
        if (GameplayController_Base.Instance.PlayRunningState == GameplayController_Base.PlayRunningStates.BallInAir) {
            return;
        }

        // Check to see if any active targets are on the field            
        if(TargetController_Base.Instance.TargetsRemainInLevel() == false) 
        {
            if(GameplayController_Base.Instance.CurrentState != GameplayController_Base.GameplayStates.GameEnded)
            {
                Messenger.ReportGameplayEvent(Messenger.GameplayEvents.ObjectiveCompleted);
                EndGame ();
            }
        }
    }
}
