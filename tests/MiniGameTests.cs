/*
 * Plays the first mini-game through its controllers' singletons. Each test boots straight into the
 * mode and waits for live targets. It then snaps and throws with tap and swipe commands and checks
 * what the score, stats, ball, clock and down controllers report. Pass must see InputController
 * reach PreSnap before its tap and Pass before its swipe. Every wait goes through an asserting
 * RunUntil, so a stall fails at the wait that stalled.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The target mini-game through its scene script, controllers and data, played with taps and swipes.
/// </summary>
public class MiniGameTests : GameTest
{
	#region Helpers
	/// <summary>
	/// Starts the host's scene in MiniGame1 at the given level (counted from 1).
	/// </summary>
	static SceneScript_MiniGame1 Launch(int level)
	{
		// The level is written as soon as the scene object exists. The wait then needs both
		// GameRunning and at least one live target, so callers start with targets on the field.
		Program.Boot("GT_Loader", GT_GameModeController.GameModes.MiniGame1);
		SceneScript_MiniGame1 scene = null;
		RunUntil(() => (scene = UnityEngine.Object.FindObjectOfType<SceneScript_MiniGame1>()) != null, 2f);
		scene.MiniGameLevel = level;
		RunUntil(() => scene.CurrentState == SceneScript_Base.SceneStates.GameRunning && LiveTargets() > 0, 5f);
		return scene;
	}

	/// <summary>
	/// Hides GameTest.RunUntil and asserts its bool result, so a timed-out wait fails the test at
	/// once.
	/// </summary>
	new static void RunUntil(Func<bool> done, float seconds)
	{
		Assert.True(GameTest.RunUntil(done, seconds));
	}

	static int LiveTargets()
	{
		// Only live groups of type Target count, so bonus-time and bonus-ball groups never change
		// the number.
		return UnityEngine.Object.FindObjectsOfType<TargetGroupManager_Base>().Count(t => t.IsLive && t.targetType == TargetRigNode.TargetTypes.Target);
	}

	/// <summary>
	/// Snaps with a tap, then swipes from the QB towards the field point (x, z) yards from the line of scrimmage.
	/// </summary>
	static void Pass(float x, float z)
	{
		// Up to 10 seconds, since the previous throw may still be resolving when Pass is called
		// again.
		RunUntil(() => InputController.Instance.CurrentState == InputController.ControlStates.PreSnap, 10f);
		Do("tap 960 270");
		RunUntil(() => InputController.Instance.CurrentState == InputController.ControlStates.Pass, 2f);
		// The end point is 18 pixels per unit of x, and of z plus 3.5, from the tap point: Pass(0,
		// 15) swipes to (960, 603) and Pass(-15, 10) to (690, 513).
		Do("swipe 960 270 " + Mathf.RoundToInt(960 + x * 18) + " " + Mathf.RoundToInt(270 + (z + 3.5f) * 18));
	}
	#endregion

	[Fact]
	public void WavesLevelScoresSpawnsTheNextWaveAndEndsWhenTheBallsRunOut()
	{
		SceneScript_MiniGame1 scene = Launch(1);
		Assert.Equal(LevelSettings_Base.GameTypes.Waves, LevelController_Base.Instance.CurrentLevel.gameType);
		Assert.Equal(0f, MG_StatsTracker.Instance.AverageCompletion());

		Pass(0f, 15f);
		// The first hit scores 150 and leaves two live targets, which the checks take as the next
		// wave.
		RunUntil(() => LiveTargets() == 2, 5f);
		Assert.Equal(150, ScoreKeeper_Base.Instance.CurrentScore);
		Assert.Equal(1, MG_StatsTracker.Instance.TargetsHit);

		// Three wide throws use up the rest of the balls. With the first pass that makes four
		// thrown, and the empty ball count ends the level.
		for (int i = 0; i < 3; i++)
			Pass(-15f, 10f);
		RunUntil(() => scene.CurrentState == SceneScript_Base.SceneStates.GameSummary, 6f);
		Assert.Equal(0, GameBallController_Base.Instance.BallsRemaining);
		Assert.Equal(4, MG_StatsTracker.Instance.PassesThrown);
		Assert.Equal(1, ScoreKeeper_Base.Instance.FinalScoreTierLevel());

		// A new game on the same controllers starts its stats afresh.
		scene.CurrentState = SceneScript_Base.SceneStates.LevelSelect;
		// Setting LevelSelect is enough for the scene to start running again with targets, without
		// a new Launch.
		RunUntil(() => scene.CurrentState == SceneScript_Base.SceneStates.GameRunning && LiveTargets() > 0, 5f);
		Assert.Equal(0f, MG_StatsTracker.Instance.LongestCompletion());
	}

	[Fact]
	public void ALevelOfAnotherGameTypeRunsUnderTheBaseRulesAndARandomSpawnStaysInItsRange()
	{
		UnityEngine.Random.InitState(3);
		// The loaded asset is edited in memory before Launch, so the level starts as
		// SeekAndDestroy with its first spawn randomised.
		LevelSettings_Base level = Resources.Load<GameSettings_Base>(GameSettings_Base.subFolderName + "GameSettings_MiniGame1").levels[0];
		level.gameType = LevelSettings_Base.GameTypes.SeekAndDestroy;
		TargetSpawnItem item = level.sequenceSpawnGroups[0].spawnList[0];
		item.spawnPoint = new Vector3(0f, 1.4f, 60f);
		item.spawnRandom = true;
		// With the point at z 60 and a range of 2 in x and z, the checks accept x from -2 to 2 and
		// z from 56 to 59.
		item.spawnRandomRange = new Vector3(2f, 0f, 2f);
		SceneScript_MiniGame1 scene = Launch(1);

		Vector3 target = UnityEngine.Object.FindObjectOfType<TargetGroupManager_Base>().transform.position;
		Assert.InRange(target.x, -2f, 2f);
		Assert.InRange(target.z, 56f, 59f);
		for (int i = 0; i < 4; i++)
			Pass(-15f, 10f);
		RunUntil(() => scene.CurrentState == SceneScript_Base.SceneStates.GameSummary, 6f);
	}

	[Fact]
	public void HighScoreEndsOnTimeAndABonusTargetAddsTime()
	{
		SceneScript_MiniGame1 scene = Launch(3);
		RunUntil(() => UnityEngine.Object.FindObjectsOfType<TargetGroupManager_Base>().Any(t => t.targetType == TargetRigNode.TargetTypes.BonusTime), 2f);
		Pass(6f, 12f);
		Simulation.Run(2f);
		// After the throw at the BonusTime target, the checks expect the clock between 33 and 40
		// seconds and no score: the hit adds time without points.
		Assert.InRange(Clocks.Instance.GameTime, 33f, 40f);
		Assert.Equal(0, ScoreKeeper_Base.Instance.CurrentScore);

		// Forty more seconds still leave the game running, as the added time allows; the summary
		// must then follow within 15.
		Simulation.Run(40f);
		Assert.Equal(SceneScript_Base.SceneStates.GameRunning, scene.CurrentState);
		RunUntil(() => scene.CurrentState == SceneScript_Base.SceneStates.GameSummary, 15f);
	}

	[Fact]
	public void TheDriveMovesTheLineWithEachHitAndEndsInTheEndzone()
	{
		SceneScript_MiniGame1 scene = Launch(4);
		RunUntil(() => UnityEngine.Object.FindObjectsOfType<TargetGroupManager_Base>().Any(t => t.targetType == TargetRigNode.TargetTypes.BonusBalls), 2f);
		Pass(5f, 10f);
		RunUntil(() => GameBallController_Base.Instance.BallsRemaining == 7, 3f);

		Pass(0f, 15f);
		// The line moves with each hit: to 15 after the first throw, then to 35 after 20 more. The
		// next 15-yard throw ends the game.
		RunUntil(() => DownAndDistanceController.Instance.LineOfScrimmage == 15f, 5f);
		Pass(0f, 20f);
		RunUntil(() => DownAndDistanceController.Instance.LineOfScrimmage == 35f, 5f);
		Pass(0f, 15f);
		RunUntil(() => scene.CurrentState == SceneScript_Base.SceneStates.GameSummary, 5f);
		Assert.True(ScoreKeeper_Base.Instance.CheckObjectiveCompleted());
		Assert.Equal(2, ScoreKeeper_Base.Instance.FinalScoreTierLevel());
	}

	[Fact]
	public void ClusterAndBlastBallsReportTheirHits()
	{
		Launch(1);
		Pass(0f, 12f);
		// The ball is kept so the next play can be checked to reuse the same object, back to
		// Standard after carrying the blast.
		Football ball = GameBallController_Base.Instance.ActiveBall;
		Do("send BoostButtons EngageBlastBall");
		RunUntil(() => MG_StatsTracker.Instance.TargetsHit == 1, 4f);
		Assert.Equal(150, ScoreKeeper_Base.Instance.CurrentScore);

		RunUntil(() => LiveTargets() == 2, 5f);
		Pass(4f, 23f);
		Assert.Same(ball, GameBallController_Base.Instance.ActiveBall);
		Assert.Equal(Football.FootballType.Standard, ball.footballType);
		Do("send BoostButtons EngageClusterBall");
		RunUntil(() => MG_StatsTracker.Instance.TargetsHit == 2, 4f);
		Assert.Equal(350, ScoreKeeper_Base.Instance.CurrentScore);
		Assert.Equal(1, LiveTargets());
		Football_ClusterBall[] clusterBalls = UnityEngine.Object.FindObjectsOfType<Football_ClusterBall>();
		RunUntil(() => InputController.Instance.CurrentState == InputController.ControlStates.PreSnap, 5f);
		Assert.All(clusterBalls, b => Assert.False(b.normalTrail.activeSelf));
	}
}
