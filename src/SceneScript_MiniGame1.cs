using UnityEngine;
using System.Collections;

/// <summary>
/// Scene flow of the target mini-game: loading (the offense), level select (MiniGameLevel, counted from 1,
/// through LevelController_Base.LoadLevelData, which also puts the level's rules in place), intro, the running
/// game (the first target wave; the rules end it), game end and the summary with the score tier.
/// </summary>
public class SceneScript_MiniGame1 : SceneScript_Base
{
	#region Fields
	public float introTime = 1f;
	#endregion

	#region Unity Methods
	public override IEnumerator Start()
	{
		Reset();
		StartFSM();
		yield return null;
	}
	#endregion

	#region States
	protected override IEnumerator GameLoading()
	{
		LoadTeams();
		yield return null;
		CurrentState = SceneStates.LevelSelect;
	}

	protected override IEnumerator LevelSelect()
	{
		LevelController_Base levels = LevelController_Base.Instance;
		LevelController_Base.LevelID = Mathf.Clamp(MiniGameLevel - 1, 0, levels.LevelCount - 1);
		levels.LoadLevelData(LevelController_Base.LevelID);
		yield return null;
		CurrentState = SceneStates.Intro;
	}

	protected override IEnumerator Intro()
	{
		Messenger.ReportSceneEvent(Messenger.SceneEvents.IntroStarted);
		yield return new WaitForSeconds(introTime);
		CurrentState = SceneStates.GameRunning;
	}

	/// <summary>
	/// The controllers read the level one frame after the start; then the line of scrimmage goes to the
	/// level's starting field position and the first wave spawns. The rules end the game (GameOver).
	/// </summary>
	protected override IEnumerator GameRunning()
	{
		Messenger.ReportSceneEvent(Messenger.SceneEvents.GameStartedFromSS);
		yield return null;
		yield return null;
		DownAndDistanceController.Instance.SetDownAndDistance(LevelController_Base.Instance.CurrentLevel.startingFieldPosition);
		TargetController_Base.Instance.SpawnNextTargets();

		while (CurrentState == SceneStates.GameRunning)
			yield return null;
	}

	protected override IEnumerator GameEnd()
	{
		TargetController_Base.Instance.DisengageAllTargets();
		Messenger.ReportSceneEvent(Messenger.SceneEvents.GameEndedFromSS);
		yield return null;
		CurrentState = SceneStates.GameSummary;
	}

	protected override IEnumerator GameSummary()
	{
		Messenger.ReportSceneEvent(Messenger.SceneEvents.GameSummaryStarted);
		ScoreKeeper_Base score = ScoreKeeper_Base.Instance;
		MG_StatsTracker stats = MG_StatsTracker.Instance;
		Debug.Log("MiniGame1 " + LevelController_Base.Instance.CurrentLevelName + ": score " + score.FinalCombinedScore
			+ ", tier " + score.FinalScoreTierLevel() + ", targets hit " + stats.TargetsHit + " of " + stats.PassesThrown
			+ " passes, longest streak " + stats.LongestStreak);

		while (CurrentState == SceneStates.GameSummary)
			yield return null;
	}

	protected override IEnumerator QuitGame()
	{
		TargetController_Base.Instance.CleanUpAllTargets();
		GT_GameModeController.Instance.ChangeMode(GT_GameModeController.GameModes.Menu);
		yield return StartCoroutine(base.QuitGame());
	}
	#endregion

	#region MessengerEnabledBehavior Interface
	/// <summary>
	/// There is no play to choose: every play is a pass.
	/// </summary>
	protected override IEnumerator PlaySelection()
	{
		yield return null;
		GameplayController_Base.Instance.PassSelected();
	}
	#endregion
}
