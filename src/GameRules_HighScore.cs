/*
 * Rules for the high-score mode. Its overrides repeat the base class checks as they stand: the
 * game ends when the clock is out with no ball in the air, when no balls remain under a ball
 * limit, or when no targets remain.
 */
using UnityEngine;

public class GameRules_HighScore : GameRules_Base {
	
	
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
			
			EndGame();			
		}
		
	}
	
	public override void CheckBallConditions()
	{
		if(_limiter != LevelSettings_Base.GameLimiters.BallLimit) return;
		
		if(GameBallController_Base.Instance.BallsRemaining == 0){
			EndGame();
		}
		
	}
	
	public override void CheckTargetConditions()
	{
		if(! TargetController_Base.Instance.TargetsRemainInLevel()){
			EndGame();
		}
	}

}
