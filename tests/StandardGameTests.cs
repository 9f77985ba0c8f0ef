using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The standard game from the loading screen to its result (J2, J23, J25, J26).
/// </summary>
public class StandardGameTests : GameTest
{
	#region Scene
	GameObject _ui;

	/// <summary>
	/// What the engine scenes hold that the standard game touches: audio, settings, menu controllers, the game cameras,
	/// the ground and the UI panels.
	/// </summary>
	void SetUpScene()
	{
		Random.InitState(5);
		new GameObject("AudioController", typeof(AudioController), typeof(FP_ManageListeners));
		new GameObject("__MenuControllers", typeof(EnergyController), typeof(AccountController));
		new GameObject("__GameData", typeof(Settings));
		GameObject cameras = new GameObject("Cameras");
		Child(cameras, "Camera_Intro", typeof(Camera));
		Child(Child(cameras, "FinishGamePivot"), "Camera_FinishGame", typeof(Camera));
		Child(new GameObject("LineOfScrimmageObjects"), "GamePlayCamera", typeof(Camera));
		GameObject ground = new GameObject("GroundPlane", typeof(BoxCollider));
		ground.tag = "GroundPlane";
		ground.GetComponent<BoxCollider>().size = new Vector3(200f, 1f, 300f);
		ground.transform.position = new Vector3(0f, -0.5f, 0f);

		_ui = new GameObject("UI Root");
		foreach (string name in new[] { "MainMenu", "GameModes", "TeamManager" })
		{
			Panel(name);
		}
		foreach (string name in new[] { "TopMenuBar", "HUD", "Skip", "IntroTeam", "TurboMeter", "OnScreenText" })
		{
			Panel(name).GetComponent<Panel_Base>().overlay = true;
		}
		Widget<UIMenuController_TopMenuBar2>(Panel("TopMenuBar"));
		Child(Panel("IntroTeam"), "Name", typeof(TextMeshProUGUI));
		Child(Child(Panel("TurboMeter"), "Layout"), "TurboSlider", typeof(Slider));
		UIMenuController_OnScreenText texts = Widget<UIMenuController_OnScreenText>(Panel("OnScreenText"));
		foreach (GameObject group in new[] { texts.timeOutGroup, texts.upperTextGroup })
		{
			group.AddComponent<Animator>();
			group.AddComponent<TextMeshProUGUI>();
		}
		Widget<UIMenuController_GameSummary2>(Panel("GameSummary"));
		new GameObject("__GameModeController", typeof(GT_GameModeController));
		Run(0.1f);
	}

	/// <summary>
	/// A new career with a full roster (a QB and three receivers) whose first tournament game is the one launched
	/// (GameStatus 1), as the tournament screen leaves it.
	/// </summary>
	static GT_Game NewTourneyGame()
	{
		Career.Instance.CreateNewCareer(1, false);
		TourneyFileManager.DeactivateAllGames();
		GT_Game game = new GT_Game(TourneyFileManager.DetermineActiveGame(1));
		game.GameStatus = 1;
		game.DBSave();
		return game;
	}

	/// <summary>
	/// Opens the loading screen as the tournament screen does and runs the frames up to the kick-off, recording each
	/// scene state seen.
	/// </summary>
	List<SceneScript_Base.SceneStates> LaunchFromLoadingScreen()
	{
		Widget<UIMenuController_GameLoading2>(Panel("GameLoading"));
		PanelController2.Instance.ShowPanel("GameLoading");
		List<SceneScript_Base.SceneStates> states = new List<SceneScript_Base.SceneStates>();
		for (float t = 0f; t < 7f; t += Simulation.DefaultFrameTime)
		{
			Simulation.Frame();
			SceneScript_Base scene = Object.FindObjectOfType<SceneScript_Base>();
			if (scene != null && (states.Count == 0 || states[states.Count - 1] != scene.CurrentState))
			{
				states.Add(scene.CurrentState);
			}
		}
		return states;
	}

	/// <summary>
	/// The named panel under the UI root, made (hidden) when missing.
	/// </summary>
	GameObject Panel(string name)
	{
		Transform existing = _ui.transform.Find("Panel-" + name);
		if (existing != null)
		{
			return existing.gameObject;
		}
		GameObject panel = Child(_ui, "Panel-" + name, typeof(RectTransform), typeof(Panel_Base));
		panel.SetActive(false);
		return panel;
	}

	/// <summary>
	/// Adds a UI controller whose empty widget fields (objects, labels, images, the game's own widgets) get new children.
	/// The object is off meanwhile, so the controller first runs with its widgets in place.
	/// </summary>
	static T Widget<T>(GameObject go) where T : Component
	{
		return (T)Widget(go, typeof(T));
	}

	static Component Widget(GameObject go, System.Type type)
	{
		bool active = go.activeSelf;
		go.SetActive(false);
		Component widget = go.AddComponent(type);
		foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			System.Type t = field.FieldType;
			if (field.GetValue(widget) as Object != null || !typeof(Object).IsAssignableFrom(t) || t.IsAbstract)
			{
				continue;
			}
			GameObject child = Child(go, field.Name);
			field.SetValue(widget, t == typeof(GameObject) ? child : t == typeof(Transform) ? child.transform
				: t.Assembly == type.Assembly ? Widget(child, t) : (object)child.AddComponent(t));
		}
		go.SetActive(active);
		return widget;
	}

	static GameObject Child(GameObject parent, string name, params System.Type[] components)
	{
		GameObject go = new GameObject(name, components);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	static T[] All<T>() where T : Object
	{
		return Object.FindObjectsOfType<T>();
	}
	#endregion

	#region Plays
	/// <summary>
	/// Picks the pass play and taps to snap it.
	/// </summary>
	static void Snap()
	{
		Assert.Equal(GameplayController_Base.GameplayStates.PlaySelection, GameplayController_Base.Instance.CurrentState);
		GameplayController_Base.Instance.PassSelected();
		Run(0.5f);
		Input.Tap(new Vector2(100f, 100f));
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
	public void J2_ChangeModeSwapsTheModeControllersAndGoesBackToMenu()
	{
		SetUpScene();
		GT_GameModeController modes = GT_GameModeController.Instance;
		Assert.Equal(GT_GameModeController.GameModes.Menu, modes.CurrentGameMode);
		GameObject oldControllers = (GameObject)Object.Instantiate(Resources.Load("__GamePlayControllers_StandardGame"));
		GameObject oldScene = (GameObject)Object.Instantiate(Resources.Load("__SceneScriptController_StandardGame"));
		Run(0.1f);

		modes.ChangeMode(GT_GameModeController.GameModes.StandardGame);
		Run(1f);

		Assert.Equal(GT_GameModeController.GameModes.StandardGame, modes.CurrentGameMode);
		Assert.True(oldControllers == null && oldScene == null);
		Assert.IsType<SceneScript_StandardGame>(Assert.Single(All<SceneScript_Base>()));
		Assert.Single(All<GameplayController_Base>());
		Assert.IsType<ScoreKeeper_StandardGame>(Assert.Single(All<ScoreKeeper_Base>()));
		Assert.Single(All<Team_Offense>());
		Assert.Single(All<Team_Defense>());
		Assert.Single(All<Clocks>());
		Assert.Equal(9, ZoneController.Instance.ZonePositioner.childCount);
		Assert.NotNull(PathologicalGames.PoolManager.Pools["FootballSpawnPool"]);

		modes.ChangeMode(GT_GameModeController.GameModes.Menu);
		Run(0.5f);

		Assert.Equal(GT_GameModeController.GameModes.Menu, modes.CurrentGameMode);
		Assert.Empty(All<SceneScript_Base>());
		Assert.Empty(All<GameplayController_Base>());
		Assert.Empty(All<Team_Offense>());
		Assert.Empty(All<Clocks>());
	}

	[Fact]
	public void J23_AGameLaunchedFromTheLoadingScreenRunsToGameRunningWithBothTeams()
	{
		SetUpScene();
		GT_Game game = NewTourneyGame();

		List<SceneScript_Base.SceneStates> states = LaunchFromLoadingScreen();

		Assert.Equal(new[] { SceneScript_Base.SceneStates.GameLoading, SceneScript_Base.SceneStates.Intro, SceneScript_Base.SceneStates.GameRunning },
			states.SkipWhile(s => s == SceneScript_Base.SceneStates.None));
		Assert.Equal(game.GameID, SceneScript_Base.Instance.ActiveGame.GameID);
		Assert.Equal(game.Team1, Team_Offense.Instance.teamID);
		Assert.Equal(game.Team2, Team_Defense.Instance.teamID);
		Assert.Equal(new GT_Team(game.Team2).TeamName, Team_Defense.Instance.TeamName);
		Assert.Equal(4, Team_Offense.Instance.AvailablePlayers().Count);
		Assert.Equal(4, Team_Defense.Instance.AvailablePlayers().Count);
		Assert.Equal(new GT_Team(game.Team2).Uniform, Team_Defense.Instance.LB.Attributes.UniformID);
		Assert.Equal(GameplayController_Base.GameplayStates.PlaySelection, GameplayController_Base.Instance.CurrentState);
		Assert.Equal(DifficultyController.Instance.scoreToBeat, ScoreKeeper_Base.Instance.ScoreToBeat);
	}

	[Fact]
	public void J25_GameRules()
	{
		SetUpScene();
		NewTourneyGame();
		LaunchFromLoadingScreen();
		Clocks clock = Clocks.Instance;
		ScoreKeeper_Base score = ScoreKeeper_Base.Instance;
		Assert.Equal(DifficultyController.Instance.gameLength, clock.WelsaRix);
		Assert.Equal(2, clock.TimeOuts);

		// The clock runs after the snap and stops on an incomplete pass.
		Snap();
		Run(1f);
		Assert.True(clock.ClockRunning);
		Assert.InRange(clock.WelsaRix, 58f, 59.5f);
		ThrowAway();
		float stopped = clock.WelsaRix;
		Run(1f);
		Assert.False(clock.ClockRunning);
		Assert.Equal(stopped, clock.WelsaRix);

		// A timeout stops the running clock.
		Snap();
		Run(0.5f);
		clock.CallTimeout();
		Run(0.2f);
		Assert.Equal(1, clock.TimeOuts);
		Assert.False(clock.ClockRunning);
		ThrowAway();

		// Touchdown +6, then the conversion try +2.
		Snap();
		ScrambleFrom(new Vector3(0f, 0f, 51f));
		Assert.Equal(6, score.CurrentScore);
		Assert.Equal(ScoreKeeper_Base.ConvertModes.Start, score.ConvertMode);
		Snap();
		ScrambleFrom(new Vector3(0f, 0f, 51f));
		Assert.Equal(8, score.CurrentScore);

		// An interception adds 3 and a safety 2 to the score to beat.
		int toBeat = score.ScoreToBeat;
		Snap();
		Messenger.ReportBallEvent(Messenger.BallEvents.Intercepted, null);
		WaitForNextPlay();
		Assert.Equal(toBeat + 3, score.ScoreToBeat);
		Snap();
		ScrambleFrom(new Vector3(28f, 0f, -51f));
		Assert.Equal(toBeat + 5, score.ScoreToBeat);

		// Time runs out on a tie: sudden death, the clock stays stopped, and the next score ends the game.
		score.CurrentScore = score.ScoreToBeat;
		clock.WelsaRix = 0.3f;
		Snap();
		Run(0.5f);
		ThrowAway();
		Assert.True(clock.suddenDeath);
		Assert.Equal(GameplayController_Base.GameplayStates.PlaySelection, GameplayController_Base.Instance.CurrentState);
		Snap();
		Run(0.5f);
		Assert.False(clock.ClockRunning);
		ScrambleFrom(new Vector3(0f, 0f, 51f));
		Snap();
		ThrowAway();
		Run(0.5f);
		Assert.Equal(SceneScript_Base.SceneStates.GameEnd, SceneScript_Base.Instance.CurrentState);
	}

	[Fact]
	public void J26_AGamePlayedToItsEndCreditsThePrizesAndRecordsTheResult()
	{
		SetUpScene();
		GT_Game game = NewTourneyGame();
		int cash = AccountController.Instance.Cash;
		LaunchFromLoadingScreen();
		FP_Controller_Base qb = Team_Offense.Instance.QB;

		Snap();
		ScrambleFrom(new Vector3(0f, 0f, 51f));
		Snap();
		ScrambleFrom(new Vector3(0f, 0f, 51f));
		Clocks.Instance.WelsaRix = 0.3f;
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
		UIMenuController_GameSummary2 summary = Object.FindObjectOfType<UIMenuController_GameSummary2>();
		Assert.Equal("YOU WON!", summary.WinLoseLabel.text);
		summary.Done();
		Run(1f);
		Assert.Equal(GT_GameModeController.GameModes.Menu, GT_GameModeController.Instance.CurrentGameMode);
		Assert.Empty(All<SceneScript_Base>());
		Assert.True(Panel("GameModes").activeSelf);
	}
}
