/*
 * Tutorial rules that repeat the base class logic in full. Its check, EndGame and loop methods are
 * declared virtual rather than override, so they hide the base versions. Calls through a
 * GameRules_Base reference reach the base methods, while calls compiled in this class reach the
 * copies here; for example, TargetHit's call to CheckRuleConditions reaches this class's copy.
 * Event handlers such as GameStartedFromSS and TargetHit are true overrides and run for this
 * component.
 */
using UnityEngine;
using System.Collections;

public class GameRules_Tutorial_Pass1 : GameRules_Base
{

	/// <summary>
	/// Shares the static _instance with the base class, so both properties return the same object.
	/// When none exists it adds a plain GameRules_Base, not this tutorial type.
	/// </summary>
	public static new GameRules_Base Instance
	{
		get
		{
			if (!GameRules_Base._instance)
			{
				GameRules_Base[] controllers = (GameRules_Base[])FindObjectsOfType(typeof(GameRules_Base));
				if (controllers.Length > 0){
					GameRules_Base._instance = controllers[0];
				}
			}
			if (GameRules_Base._instance == null)
			{
				GameObject go = new GameObject();
				GameRules_Base._instance = go.AddComponent<GameRules_Base>();
				go.name = "__GameplayControllers";
			}
			
			return GameRules_Base._instance;
		}
	}

	private static float RuleCheckFrequency = 1;

	protected float _ruleCheckTimer;
	
	private bool _shouldCheckRules;
	
	protected virtual IEnumerator AutoCheckConditions()
	{
		
		// The countdown lives in this local variable. Each frame subtracts deltaTime, and when the
		// value goes below zero the full checks run and it resets to one second.
		float _ruleCheckTimer = RuleCheckFrequency;
		
		_shouldCheckRules = true;
		while(_shouldCheckRules){
			
			_ruleCheckTimer -= Time.deltaTime;
			
			if(_ruleCheckTimer < 0){
				CheckRuleConditions();
				_ruleCheckTimer = RuleCheckFrequency;
				
			}else{
				CheckTimeConditions();
			}
			yield return null;
		}
		
	}
	
	public virtual void CheckRuleConditions()
	{
		if(_limiter == LevelSettings_Base.GameLimiters.TimeLimit)
			CheckTimeConditions();
		
		if(_limiter == LevelSettings_Base.GameLimiters.BallLimit)
			CheckBallConditions();
		
		CheckTargetConditions();
	}
	
	public virtual void CheckTimeConditions()
	{
		
		if(_limiter != LevelSettings_Base.GameLimiters.TimeLimit) return;
		
		if(Clocks.Instance.GameTime <= 0){
			
			// Ending waits while the ball is in the air, so a pass thrown as time expires
			// completes first.
			if(GameplayController_Base.Instance.PlayRunningState == GameplayController_Base.PlayRunningStates.BallInAir) return;
			
			EndGame();			
		}
		
	}
	
	public virtual void CheckBallConditions()
	{
		if(_limiter != LevelSettings_Base.GameLimiters.BallLimit) return;
		
		if(GameBallController_Base.Instance.BallsRemaining == 0){
			EndGame();
		}
		
	}
	
	public virtual void CheckTargetConditions()
	{
		if(! TargetController_Base.Instance.TargetsRemainInLevel()){
			EndGame();
		}
	}
	
	
	public virtual bool CheckTargetInEndzone(GameObject target){	
		return false;
	}
	
	
	protected virtual void EndGame() 
	{
		GameplayController_Base.Instance.CurrentState = GameplayController_Base.GameplayStates.GameEnded;
	}
	
	
	protected virtual IEnumerator EndGame_CR(){
		yield return null;
	}
	
	
	protected override IEnumerator GameStartedFromSS(){
		
		// Stop, wait a frame, then restart, so only one checking loop is running.
		StopCoroutine("AutoCheckConditions");
		yield return null;
		StartCoroutine("AutoCheckConditions");
	}
	
	protected override IEnumerator GameOver(){	
		
		StopCoroutine("AutoCheckConditions");
		yield return null;
	}
	
	protected override IEnumerator GameEndedFromSS(){	
		
		StopCoroutine("AutoCheckConditions");
		yield return null;
	}
	
	
	protected override IEnumerator Passed(Football football)
	{		
		return base.Passed(football);	
	}
	
	protected override IEnumerator Incomplete(Football football)
	{
		return base.Incomplete(football);		
	}
	
	
	protected override IEnumerator TargetHit(Football football)
	{
		yield return new WaitForSeconds(1.2f);
		CheckRuleConditions();
		
		if(GameplayController_Base.Instance.CurrentState != GameplayController_Base.GameplayStates.GameEnded)
			GameplayController_Base.Instance.CurrentState = GameplayController_Base.GameplayStates.PreSnap;
		
	}
	
	
	protected override IEnumerator TimeExpired(){		
		if(Limiter == LevelSettings_Base.GameLimiters.TimeLimit)
			InputController.Instance.CurrentState = InputController.ControlStates.None;
		yield return null;
	}
}
