/*
 * Serves as the abstract base for scene controllers, running a coroutine-driven state machine over
 * SceneStates. StartFSM launches UpdateStates, which keeps starting the coroutine whose method
 * name matches the current state and waits for it to end. Each default state coroutine just yields
 * until CurrentState changes. Setting CurrentState records the previous state. Lazy properties
 * find cameras and scene roots by name on first use. A static Instance finds the controller in the
 * scene. GameOver and GameQuit messages switch the state.
 */
using UnityEngine;
using System.Collections;
using System;
using PathologicalGames;

public abstract class SceneScript_Base : MessengerEnabledBehavior
{
	/// <summary>
	/// Shared by every subclass, because the field is static on the base type.
	/// </summary>
	protected static SceneScript_Base _instance;
	protected bool _fsmRunning;
	protected SceneStates _currentState;
	protected SceneStates _prevState;
	[SerializeField]
	protected GT_Game _activeGame;
	[SerializeField]
	protected int _miniGameLevel =1;
	[SerializeField]
	protected GameObject _introGameItems;
	[SerializeField]
	protected GameObject _fieldElements;
	protected GameObject _finishGameitems;
	
	/// <summary>
	/// Used only when SceneTestOverride is set: CheckTestingState then jumps straight to this
	/// state.
	/// </summary>
	public SceneStates TestingState = SceneStates.Intro;
	protected Camera _introCamera;
	[SerializeField]
	protected Camera _gameplayCamera;
	protected Camera _finishGameCamera;

	public bool jumpToEnd;
	public bool tutorialMode;
	public bool SceneTestOverride;

	protected SceneScript_Base(){}

	public enum SceneStates {None, GameLoading, Intro, Instructions, GameRunning, GameEnd, GameSummary, GamePaused, Menus, QuitGame, Tutorial, FinishEntireGame, LevelSelect}

	public int MiniGameLevel{
		get{ return _miniGameLevel;}
		set{_miniGameLevel = value;}
	}

	public virtual GameObject FieldElements
	{
		get
		{
			if (_fieldElements == null)
			{
				_fieldElements = GameObject.Find("FieldElements");
			}

			return _fieldElements;
		}
		set
		{
			_fieldElements = value;
		}
	}
	
	public virtual GT_Game ActiveGame
	{
		get
		{
			return _activeGame;
		}
		set
		{
			_activeGame = value;
		}
	}
	
	public virtual SceneStates CurrentState
	{
		get
		{
			return _currentState;
		}
		set
		{
			Debug.Log("FSM Current State: " + _currentState.ToString() + "TO->: " + value.ToString());
			_prevState = _currentState;
			_currentState = value;

			if (Application.isEditor) {
				// SendMessage requires a receiver by default, so Unity reports an error in the
				// editor if no component here has UpdateStateDisplay.
				gameObject.SendMessage("UpdateStateDisplay",value.ToString());
			}
		}
	}
	
	public virtual Camera IntroCamera
	{
		get
		{
			if (_introCamera == null)
			{ 
				var cameras = GameObject.Find("Cameras");
				_introCamera = cameras.transform.Find("Camera_Intro").gameObject.GetComponent<Camera>();
			}
			
			return _introCamera;
		}
		set
		{
			_introCamera = value;
		}
	}
	
	public virtual Camera GameplayCamera
	{
		get
		{
			if (_gameplayCamera == null)
			{ 
				var lineOfScrimmage = GameObject.Find("LineOfScrimmageObjects");
				if(lineOfScrimmage)
				{
					// Searches the named child of LineOfScrimmageObjects. The field stays null,
					// and the lookup is retried on the next read, when that object is absent.
					_gameplayCamera = lineOfScrimmage.transform.Find("GamePlayCamera").gameObject.GetComponent<Camera>();
				}
			}
			
			return _gameplayCamera;
		}
		set
		{
			_gameplayCamera = value;
		}
	}
	
	public virtual Camera FinishGameCamera
	{
		get
		{
			if (_finishGameCamera == null)
			{ 
				var finishCameras = GameObject.Find("Cameras");
				if(finishCameras)
				{
				// The slash path searches a grandchild under FinishGamePivot.
				_finishGameCamera = finishCameras.transform.Find("FinishGamePivot/Camera_FinishGame").gameObject.GetComponent<Camera>();
				}
			}
			
			return _finishGameCamera;
		}
		set
		{
			_finishGameCamera = value;
		}
	}
	
	
	public virtual GameObject IntroGameItems
	{
		get
		{
			if (_introGameItems == null)
			{
				_introGameItems = GameObject.Find("Intro-Root");
			}
			
			return _introGameItems;
		}
		set
		{
			_introGameItems = value;
		}
	}
	
	public virtual GameObject FinishGameItems
	{
		get
		{
			if (_finishGameitems == null)
			{
				_finishGameitems = GameObject.Find("FinishGame-Root");
			}
			
			return _finishGameitems;
		}
		set
		{
			_finishGameitems = value;
		}
	}
	
	public virtual IEnumerator Start()
	{
		yield return null;
	}
	
	protected virtual void CheckTestingState()
	{
		if (SceneTestOverride)
		{
			CurrentState = TestingState;
		}
	}
	
	protected virtual void Reset()
	{
		if (SceneTestOverride)
		{
			// Writes the field directly, so no log or display message is produced and _prevState
			// is unchanged. Unity also calls Reset in the editor when the component is added or
			// reset.
			_currentState = SceneStates.FinishEntireGame;
		}
		else
		{
			CurrentState = SceneStates.GameLoading;
		}
	}
	
	public override void OnEnable()
	{
		base.OnEnable();
		// Switches the shared audio listener to gameplay each time a scene controller is enabled.
		AudioController.Instance.GetComponent<FP_ManageListeners>().SetAudioListener(FP_ManageListeners.ListenerTypes.GamePlay);
	}
	
	//important to control when these are called, or the listeners get
	// immediately turned off
	public void AddListeners()
	{
		// Calling these by hand controls when the event subscriptions are made, unlike the
		// automatic OnEnable and OnDisable path.
		EnableEventSubscriptions();   
	}
	
	public void RemoveListeners()
	{
		DisableEventSubscriptions();   
	}
	
	public override void OnDisable()
	{
		base.OnDisable();
	}
	
	public virtual void CleanUpAndDestroy()
	{
		StartCoroutine(CleanUpAndDestroy_CR());   
	}
	
	protected virtual IEnumerator CleanUpAndDestroy_CR()
	{
		
		// Setting None first lets the running state coroutine end its loop. After one frame, every
		// coroutine on this object is stopped and the object is destroyed.
		CurrentState = SceneStates.None;
		yield return null;
		
		
		// insurance 
		StopAllCoroutines();
		Destroy(gameObject);
	}
	
	protected virtual void StartFSM()
	{
		// Started by string, so Unity lets it be stopped with StopCoroutine("UpdateStates").
		StartCoroutine("UpdateStates");
	}
	
	protected virtual IEnumerator UpdateStates()
	{
		_fsmRunning = true;
		while (_fsmRunning) 
		{
			// Needs an IEnumerator method named exactly like the state. Each state method returns
			// once the state changes, and the next pass starts the new state's method.
			yield return StartCoroutine(_currentState.ToString());
		}
		yield return null;
	}
	
	public virtual void AdvanceToNextState()
	{
		// The enum has 13 names (0 to 12). Intro (2) advances to Instructions (3), and LevelSelect
		// (12) wraps to None.
		string[] stateNames = System.Enum.GetNames(typeof (SceneStates));
		int numberOfItems = stateNames.Length;
		
		if ((int)CurrentState < numberOfItems-1)
		{
			CurrentState = (SceneStates)(CurrentState+1);
		}
		else
		{
			CurrentState = SceneStates.None;
		}
	}
	
	protected virtual IEnumerator None()
	{
		
		while (CurrentState == SceneStates.None)
		{
			yield return null;
		}
	}
	
	protected virtual IEnumerator GameLoading()
	{
		while (CurrentState == SceneStates.GameLoading)
		{
			yield return null;
		}
	}
	
	protected virtual IEnumerator Intro()
	{
		while (CurrentState == SceneStates.Intro)
		{
			yield return null;
		}
	}
	
	protected virtual IEnumerator LevelSelect()
	{
		while (CurrentState == SceneStates.LevelSelect)
		{
			yield return null;
		}
	}
	
	protected virtual IEnumerator Instructions()
	{
		while (CurrentState == SceneStates.Instructions)
		{
			yield return null;
		}
	}
	
	protected virtual IEnumerator GameRunning()
	{
		while (CurrentState == SceneStates.GameRunning)
		{
			yield return null;
		}
	}
	
	protected virtual IEnumerator GameEnd()
	{
		while (CurrentState == SceneStates.GameEnd)
		{
			yield return null;
		}
	}
	protected virtual IEnumerator QuitGame()
	{
		while (CurrentState == SceneStates.QuitGame)
		{
			yield return null;
		}
	}
	protected virtual IEnumerator GameSummary()
	{
		while (CurrentState == SceneStates.GameSummary)
		{
			yield return null;
		}
	}
	
	protected virtual IEnumerator Menus()
	{
		while (CurrentState == SceneStates.Menus)
		{
			yield return null;
		}
	}
	protected virtual IEnumerator FinishEntireGame()
	{
		while (CurrentState == SceneStates.FinishEntireGame)
		{
			yield return null;
		}
	}
	
	protected override IEnumerator GameQuit()
	{
		CurrentState = SceneStates.QuitGame;
		yield return null;
	}
	
	protected override IEnumerator GameOver ()
	{
		CurrentState = SceneStates.GameEnd;
		// Switches state before the base handler runs, so the FSM leaves GameRunning first.
		yield return base.GameOver ();
	}
	
	public static void UnloadUnusedResources()
	{
		Resources.UnloadUnusedAssets();
	}
	
	
	#region Fireworks
	public virtual void StartFireworks()
	{}
	public virtual void ShutOffFireworks()
	{}
	public virtual void ShutOffFireworksNow()
	{}
	protected virtual IEnumerator DelayShutOffFireworks()
	{
		yield return null;
	}
	#endregion
	
	#region Referees
	protected virtual void HideGameElements()
	{
		// Uses the field rather than FieldElements, so nothing is looked up if the elements were
		// never found.
		Team_Offense.Instance.ClearTeam();
		Team_Defense.Instance.ClearTeam();

		if(_fieldElements != null) _fieldElements.SetActive(false);

	}
	
	protected virtual void ShowGameElements()
	{
		if (_fieldElements != null) _fieldElements.SetActive(true);
	}
	
	public virtual void RestartGame()
	{
		// to be overriden
	}

	
	protected virtual void ReportGameStartAnalytics()
	{

	}
	
	protected virtual void ReportGameFinishAnalytics(bool didForfeit)
	{

		
	}
	#endregion
	
	
	#region Singleton Implementation
	public static SceneScript_Base Instance
	{
		get
		{
			// Unity's bool check also treats a destroyed instance as missing, so a new search
			// runs.
			if(!_instance)
			{
				// check if a SceneScript_Base is already available in the scene (e.g. if you placed one in the editor)
				SceneScript_Base[] sceneScripts = FindObjectsOfType(typeof (SceneScript_Base)) as SceneScript_Base[];
				// Takes the first object found; which one that is among several is not defined.
				if (sceneScripts.Length > 0) _instance = sceneScripts[0];
			}
			
			if(_instance == null)
			{
				GameObject newSceneController= new GameObject();
				_instance= newSceneController.AddComponent<SceneScript_Base>();
				newSceneController.name= "__SceneScriptController";
			}
			
			return _instance;
		}
	}
	
	/// <summary>
	/// Scans the scene on every call and does not set _instance.
	/// </summary>
	public static bool DoesExist()
	{
		// check if a SceneScript_Base is already available in the scene (e.g. if you placed one in the editor)
		SceneScript_Base[] sceneScripts = FindObjectsOfType(typeof (SceneScript_Base)) as SceneScript_Base[];
		if (sceneScripts.Length > 0)
			return true;
		else
			return false;
	}
	#endregion
	
	
	protected virtual void LoadTeams()
	{
		Team_Offense.Instance.LoadTeam();
		// The defense loads only if its component is enabled. The offense always loads.
		if(Team_Defense.Instance.enabled) Team_Defense.Instance.LoadTeam();
	}

	protected virtual void CleanSweepPlayersAndObjectRenderers()
	{
		FP_Controller_Base[] playersToDespawn = FindObjectsOfType( typeof( FP_Controller_Base ) ) as FP_Controller_Base[];
		foreach ( FP_Controller_Base player in playersToDespawn ) {
						// Every player controller in the scene is unloaded, not only those on the
						// current teams.
						PlayerFileManagement.UnloadPlayer(player.transform );			
		}



		UIObjectRenderer[] renderingObjectsToClean = FindObjectsOfType( typeof( UIObjectRenderer ) ) as UIObjectRenderer[];
		// The pool transform is looked up once and reused as the parent for each despawn.
		Transform pool = PoolManager.Pools["ObjectRendererSpawnPool"].transform;

		foreach ( UIObjectRenderer objectRenderer in renderingObjectsToClean ) {
			if(objectRenderer != null && pool != null)				
				PoolManager.Pools["ObjectRendererSpawnPool"].Despawn(objectRenderer.transform,pool );	
		}
		
	}

}
