using UnityEngine;
using System.Collections;

/// <summary>
/// Scene script of a standard game. GameLoading loads the active game (the one marked GameStatus 1 when it was
/// launched) and both teams, Intro shows the two team names, GameRunning lasts until the gameplay controllers report
/// GameOver, GameEnd saves the result, GameSummary shows the summary panel until it sets Menus, which hands back to the
/// menu mode. QuitGame leaves for the main menu without a result.
/// </summary>
public class SceneScript_StandardGame : SceneScript_Base
{
	#region Fields
	/// <summary>Seconds each team name shows during the intro.</summary>
	public float introNameTime = 1.5f;
	/// <summary>Seconds from the end of the game to the summary.</summary>
	public float gameEndDelay = 3f;
	/// <summary>Seconds the fireworks take to die out once stopped.</summary>
	public float fireworksFadeTime = 2f;

	[SerializeField]
	GameObject _fireworks;
	/// <summary>The intro sequence's events, played on a timer here as there is no intro animation to send them.</summary>
	[SerializeField]
	IntroCameraEvents _introEvents;
	#endregion

	#region Lifecycle
	public override IEnumerator Start()
	{
		ShutOffFireworksNow();
		CheckTestingState();
		StartFSM();
		yield return null;
	}
	#endregion

	#region States
	protected override IEnumerator GameLoading()
	{
		ShutOffFireworksNow();
		SetActive(FinishGameItems, false);
		ActiveGame = new GT_Game(ActiveGameID());
		LoadTeams();
		ShowGameElements();
		yield return null;
		if (CurrentState == SceneStates.GameLoading)
		{
			CurrentState = SceneStates.Intro;
		}
	}

	protected override IEnumerator Intro()
	{
		SetActive(IntroGameItems, true);
		UseCamera(IntroCamera);
		Messenger.ReportSceneEvent(Messenger.SceneEvents.IntroStarted);
		IEnumerator sequence = PlayIntroSequence();
		StartCoroutine(sequence);
		while (CurrentState == SceneStates.Intro)
		{
			yield return null;
		}
		StopCoroutine(sequence);
		SetActive(IntroGameItems, false);
	}

	protected override IEnumerator GameRunning()
	{
		UseCamera(GameplayCamera);
		PanelController2.Instance.IntroTeamPanel(false, false);
		PanelController2.Instance.SetHUDVisible(true, false);
		Messenger.ReportSceneEvent(Messenger.SceneEvents.GameStartedFromSS);
		while (CurrentState == SceneStates.GameRunning)
		{
			yield return null;
		}
	}

	protected override IEnumerator GameEnd()
	{
		bool didWin = ScoreKeeper_Base.Instance.CurrentScore > ScoreKeeper_Base.Instance.ScoreToBeat;
		Messenger.ReportSceneEvent(Messenger.SceneEvents.GameEndedFromSS);
		SaveGameResult(didWin);
		SetActive(FinishGameItems, true);
		UseCamera(FinishGameCamera);
		if (didWin)
		{
			StartFireworks();
		}
		yield return new WaitForSeconds(gameEndDelay);
		if (CurrentState == SceneStates.GameEnd)
		{
			CurrentState = SceneStates.GameSummary;
		}
	}

	protected override IEnumerator GameSummary()
	{
		PanelController2.Instance.ShowGameSummaryPanel(UIMenuController_GameSummary2.ControllerModes.GameSummary, true);
		while (CurrentState == SceneStates.GameSummary)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Set by the summary when it closes: back to the menus, on the tournament screen after a tournament game.
	/// </summary>
	protected override IEnumerator Menus()
	{
		LeaveGame();
		PanelController2.Instance.ShowPanel(ActiveGame.GameType == GameFlow_Base.GameType.Tourney ? "GameModes" : "TeamManager");
		while (CurrentState == SceneStates.Menus)
		{
			yield return null;
		}
	}

	protected override IEnumerator QuitGame()
	{
		Messenger.ReportSceneEvent(Messenger.SceneEvents.GameQuit);
		LeaveGame();
		GT_GameModeController.Instance.ShowMainMenu();
		while (CurrentState == SceneStates.QuitGame)
		{
			yield return null;
		}
	}

	public override void RestartGame()
	{
		ShutOffFireworksNow();
		Reset();
	}
	#endregion

	#region Fireworks
	public override void StartFireworks()
	{
		StopCoroutine("DelayShutOffFireworks");
		_fireworks.SetActive(true);
		foreach (ParticleSystem particles in _fireworks.GetComponentsInChildren<ParticleSystem>(true))
		{
			particles.Play();
		}
	}

	public override void ShutOffFireworks()
	{
		if (!_fireworks.activeSelf)
		{
			return;
		}
		foreach (ParticleSystem particles in _fireworks.GetComponentsInChildren<ParticleSystem>(true))
		{
			particles.Stop();
		}
		StartCoroutine("DelayShutOffFireworks");
	}

	public override void ShutOffFireworksNow()
	{
		StopCoroutine("DelayShutOffFireworks");
		_fireworks.SetActive(false);
	}

	protected override IEnumerator DelayShutOffFireworks()
	{
		yield return new WaitForSeconds(fireworksFadeTime);
		_fireworks.SetActive(false);
	}
	#endregion

	#region Private Methods
	/// <summary>
	/// The intro camera's timeline: the offense's name, then the defense's, then the game starts.
	/// </summary>
	IEnumerator PlayIntroSequence()
	{
		_introEvents.ShowOffenseName();
		yield return new WaitForSeconds(introNameTime);
		_introEvents.DismissOffenseName();
		_introEvents.ShowDefenseName();
		yield return new WaitForSeconds(introNameTime);
		_introEvents.DismissDefenseName();
		_introEvents.animationEnded();
	}

	/// <summary>
	/// The game launched from the tournament screen, -1 when none is marked.
	/// </summary>
	static int ActiveGameID()
	{
		SQLiteQuery q = new SQLiteQuery(DB.Instance.db, "SELECT nGameID FROM Games WHERE nGameStatus = 1");
		int gameID = q.Step() ? q.GetInteger("nGameID") : -1;
		q.Release();
		return gameID;
	}

	/// <summary>
	/// Records the final score (the offense's points against the score to beat) and the winner in the game's row, then
	/// brings the tournament up to date.
	/// </summary>
	void SaveGameResult(bool didWin)
	{
		GT_Game game = new GT_Game(ActiveGame.GameID);
		if (game.GameID < 1)
		{
			return;
		}
		int teamID = Team_Offense.Instance.teamID;
		bool isTeam1 = game.Team1 == teamID;
		int score = ScoreKeeper_Base.Instance.CurrentScore;
		int opponentScore = ScoreKeeper_Base.Instance.ScoreToBeat;
		game.Team1Score = isTeam1 ? score : opponentScore;
		game.Team2Score = isTeam1 ? opponentScore : score;
		game.GameWinner = (didWin == isTeam1) ? 1 : 2;
		game.DBSave();
		ActiveGame = game;

		if (game.GameType == GameFlow_Base.GameType.Tourney)
		{
			TourneyFileManager.UpdateTourneyStatus(TourneyFileManager.GetTourneyLevelFromID(game.TourneyID), game.CareerID, teamID);
		}
	}

	/// <summary>
	/// Clears the field and hands back to the menu mode, which removes these controllers.
	/// </summary>
	void LeaveGame()
	{
		ShutOffFireworksNow();
		HideGameElements();
		SetActive(FinishGameItems, false);
		GT_GameModeController.Instance.ChangeMode(GT_GameModeController.GameModes.Menu);
	}

	/// <summary>
	/// Turns the given camera on and the scene's other game cameras off.
	/// </summary>
	void UseCamera(Camera active)
	{
		foreach (Camera cam in new Camera[] { IntroCamera, GameplayCamera, FinishGameCamera })
		{
			if (cam != null)
			{
				cam.enabled = cam == active;
			}
		}
	}

	static void SetActive(GameObject go, bool active)
	{
		if (go != null)
		{
			go.SetActive(active);
		}
	}
	#endregion
}
