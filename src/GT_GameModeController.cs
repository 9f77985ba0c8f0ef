/*
 * Chooses the app's top-level mode. On the first Start, and on each later re-enable, it enters the
 * inspector's test mode once or otherwise goes to Menu and shows the main menu. Switching to Menu
 * tears down the current controllers at once. Any other mode loads two prefabs named after that
 * mode, tears down the old controllers, waits, and then instantiates the new ones. Panels are
 * shown through PanelController or PanelController2, depending on useOldUI.
 */
using UnityEngine;
using System.Collections;

public class GT_GameModeController : MessengerEnabledBehavior
{
    public enum GameModes
    {
        None,
        Menu,
        StandardGame,
        Tutorial,
        MiniGame1,
        MiniGame2
    }

    public enum MenuModes
    {
        None,
        MainMenu,
        TeamManager,
        FreeAgency,
        Cash,
        GameSummary,
        ProStore,
        GameLoading,
        TestAds,
        Customize,
        Uniforms,
        TeamConfig,
        GameModes,
        Playbook
    }
    
    #region PropertiesSingleton
    protected static GT_GameModeController _instance;
    #endregion

    #region PropertiesMemberVariables
    /// <summary>
    /// Starts at None, the enum default, so the first ChangeMode call to any other mode goes ahead.
    /// </summary>
    private GameModes _currentGameMode;
    public bool useTestGameMode;
    public GameModes testGameMode;
    public MenuModes testMenuMode;
    public bool useOldUI;
	/// <summary>
	/// Unity calls OnEnable before Start on the first enable; this flag stops that first OnEnable
	/// from running the launch logic twice.
	/// </summary>
	bool _started;
	#endregion

    #region PropertiesPublicGetSet
    public GameModes CurrentGameMode
    {
        get { return _currentGameMode; }
        set { _currentGameMode = value; }
    }
	#endregion
    
	#region LifeCylceMethods
    private void Start()
    {
		StartOrEnable();
    }
	
	void OnEnable()
	{
		if( _started )
		{
			StartOrEnable();
		}
	}
	
	void StartOrEnable()
	{
		_started = true;
		InitialLaunchMode();
	}
	
	#endregion
	
	#region NonLifecycleMethods
    void InitialLaunchMode()
	{
		if( useTestGameMode )
		{
			// The flag is cleared only after ChangeMode has run. If testGameMode is Menu, the Menu
			// branch still sees it as true and opens testMenuMode instead of the usual menu.
			ChangeMode( testGameMode );
			
			useTestGameMode = false;
		}
		else
		{
			ChangeMode( GameModes.Menu );
			ShowMainMenu();
		}
	}

    IEnumerator ReportGameMode()
    {
        yield return new WaitForSeconds(1.0f);
        Debug.Log("Current Game Mode: " + CurrentGameMode.ToString());
    }

	public void ChangeMode( GameModes mode )
	{
        Debug.Log("Current Game Mode from Change: " + CurrentGameMode.ToString() + " New Mode: " + mode.ToString() );

        // Asking for the current mode does nothing, including the menu panels.
        if (mode == CurrentGameMode)
        {
            return;
        }

        if (mode == GameModes.Menu)
		{
				RemoveExistingControllers();
				CurrentGameMode = GameModes.Menu;

				//show the menu
				if (useTestGameMode)
				{
                    // None and MainMenu both open the regular main menu; any other value opens the
                    // panel of the same name.
                    if (testMenuMode == MenuModes.None || testMenuMode == MenuModes.MainMenu)
                    {
                        ShowMainMenu();
                    }
                    else
                    {
                        ShowPanel(testMenuMode.ToString(), true);
                    }
				}
		}
		else
		{
			StartCoroutine( ChangeMode_CR( mode ) );
		}
	}

    public void ShowMainMenu()
    {
        ShowPanel("MainMenu", true);
		ShowPanel("TopMenuBar",true);
    }
	
	public void ShowPanel( string panelName , bool animate )
	{
        if (useOldUI)
        {
		    // The old UI names panels with a "Panel-" prefix, so "MainMenu" becomes
		    // "Panel-MainMenu".
		    PanelController.Instance.ShowPanel("Panel-" + panelName , false  );
        }
        else
        {
            PanelController2.Instance.ShowPanel(panelName, false);
        }
	}
	
	IEnumerator ChangeMode_CR( GameModes mode )
	{
        // Prefab names follow the mode name, so Tutorial loads "__GamePlayControllers_Tutorial"
        // and "__SceneScriptController_Tutorial".
        GameObject gameplayControllersPrefab = Resources.Load("__GamePlayControllers_" + mode.ToString()) as GameObject;
        GameObject sceneScriptControllerPrefab = Resources.Load("__SceneScriptController_" + mode.ToString()) as GameObject;

        Debug.Log("GP: " + (gameplayControllersPrefab ? gameplayControllersPrefab.name : "null"));
        Debug.Log("SS: " + (sceneScriptControllerPrefab ? sceneScriptControllerPrefab.name : "null"));

        // If either prefab is missing, the change stops before teardown and the current mode and
        // controllers stay as they are.
        if (!gameplayControllersPrefab || !sceneScriptControllerPrefab)
        {
            Debug.Log("Uhm, we are screwing up here!!!!");
            yield break;
        }
		
		RemoveExistingControllers();
		yield return null;     
		
        yield return new WaitForSeconds(.5f);
        
		// CurrentGameMode is set only after the wait. A second coroutine started for the same mode
		// during that wait sees the mode already set here and stops, so no duplicate controllers
		// are made.
		if (CurrentGameMode == mode)
			yield break;
		CurrentGameMode = mode;
		
		Instantiate( gameplayControllersPrefab );  
		Instantiate( sceneScriptControllerPrefab );
	}

    void RemoveExistingControllers()
    {
        //Cleanup Current Controllers
        SceneScript_Base[] currentSceneControllers = FindObjectsOfType<SceneScript_Base>();
        if (currentSceneControllers != null)
        {
            foreach (SceneScript_Base currentSceneScript in currentSceneControllers)
            {
                // Each scene script and gameplay controller does its own cleanup through a
                // CleanUpAndDestroy message.
                currentSceneScript.SendMessage("CleanUpAndDestroy");
            }
        }

        GameplayController_Base[] currentGameplayControllers = FindObjectsOfType<GameplayController_Base>();
        if (currentGameplayControllers != null)
        {
            foreach (GameplayController_Base currentGameController in currentGameplayControllers)
            {
                currentGameController.SendMessage("CleanUpAndDestroy");
            }
        }
    }
    #endregion
    
    #region PropertiesSingleton
    public static GT_GameModeController Instance
    {
        get
        {
            if (!_instance)
            {
                // First we try to find any active instances of this, in the event that there
                // are any active instances, we pull one of them and set it to our _instance
                GT_GameModeController[] managers = FindObjectsOfType(typeof(GT_GameModeController)) as GT_GameModeController[];

                if (managers.Length > 0)
                {
                    _instance = managers[0];
                }
            }
            if (_instance == null) // If our instance is stil null, then we add it to the scene manually.
            {
                GameObject gameModeController = new GameObject();
                _instance = gameModeController.AddComponent<GT_GameModeController>();
                gameModeController.name = ("__GameModeController");
            }

            return _instance;
        }
    }
    #endregion
}
