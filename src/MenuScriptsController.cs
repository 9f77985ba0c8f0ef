/*
 * Handles menu buttons and debug keys by forwarding each press to other singletons: the scene
 * script, the gameplay controller, boost, energy, team uniforms, career and player file
 * management. The controller is reached through a static property that finds or creates one in the
 * scene. OnEnable destroys its own object when more than one exists, then subscribes to events,
 * and OnDisable unsubscribes. It keeps the active player ID, set after the base select-player
 * coroutine finishes, and two uniform indices that cycle through 1–21. Several labels and
 * controllers are looked up by object name on every press.
 */
using UnityEngine;
using System.Collections;
public class MenuScriptsController: MessengerEnabledBehavior
{
private static MenuScriptsController _instance;
	
	int activePlayerID = 0;
	
	public int DefUniform= 3;
	public int OffUniform= 1;
	
	public static MenuScriptsController Instance
	{
		get
		{
			// Unity's bool conversion treats a destroyed component as missing, so a destroyed
			// instance triggers a fresh search instead of being returned.
			if (!_instance)
			{
			    // check if a MenuScriptsController is already available in the scene graph
			    MenuScriptsController[] controllers = FindObjectsOfType(typeof(MenuScriptsController)) as MenuScriptsController[];
			    if (controllers.Length > 0)
			    {
			        // set _instance to the found object
			        _instance = controllers[0];
			    } 
			}
			
			// If we still couldnt find it then lazy load it yeah baby!
			if (_instance == null)
			{
				GameObject go = new GameObject();
				_instance = go.AddComponent<MenuScriptsController>();
				// RefillEnergy looks up this same name to reach the EnergyController.
				go.name = "__MenuControllers";
			}
			
			return _instance;
		}
	}	
	
	public int ActivePlayerID
	{
		get { return activePlayerID; }
		set { activePlayerID = value; }
	}
	// Use this for initialization
	void Awake ()
	{
	    GT_Helpers.AttachToRootController(this.gameObject);
	}
	
	void OnEnable()
	{
		// Make sure there is only a single instance
		MenuScriptsController[] controllers = FindObjectsOfType(typeof(MenuScriptsController)) as MenuScriptsController[];
		// Destruction is deferred to the end of the frame, so subscriptions are still made here.
		// The OnDisable call during destruction then removes them.
		if (controllers.Length > 1)
			DestroyObject(gameObject);
	
		EnableEventSubscriptions();
	}	
	
	void OnDisable()
	{
		DisableEventSubscriptions();
	}
	
	// Use this for initialization
	void Start ()
	{		
		
	}

    protected override IEnumerator SelectPlayer(int playerID, int upgradeType)
    {
        // The base coroutine is run to completion first, so ActivePlayerID still holds the old
        // value while it runs.
        yield return base.SelectPlayer(playerID, upgradeType);
        activePlayerID = playerID;
    }

    // Update is called once per frame
    void Update ()
	{
		// GetKeyUp fires once, on the frame the key is released, so holding the key does not
		// repeat the report.
		if (Input.GetKeyUp("r"))
		{
            Messenger.ReportBallEvent(Messenger.BallEvents.Snapped, null);
		}
		
		
		if (Input.GetKeyUp("q"))
		{	
			// Event handlers run synchronously, so every subscriber sees the play end before the
			// pass is selected.
			Messenger.ReportGameplayEvent(Messenger.GameplayEvents.PlayEnd);
			GameplayController_Base.Instance.PassSelected();
		}
	}
	
	
	// Manual Override for QA testing
	private void ResetPlay()
	{
		Messenger.ReportGameplayEvent(Messenger.GameplayEvents.PlayEnd);
		GameplayController_Base.Instance.PassSelected();
	}

	public void StartGamePlayDemo()
	{
		Application.LoadLevel("MV_Gameplay_Demo3");
		// Destroying a GameObject also destroys its children, so everything under "__Controllers"
		// goes with it.
		Destroy(GameObject.Find("__Controllers"));
	}
	
	public void NextSceneState()
	{
		// At game end, a press restarts the game. In any state other than running, it advances the
		// scene. While running, it advances gameplay only when no play is in progress, so a press
		// during a play does nothing.
		if (SceneScript_Base.Instance.CurrentState == SceneScript_Base.SceneStates.GameEnd)
		{
			SceneScript_Base.Instance.RestartGame();
		}
		else if (SceneScript_Base.Instance.CurrentState != SceneScript_Base.SceneStates.GameRunning) 
		{
			SceneScript_Base.Instance.AdvanceToNextState();
		}
		else
		{
			if (GameplayController_Base.Instance.CurrentState != GameplayController_Base.GameplayStates.PlayRunning) 
				GameplayController_Base.Instance.AdvanceToNextState();
		}
	}
	
	public void RestartGame()
	{
		SceneScript_Base.Instance.RestartGame();
	}
	
	public void BallSnapped()
	{	
		print("Button Pressed and Nothing");
	}
	
	public void StartGameplay()
	{
		SceneScript_Base.Instance.CurrentState = SceneScript_Base.SceneStates.GameRunning;
	}
	
	public void StartInstructions() {
		SceneScript_Base.Instance.CurrentState = SceneScript_Base.SceneStates.Instructions;
	}	
	
	private void PassSelected()
	{
		GameplayController_Base.Instance.PassSelected();
	}
	
	public void TouchPassToggle()
	{
		if (InputController.Instance.touchPassEnabled)
		{
			InputController.Instance.touchPassEnabled = false;
		} else InputController.Instance.touchPassEnabled = true;
	}
	
	public void IncreaseOffense()
	{
		// The label shows the value that OverrideOffense returns after applying the +1 step, not a
		// count kept here.
		GameObject.Find("OffenseLevel").GetComponent<UILabel>().text = BoostController.Instance.OverrideOffense(1).ToString();
	}	

	public void IncreaseDefense()
	{
		GameObject.Find("DefenseLevel").GetComponent<UILabel>().text = BoostController.Instance.OverrideDefense(1).ToString();
	}
	
	public void DecreaseOffense()
	{
		GameObject.Find("OffenseLevel").GetComponent<UILabel>().text = BoostController.Instance.OverrideOffense(-1).ToString();
	}
	
	public void DecreaseDefense()
	{
		GameObject.Find("DefenseLevel").GetComponent<UILabel>().text = BoostController.Instance.OverrideDefense(-1).ToString();;
	}	
	
	public void IncreaseHeight()
	{
		// Each press moves CatchHeight by 0.1, and the label rereads the updated value from the
		// same InputController.
		GameObject.Find("__Input").GetComponent<InputController>().CatchHeight += .1f;
		GameObject.Find("HeightLabel").GetComponent<UILabel>().text = GameObject.Find("__Input").GetComponent<InputController>().CatchHeight.ToString();
	}
	
	public void DecreaseHeight()
	{
		GameObject.Find("__Input").GetComponent<InputController>().CatchHeight -= .1f;
		GameObject.Find("HeightLabel").GetComponent<UILabel>().text = GameObject.Find("__Input").GetComponent<InputController>().CatchHeight.ToString();
	}	
	
	public void PlaySelectCheckbox()
	{
	
	}
	
	public void ExitScene()
	{
		Application.LoadLevel("GT_MainMenu");
		Destroy(GameObject.Find("__Controllers"));
	}	
	
	public void BoostEnabled()
	{
		BoostController.Instance.BoostActivated();
	}
	
	public void LaunchTournament()
	{
		StartCoroutine(LaunchTournament_CR());
	}
	
	public IEnumerator LaunchTournament_CR()
	{
		yield return null;
	}
	
	public void NewCareer()
	{
		Career.Instance.CreateNewCareer();
	}
	
	public void GameModesMenu()
	{
	}
	
	public void BackToMainMenu()
	{
	}
	
	public void BackToPlayerPS()
	{
	}
	
	public void BackToTeamManagerPS()
	{
	}
	
	public void BackToPlayerTR()
	{
	}
	
	public void BackToTeamManager()
	{
	}
	
	public void PlayInvestorDemo()
	{
		
	}
	private IEnumerator PlayIvestmentDemoDelay()
	{
		yield return new WaitForSeconds(1);
		Application.LoadLevel("GT_Demo_v12");
	}	
	
	public void GoPlay()
	{
		
	}	
	
	public void GoToProStore()
	{
		
	}
	
	public void GoToTraining()
	{
		
	}
	
	public void GoToPlayer()
	{
		
	}
	
	public void GoToFreeAgency()
	{
		
	}	
	
	public void MainMenu()
	{
		
	}
	
	public void LaunchTournamentOLD()
	{
	}
	
	public void RefillEnergy()
	{
		// The controller is found on the object named "__MenuControllers", the name given to a
		// lazily created instance. DecreaseEnergy goes through EnergyController.Instance instead.
		GameObject.Find("__MenuControllers").GetComponent<EnergyController>().CheckAndRefill();
	}
	public void DecreaseEnergy()
	{
		EnergyController.Instance.IncrementDrain();
	}
	
	public void TestGameCenterAchievement()
	{
	
	}
	
	public void DefenseUniformChangeUp()
	{
		int tempUniform = DefUniform;
		
		tempUniform++;
		// The index stays in 1–21 and wraps: with DefUniform at 21, a press gives 22, which
		// becomes 1.
		if (tempUniform > 21) tempUniform = 1;
		
		DefUniform = tempUniform;
		Team_Defense.Instance.ChangeUniforms(tempUniform);
	}
	
	public void DefeneseUniformChangeDown()
	{
		int tempUniform = DefUniform;
		
		tempUniform--;
		// Wraps the other way: with DefUniform at 1, a press gives 0, which becomes 21.
		if (tempUniform < 1) tempUniform = 21;
		
		DefUniform = tempUniform;
		Team_Defense.Instance.ChangeUniforms(tempUniform);
	}	
	
	public void OffenseUniformChangeUp()
	{
		int tempUniform = OffUniform;
		tempUniform++;
		if (tempUniform > 21) tempUniform = 1;
		OffUniform = tempUniform;
		// Offense passes a name built from the index, so 7 gives "PlayerUniform7", whereas defense
		// passes the number itself.
		Team_Offense.Instance.ChangeUniforms("PlayerUniform" + tempUniform.ToString());
	}
	
	public void OffenseUniformChangeDown()
	{
		int tempUniform = OffUniform;
		tempUniform--;
		if (tempUniform < 1) tempUniform = 21;
		OffUniform = tempUniform;
		Team_Offense.Instance.ChangeUniforms("PlayerUniform" + tempUniform.ToString());
	}
	
	public void ToggleTurboUpgradeDrawer()
	{	
	}
	
	
	public void ShowRandomCoach()
	{
		EventController.Instance.RandomCoachPostGame(true);
	}
	
	public void RandomQB()
	{
		PlayerFileManagement.RandomQB(2, 5,5);
	}
	 
	public void RandomReceiver()
	{
		PlayerFileManagement.RandomReceiver(2, 5,5);
	}	
	
	public void SetEnergy(float energy, int charges)
	{
		UI_Energy2 ui_energy = FindObjectOfType(typeof(UI_Energy2)) as UI_Energy2;
		// When no UI_Energy2 exists in the scene, the call does nothing.
		if (ui_energy != null)
		{
			print("Setting Energy");
			ui_energy.Energy = energy;
			ui_energy.Charges = charges;
		}
	}
}
