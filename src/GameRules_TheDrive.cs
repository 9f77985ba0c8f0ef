/*
 * Rules for a drive mode that wait for each play to settle. Every check returns early while the
 * ball is in the air, skips EndGame if the game has already ended, and logs which condition ended
 * it. A target reaching the endzone also ends the game, after a completed objective is reported.
 */
using UnityEngine;
using System.Collections;

public class GameRules_TheDrive : GameRules_Base {


	public override void CheckRuleConditions()
	{
		if(_limiter == LevelSettings_Base.GameLimiters.TimeLimit)
			CheckTimeConditions();
		
		if(_limiter == LevelSettings_Base.GameLimiters.BallLimit)
			CheckBallConditions();
		
		CheckTargetConditions();
	}
	
	public override void CheckTimeConditions()
	{
		
		if(_limiter != LevelSettings_Base.GameLimiters.TimeLimit) return;
		if(Clocks.Instance.GameTime <= 0){

			if(GameplayController_Base.Instance.PlayRunningState == GameplayController_Base.PlayRunningStates.BallInAir) return;

			if(GameplayController_Base.Instance.CurrentState != GameplayController_Base.GameplayStates.GameEnded){
				Debug.Log ("Ending from Time Conditions");
				EndGame();
			}
		}
		
	}
	
	public override void CheckBallConditions()
	{


		if(_limiter != LevelSettings_Base.GameLimiters.BallLimit) return;
		if(GameplayController_Base.Instance.PlayRunningState == GameplayController_Base.PlayRunningStates.BallInAir) return;

		if(GameBallController_Base.Instance.BallsRemaining == 0)
		{
			if(GameplayController_Base.Instance.CurrentState != GameplayController_Base.GameplayStates.GameEnded){
				Debug.Log ("Ending from Ball Conditions");
				EndGame();
			}
		}
		
	}
	
	public override void CheckTargetConditions()
	{

		if(GameplayController_Base.Instance.PlayRunningState == GameplayController_Base.PlayRunningStates.BallInAir) return;

		// Running out of targets ends the game only while the active ball is still live.
		if(! TargetController_Base.Instance.TargetsRemainInLevel() && GameBallController_Base.Instance.ActiveBall.BallIsLive){

			if(GameplayController_Base.Instance.CurrentState != GameplayController_Base.GameplayStates.GameEnded){
				Debug.Log ("Ending from CheckTargets");
				EndGame();
			}
		}
	}

	public override bool CheckTargetInEndzone(GameObject target){	

		// A target at world z of 50 or more counts as in the endzone. For example, z 49.9 returns
		// false and leaves play running.
		if(target.transform.position.z >= 50f){
			Debug.Log ("Ending from Target In Endzone");
			Messenger.ReportGameplayEvent(Messenger.GameplayEvents.ObjectiveCompleted);
			EndGame();
			return true;
		}
		else return false;
	}

	protected override IEnumerator TargetHit(Football football)
	{
		// Waits one second, shorter than the base class's 1.2, before checking the rules and
		// returning to PreSnap.
		yield return new WaitForSeconds(1);
		
		CheckRuleConditions();

		if(GameplayController_Base.Instance.CurrentState != GameplayController_Base.GameplayStates.GameEnded)
			GameplayController_Base.Instance.CurrentState = GameplayController_Base.GameplayStates.PreSnap;
		
	}
}
