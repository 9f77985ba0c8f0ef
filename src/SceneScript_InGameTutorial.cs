using UnityEngine;
using System.Collections;

/// <summary>
/// Scene script of a game played as a tutorial: the tutorial game (GameType 2) in tutorial mode (no pass rush, no
/// drops, time never runs out). With the teams on the field the instructions show one at a time in the instructions
/// pop-up; its Advance (the TutorialAdvance message) moves to the next one and after the last the game runs. The
/// game is over after its plays; the summary panel follows, whose Done sets Menus, which hands back to the menu mode.
/// </summary>
public class SceneScript_InGameTutorial : SceneScript_Base
{
	#region Fields
	/// <summary>Texts of the instructions pop-up, in order.</summary>
	[SerializeField]
	protected string[] _instructions = new string[0];
	/// <summary>Plays in the game that follows the instructions.</summary>
	[SerializeField]
	protected int _gamePlays = 1;
	protected int _step;
	protected int _playsRun;
	#endregion

	#region Properties
	/// <summary>Index of the instruction on show.</summary>
	public int Step
	{
		get { return _step; }
	}
	#endregion

	#region States
	public override IEnumerator Start()
	{
		tutorialMode = true;
		ActiveGame = new GT_Game(TutorialGameID());
		StartFSM();
		FirstState();
		yield return null;
	}

	protected virtual void FirstState()
	{
		BeginInstructions();
	}

	protected override IEnumerator GameRunning()
	{
		_playsRun = 0;
		Messenger.ReportSceneEvent(Messenger.SceneEvents.GameStartedFromSS);
		yield return StartCoroutine(base.GameRunning());
	}

	protected override IEnumerator GameEnd()
	{
		Messenger.ReportSceneEvent(Messenger.SceneEvents.GameEndedFromSS);
		CurrentState = SceneStates.GameSummary;
		yield return null;
	}

	protected override IEnumerator GameSummary()
	{
		Messenger.ReportSceneEvent(Messenger.SceneEvents.GameSummaryStarted);
		PanelController2.Instance.ShowGameSummaryPanel(UIMenuController_GameSummary2.ControllerModes.GameSummary, true);
		yield return StartCoroutine(base.GameSummary());
	}

	/// <summary>
	/// Set by the summary when it closes: the field is cleared and the menu mode takes over.
	/// </summary>
	protected override IEnumerator Menus()
	{
		HideGameElements();
		GT_GameModeController.Instance.ChangeMode(GT_GameModeController.GameModes.Menu);
		yield return StartCoroutine(base.Menus());
	}
	#endregion

	#region Instructions
	/// <summary>
	/// Puts the teams on the field and shows the first instruction; with none the game runs at once.
	/// </summary>
	protected void BeginInstructions()
	{
		ShowGameElements();
		LoadTeams();
		_step = -1;
		CurrentState = SceneStates.Instructions;
		Messenger.ReportSceneEvent(Messenger.SceneEvents.InstructionsStarted);
		TutorialAdvance();
	}

	/// <summary>
	/// Receiver of the instructions pop-up's Advance: the next instruction, or the game after the last.
	/// </summary>
	public void TutorialAdvance()
	{
		if (CurrentState != SceneStates.Instructions)
		{
			return;
		}
		_step++;
		if (_step < _instructions.Length)
		{
			PanelController.Instance.ShowTutorialInstructionsPanel(UITutorialInstructions.DialogueType.Coach, _instructions[_step]);
		}
		else
		{
			PanelController2.Instance.HidePanel("TutorialInstructions", false);
			CurrentState = SceneStates.GameRunning;
		}
	}
	#endregion

	#region Game
	/// <summary>
	/// The row of the tutorial game, added when there is none (the database drops it with the games of no career).
	/// </summary>
	protected static int TutorialGameID()
	{
		const string sql = "SELECT nGameID FROM Games WHERE nGameType = ?";
		int gameID = DB.QueryInt(sql, "nGameID", GameFlow_Base.GameType.Tutorial);
		if (gameID == 0)
		{
			DB.Execute("INSERT INTO Games (nGameType) VALUES (?)", GameFlow_Base.GameType.Tutorial);
			gameID = DB.QueryInt(sql, "nGameID", GameFlow_Base.GameType.Tutorial);
		}
		return gameID;
	}

	/// <summary>
	/// The teams line up as in a standard game; in Tutorial mode the teams leave their assignments to this script.
	/// </summary>
	protected override void LoadTeams()
	{
		base.LoadTeams();
		Team_Offense.Instance.Assignments = new PlayerAssignments_StandardGame(Team_Offense.Instance);
		Team_Defense.Instance.Assignments = new PlayerAssignments_StandardGame(Team_Defense.Instance);
	}

	/// <summary>
	/// The clock never ends a tutorial game: it ends with its last play.
	/// </summary>
	protected override IEnumerator PlayEnd()
	{
		if (CurrentState == SceneStates.GameRunning && ++_playsRun >= _gamePlays)
		{
			GameplayController_Base.Instance.CurrentState = GameplayController_Base.GameplayStates.GameEnded;
		}
		yield return null;
	}
	#endregion
}
