using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The standard game from the loading screen to its result.
/// </summary>
public class StandardGameTests : GameTest
{
	static T[] All<T>() where T : Object
	{
		return Object.FindObjectsOfType<T>();
	}

	#region Plays
	/// <summary>
	/// Picks the pass play and taps to snap it.
	/// </summary>
	static void Snap()
	{
		Assert.Equal(GameplayController_Base.GameplayStates.PlaySelection, GameplayController_Base.Instance.CurrentState);
		PickPlayAndSnap();
		Run(0.3f);
		Assert.Equal(GameplayController_Base.GameplayStates.PlayRunning, GameplayController_Base.Instance.CurrentState);
	}

	/// <summary>
	/// A high pass far over the left sideline, out of every receiver's reach, then the frames to the next play.
	/// </summary>
	static void ThrowAway()
	{
		Input.Swipe(new Vector2(1800f, 100f), new Vector2(600f, 140f), 0.45f);
		WaitForNextPlay();
	}

	/// <summary>
	/// The QB, the run itself skipped, stands at the given spot and scrambles (a held touch), so his run ends there.
	/// </summary>
	static void ScrambleFrom(Vector3 spot)
	{
		Team_Offense.Instance.QB.transform.position = spot;
		Input.Swipe(new Vector2(100f, 100f), new Vector2(100f, 200f), 0.7f);
		WaitForNextPlay();
	}

	static void WaitForNextPlay()
	{
		for (float t = 0f; t < 8f && GameplayController_Base.Instance.CurrentState == GameplayController_Base.GameplayStates.PlayRunning; t += 0.1f)
		{
			Run(0.1f);
		}
	}
	#endregion

	[Fact]
	public void ChangeModeSwapsTheModeControllersAndGoesBackToMenu()
	{
		Boot();
		GT_GameModeController modes = GT_GameModeController.Instance;
		Assert.Equal(GT_GameModeController.GameModes.Menu, modes.CurrentGameMode);

		modes.ChangeMode(GT_GameModeController.GameModes.MiniGame1);
		Run(1f);
		modes.ChangeMode(GT_GameModeController.GameModes.StandardGame);
		Run(1f);

		Assert.Equal(GT_GameModeController.GameModes.StandardGame, modes.CurrentGameMode);
		Assert.IsType<SceneScript_StandardGame>(Assert.Single(All<SceneScript_Base>()));
		Assert.Single(All<GameplayController_Base>());
		Assert.IsType<ScoreKeeper_StandardGame>(Assert.Single(All<ScoreKeeper_Base>()));
		Assert.Single(All<Team_Offense>());
		Assert.Single(All<Clocks>());
		Assert.Equal(9, ZoneController.Instance.ZonePositioner.childCount);

		modes.ChangeMode(GT_GameModeController.GameModes.Menu);
		Run(0.5f);

		Assert.Equal(GT_GameModeController.GameModes.Menu, modes.CurrentGameMode);
		Assert.Empty(All<SceneScript_Base>());
		Assert.Empty(All<GameplayController_Base>());
		Assert.Empty(All<Team_Offense>());
	}

	[Fact]
	public void AGameLaunchedFromTheTournamentScreenRunsToPlaySelectionWithBothTeams()
	{
		GT_Game game = StartStandardGame();

		Assert.Equal(SceneScript_Base.SceneStates.GameRunning, SceneScript_Base.Instance.CurrentState);
		Assert.Equal(game.Team1, Team_Offense.Instance.teamID);
		Assert.Equal(game.Team2, Team_Defense.Instance.teamID);
		Assert.Equal(new GT_Team(game.Team2).TeamName, Team_Defense.Instance.TeamName);
		Assert.Equal(4, Team_Offense.Instance.AvailablePlayers().Count);
		Assert.Equal(4, Team_Defense.Instance.AvailablePlayers().Count);
		Assert.Equal(new GT_Team(game.Team2).Uniform, Team_Defense.Instance.LB.Attributes.UniformID);
		Assert.Equal(DifficultyController.Instance.scoreToBeat, ScoreKeeper_Base.Instance.ScoreToBeat);
		Assert.True(GameObject.Find("Panel-Playbook").activeSelf);
		Assert.Equal("SHORT 1", GameObject.Find("Play1").GetComponent<PlayPreview2>().playNameLabel.text);

		Do("send Panel-Playbook FlipTogglePressed", "send Play1 PlayPressed");
		Assert.Equal(GameplayController_Base.GameplayStates.PreSnap, GameplayController_Base.Instance.CurrentState);
		Assert.Equal(1, Team_Offense.Instance.CurrentPlay.PlayID);
		Assert.True(Team_Offense.Instance.CurrentPlay.Flipped);
		Assert.Null(GameObject.Find("Panel-Playbook"));

		// Loaded again with two receivers (X and Z), the Y role is empty at once.
		Team_Offense.Instance.NumReceivers = 2;
		Team_Offense.Instance.LoadTeam();
		Assert.Null(Team_Offense.Instance.Y_Receiver);
		Assert.Equal(3, Team_Offense.Instance.AvailablePlayers().Count);
	}

	/// <summary>
	/// A new career's roster (a QB and two receivers) plays against three defenders. A QB who holds the ball is
	/// rushed by the blitzer, even one standing deep.
	/// </summary>
	[Fact]
	public void ANewCareersThreePlayersPlayAndThePassRushSendsTheBlitzer()
	{
		Boot();
		Do("send Panel-MainMenu HideAndShowRight TeamManager", "wait 2", "send Panel-Characters ButtonRPressed", "wait 1",
			"send Panel-TeamManager HideAndShowRight GameModes", "wait 1", "send Panel-GameModes ChangeBracket 1", "send Panel-GameModes/Bracket LaunchTournament");
		Assert.True(RunUntil(() => GameplayController_Base.Instance.CurrentState == GameplayController_Base.GameplayStates.PlaySelection, 15f));
		Run(0.5f);
		Assert.Null(Team_Offense.Instance.Z_Receiver);
		Assert.Equal(3, Team_Offense.Instance.AvailablePlayers().Count);
		Assert.Equal(3, Team_Defense.Instance.AvailablePlayers().Count);

		Snap();
		Assert.True(RunUntil(() => GameplayController_Base.Instance.CurrentState == GameplayController_Base.GameplayStates.PlaySelection, 20f));
		Assert.Equal(2, DownAndDistanceController.Instance.Down);

		Snap();
		FP_Controller_Base lb = Team_Defense.Instance.LB;
		lb.transform.position = new Vector3(0f, 0f, DownAndDistanceController.Instance.LineOfScrimmage + 40f);
		Random.InitState(2);
		Messenger.ReportGameplayEvent(Messenger.GameplayEvents.PassRushStarted);
		Assert.Equal(DefenderAssignments.Cover.PassRush, lb.DefensiveCover);
	}

	[Fact]
	public void GameRules()
	{
		StartStandardGame();
		Clocks clock = Clocks.Instance;
		ScoreKeeper_Base score = ScoreKeeper_Base.Instance;
		Assert.Equal(DifficultyController.Instance.gameLength, clock.GameTime);
		Assert.Equal(2, clock.TimeOuts);

		// The clock runs after the snap and stops on an incomplete pass.
		Snap();
		Run(1f);
		Assert.True(clock.ClockRunning);
		Assert.InRange(clock.GameTime, 58f, 59.5f);
		ThrowAway();
		float stopped = clock.GameTime;
		Run(1f);
		Assert.False(clock.ClockRunning);
		Assert.Equal(stopped, clock.GameTime);

		// A timeout stops the running clock.
		Snap();
		Run(0.5f);
		clock.CallTimeout();
		Run(0.2f);
		Assert.Equal(1, clock.TimeOuts);
		Assert.False(clock.ClockRunning);
		Assert.Equal("( 1 Remaining )", GameObject.Find("Panel-OnScreenText/TimeOut/Remaining").GetComponent<TextMeshProUGUI>().text);
		ThrowAway();

		// An interception adds 3 to the score to beat.
		int toBeat = score.ScoreToBeat;
		Snap();
		Messenger.ReportBallEvent(Messenger.BallEvents.Intercepted, null);
		WaitForNextPlay();
		Assert.Equal(toBeat + 3, score.ScoreToBeat);

		// Time runs out on a tie: sudden death, the clock stays stopped, and the next score ends the game.
		score.CurrentScore = score.ScoreToBeat;
		clock.GameTime = 0.3f;
		Snap();
		Run(0.5f);
		ThrowAway();
		Assert.True(clock.suddenDeath);
		Assert.Equal(GameplayController_Base.GameplayStates.PlaySelection, GameplayController_Base.Instance.CurrentState);
		Snap();
		Run(0.5f);
		Assert.False(clock.ClockRunning);
		ScrambleFrom(new Vector3(0f, 0f, 51f));
		Assert.Equal("TOUCHDOWN!!!", PanelController2.Instance.FetchPanelGameObject("OnScreenText").transform.Find("UpperText").GetComponent<TextMeshProUGUI>().text);
		Snap();
		ThrowAway();
		Run(0.5f);
		Assert.Equal(SceneScript_Base.SceneStates.GameEnd, SceneScript_Base.Instance.CurrentState);
	}

	[Fact]
	public void AGamePlayedToItsEndCreditsThePrizesAndRecordsTheResult()
	{
		GT_Game game = StartStandardGame();
		int cash = AccountController.Instance.Cash;
		FP_Controller_Base qb = Team_Offense.Instance.QB;

		Snap();
		ScrambleFrom(new Vector3(0f, 0f, 51f));
		Snap();
		ScrambleFrom(new Vector3(0f, 0f, 51f));
		Clocks.Instance.GameTime = 0.3f;
		Snap();
		Run(0.5f);
		ThrowAway();
		Run(0.5f);

		Assert.Equal(SceneScript_Base.SceneStates.GameEnd, SceneScript_Base.Instance.CurrentState);
		GamePrizes prizes = GamePrizes.Instance;
		Assert.True(prizes.winBonusValue > 0 && prizes.TotalBonus() >= prizes.winBonusValue);
		Assert.Equal(cash + prizes.TotalBonus(), AccountController.Instance.Cash);
		GT_Team team = new GT_Team(game.Team1);
		Assert.Equal(1, team.GamesPlayed);
		Assert.Equal(1, team.Wins);
		Assert.Equal(8, team.PointsTotal);
		Assert.Equal(1, team.TDTotal);
		PlayerCareerStats qbStats = new PlayerCareerStats(qb.Attributes.PlayerID);
		Assert.Equal(1, qbStats.gamesPlayed);
		Assert.Equal(1f, qbStats.rushingTDs);
		GT_Game played = new GT_Game(game.GameID);
		Assert.Equal(1, played.GameWinner);
		Assert.Equal(8, played.Team1Score);
		Assert.Equal(ScoreKeeper_Base.Instance.ScoreToBeat, played.Team2Score);
		GT_Game next = new GT_Game(TourneyFileManager.DetermineActiveGame(1));
		Assert.Equal(2, TourneyFileManager.TourneyRoundFromBracketSlot(next.TourneyBracketSlot));

		// The summary, then back to the tournament screen.
		Run(3.5f);
		Assert.Equal(SceneScript_Base.SceneStates.GameSummary, SceneScript_Base.Instance.CurrentState);
		Assert.Equal("YOU WON!", GameObject.Find("Panel-GameSummary/GameSummary/WinLoseLabel").GetComponent<TextMeshProUGUI>().text);
		Do("send Panel-GameSummary Done", "wait 1");
		Assert.Equal(GT_GameModeController.GameModes.Menu, GT_GameModeController.Instance.CurrentGameMode);
		Assert.Empty(All<SceneScript_Base>());
		Assert.True(GameObject.Find("Panel-GameModes").activeSelf);
	}

	[Fact]
	public void TheTurboMeterShowsWithTheHUD()
	{
		StartStandardGame();
		Assert.True(PanelController2.Instance.FetchPanelGameObject("HUD").activeSelf);
		Assert.True(PanelController2.Instance.FetchPanelGameObject("TurboMeter").activeSelf);

		// Half the turbo fills half the meter.
		Snap();
		Object.FindObjectOfType<BoostController>().TurboPower = 50f;
		Run(0.1f);
		Assert.InRange(GameObject.Find("Panel-TurboMeter/Layout/TurboSlider").GetComponent<Slider>().normalizedValue, 0.45f, 0.55f);
	}

	[Fact]
	public void TheClockRunningOutInPlaySelectionTakesThePlaybookAway()
	{
		StartStandardGame();
		Clocks.Instance.GameTime = 0.3f;
		Clocks.Instance.RunTheClock();
		Run(1f);
		Assert.Equal(SceneScript_Base.SceneStates.GameEnd, SceneScript_Base.Instance.CurrentState);
		Assert.Null(GameObject.Find("Panel-Playbook"));
	}

	/// <summary>The in-game stats (the playbook's stats button) show the stat rows without the summary's results; the back key closes them.</summary>
	[Fact]
	public void InGameStatsShowTheStatRowsAndTheBackKeyClosesThem()
	{
		StartStandardGame();
		Do("send QA ShowGameSummaryStats", "wait 1");
		UIMenuController_GameSummary2 summary = Controller<UIMenuController_GameSummary2>("GameSummary");
		Assert.False(summary.gameSummaryGroup.activeSelf);
		Assert.True(summary.QBPassRow.gameObject.activeInHierarchy);

		// The back key closes them; the game goes on.
		SceneScript_Base scene = SceneScript_Base.Instance;
		Do("key escape", "wait 1");
		Assert.False(summary.gameObject.activeSelf);
		Assert.Equal(SceneScript_Base.SceneStates.GameRunning, scene.CurrentState);
	}
}
