using UnityEngine;
using System.Collections;

/// <summary>
/// The play cycle. Each GameplayStates value has a coroutine that runs until the state changes: play selection
/// (waits for PassSelected), pre-snap (line-up; waits for the snap), play running (snap, until the ball is dead,
/// then PlayEnd) and game ended. Each step is reported through the Messenger.
/// </summary>
public class GameplayController_Base : MessengerEnabledBehavior
{
	public enum GameplayStates { None, PlaySelection, PreSnap, PlayRunning, GameEnded }
	public enum PlayRunningStates { None, BallCarried, BallInAir }

	#region Fields
	/// <summary>Parent of the players the teams load.</summary>
	public GameObject InstantiatedObjectsRoot;
	/// <summary>Seconds between the ball going dead and PlayEnd.</summary>
	public float playEndDelay = 2f;

	static GameplayController_Base _instance;
	GameplayStates _currentState;
	PlayRunningStates _playRunningState;
	bool _ballDead;
	bool _timeExpired;
	bool _suddenDeath;
	#endregion

	#region Properties
	public GameplayStates CurrentState
	{
		get { return _currentState; }
		set { _currentState = value; }
	}

	public PlayRunningStates PlayRunningState
	{
		get { return _playRunningState; }
	}

	public static GameplayController_Base Instance
	{
		get
		{
			if (!_instance)
			{
				GameplayController_Base[] controllers = FindObjectsOfType(typeof(GameplayController_Base)) as GameplayController_Base[];
				if (controllers.Length > 0)
					_instance = controllers[0];
			}
			if (_instance == null)
			{
				GameObject container = GameObject.Find("__GameplayControllers");
				if (container == null)
					container = new GameObject("__GameplayControllers");
				_instance = container.AddComponent<GameplayController_Base>();
			}
			return _instance;
		}
	}
	#endregion

	#region Lifecycle
	protected virtual void Awake()
	{
		if (InstantiatedObjectsRoot == null)
		{
			InstantiatedObjectsRoot = new GameObject("InstantiatedObjects");
			InstantiatedObjectsRoot.transform.parent = transform;
		}
	}

	protected virtual void Start()
	{
		StartCoroutine(UpdateStates());
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// The pass play has been chosen: line up for it.
	/// </summary>
	public void PassSelected()
	{
		if (_currentState != GameplayStates.GameEnded)
			CurrentState = GameplayStates.PreSnap;
	}

	/// <summary>
	/// Steps to the next state (from pre-snap this is the snap).
	/// </summary>
	public void AdvanceToNextState()
	{
		int count = System.Enum.GetNames(typeof(GameplayStates)).Length;
		CurrentState = (GameplayStates)(((int)_currentState + 1) % count);
	}

	/// <summary>
	/// Gives the players back to their pools and removes the gameplay controllers.
	/// </summary>
	public void CleanUpAndDestroy()
	{
		StopAllCoroutines();
		_currentState = GameplayStates.None;
		foreach (Team_Base team in FindObjectsOfType(typeof(Team_Base)) as Team_Base[])
		{
			if (team.playerList != null)
				team.ClearTeam();
		}
		Destroy(gameObject);
	}
	#endregion

	#region State Machine
	IEnumerator UpdateStates()
	{
		while (true)
		{
			GameplayStates state = _currentState;
			yield return StartCoroutine(StateRoutine(state));
			if (state == _currentState)
				yield return null;
		}
	}

	IEnumerator StateRoutine(GameplayStates state)
	{
		switch (state)
		{
		case GameplayStates.PlaySelection: return RunPlaySelection();
		case GameplayStates.PreSnap: return RunPreSnap();
		case GameplayStates.PlayRunning: return RunPlay();
		case GameplayStates.GameEnded: return RunGameEnded();
		default: return WaitWhile(state);
		}
	}

	IEnumerator WaitWhile(GameplayStates state)
	{
		while (_currentState == state)
			yield return null;
	}

	IEnumerator RunPlaySelection()
	{
		Messenger.ReportGameplayEvent(Messenger.GameplayEvents.PlaySelection);
		if (GT_GameModeController.Instance.CurrentGameMode != GT_GameModeController.GameModes.MiniGame1)
			PanelController2.Instance.ShowPanel("Playbook", false);
		yield return StartCoroutine(WaitWhile(GameplayStates.PlaySelection));
	}

	/// <summary>
	/// Everyone resets for one frame, then both teams line up for their plays around the line of scrimmage.
	/// </summary>
	IEnumerator RunPreSnap()
	{
		_playRunningState = PlayRunningStates.None;
		Messenger.ReportGameplayEvent(Messenger.GameplayEvents.PreSnapStart);
		yield return null;
		Team_Offense.Instance.SetPlayAndPositions();
		if (Team_Defense.Instance.enabled)
			Team_Defense.Instance.SetPlayAndPositions();
		yield return StartCoroutine(WaitWhile(GameplayStates.PreSnap));
	}

	IEnumerator RunPlay()
	{
		_ballDead = false;
		_playRunningState = PlayRunningStates.BallCarried;
		Messenger.ReportGameplayEvent(Messenger.GameplayEvents.PlayStart);
		Messenger.ReportBallEvent(Messenger.BallEvents.Snapped, null);
		while (!_ballDead && _currentState == GameplayStates.PlayRunning)
			yield return null;
		if (_currentState != GameplayStates.PlayRunning)
			yield break;
		yield return new WaitForSeconds(playEndDelay);
		Messenger.ReportGameplayEvent(Messenger.GameplayEvents.PlayEnd);
		yield return null;
		if (_currentState == GameplayStates.PlayRunning)
			CurrentState = GameIsOver() ? GameplayStates.GameEnded : GameplayStates.PlaySelection;
	}

	IEnumerator RunGameEnded()
	{
		PanelController2.Instance.HidePanel("Playbook", false);
		Messenger.ReportGameplayEvent(Messenger.GameplayEvents.GameOver);
		yield return StartCoroutine(WaitWhile(GameplayStates.GameEnded));
	}

	/// <summary>
	/// After the clock ran out the game ends, except during a conversion try; a tie starts sudden death, which
	/// ends once the scores differ.
	/// </summary>
	bool GameIsOver()
	{
		ScoreKeeper_Base score = ScoreKeeper_Base.Instance;
		if (!_timeExpired || score.ConvertMode == ScoreKeeper_Base.ConvertModes.Start)
			return false;
		if (score.CurrentScore != score.ScoreToBeat)
			return true;
		if (!_suddenDeath)
		{
			_suddenDeath = true;
			Messenger.ReportGameplayEvent(Messenger.GameplayEvents.SuddenDeathStarted);
		}
		return false;
	}

	void BallIsDead()
	{
		if (_currentState != GameplayStates.PlayRunning)
			return;
		_ballDead = true;
		_playRunningState = PlayRunningStates.None;
	}
	#endregion

	#region MessengerEnabledBehavior Interface
	protected override IEnumerator GameStartedFromSS()
	{
		_timeExpired = false;
		_suddenDeath = false;
		Messenger.ReportGameplayEvent(Messenger.GameplayEvents.KickOff);
		CurrentState = GameplayStates.PlaySelection;
		yield return null;
	}

	protected override IEnumerator GameEndedFromSS()
	{
		CurrentState = GameplayStates.None;
		yield return null;
	}

	protected override IEnumerator GameQuit()
	{
		CurrentState = GameplayStates.None;
		yield return null;
	}

	protected override IEnumerator TimeExpired()
	{
		_timeExpired = true;
		if ((_currentState == GameplayStates.PlaySelection || _currentState == GameplayStates.PreSnap) && GameIsOver())
			CurrentState = GameplayStates.GameEnded;
		yield return null;
	}

	protected override IEnumerator Passed(Football football)
	{
		_playRunningState = PlayRunningStates.BallInAir;
		yield return null;
	}

	protected override IEnumerator Catch(FP_Controller_Base ballCarrier)
	{
		_playRunningState = PlayRunningStates.BallCarried;
		yield return null;
	}

	protected override IEnumerator Incomplete(Football football)
	{
		BallIsDead();
		yield return null;
	}

	protected override IEnumerator Intercepted(Football football)
	{
		BallIsDead();
		yield return null;
	}

	protected override IEnumerator Down(FP_Controller_Base ballCarrier)
	{
		BallIsDead();
		yield return null;
	}
	#endregion
}
