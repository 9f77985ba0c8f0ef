/*
 * Runs the tournaments screen, which shows either the level map or the tourney bracket for the
 * career level. On start it cleans up stored games and defaults to the map view. Each activation
 * sets the title and progress label, points the bracket at the career level and shows the chosen
 * view, forcing the map when a level-advance sequence is due. Debug buttons can replay the advance
 * and toggle the test controls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;
using PathologicalGames;

public class UIMenuController_GameModes2 : MonoBehaviour

{
    public enum GameModeMenuTypes
    {
        None,
        Tourney,
        LevelMap
    }

    public UIMenuController_LevelMap mapController;
    public UIMenuController_Tourney2 tourneyController;
    public Transform mapAnimator;
	public TextMeshProUGUI roundLevelLabel;
    public TextMeshProUGUI advanceLevelLabel;

    public bool testAdvanceSequence;
    // bool for internal reference to show elements
    public bool enableToggleTestElementsButton;
    public Button toggleTestElementsButton;
    public GameObject debugAdvanceButton;
    public GameObject debugResetButton;
    public GameObject debugLevelAdvanceButton;

    public GameModeMenuTypes gameMenuMode;
	
	 
	private int _maxBrackets = 16;
	/// <summary>
	/// The career level whose bracket is shown; CheckCorrectTourneyBracket compares it with the
	/// career's current level.
	/// </summary>
	private int _activeBracketID;
	private bool _inAdvanceSequence;
    private bool _started;
	
	// Use this for initialization
	void Awake ()
	{
	}
	
	IEnumerator Start ()
	{
        DB.CleanUpGames();
        gameMenuMode = GameModeMenuTypes.LevelMap;
        StartOrEnable();
	    yield return null;
	}
    	
    void OnEnable()
    {
        if (_started)
        {
            StartOrEnable();
        }

    }
	
    private void StartOrEnable()
    {
        _started = true;
        StartCoroutine(EnableWithDelay());
        // Test controls start hidden on every activation; the toggle button appears only when
        // enableToggleTestElementsButton is set.
        SetTestUIActive(false);
        if (enableToggleTestElementsButton == true)
        {
            toggleTestElementsButton.gameObject.SetActive(true);
            Debug.LogError("Hey, This is enabled and needs to be shut off for shiping");
        }
        else
        {
            toggleTestElementsButton.gameObject.SetActive(false);
        }
        
        
    }
    private IEnumerator EnableWithDelay()
    {
        PanelController2.Instance.SetMenuBarVisible(true);
        UIMenuController_TopMenuBar2.FindAndSetMenuBarTitle("TOURNAMENTS");
        SetLevelRoundLabel();
        // Set before SetGameMode, because the Tourney view fills its bracket from this ID.
        _activeBracketID = Career.Instance.CareerLevel;
        SetGameMode(gameMenuMode);
        yield return null;
    }
	
	void OnDisable()
	{
	}
	
	void Update()
	{
		HandleAndroidNavigation();
	}
	
    private void HandleAndroidNavigation()
    {
        if (GT_Helpers.CheckForAndroidBackKey())
        {
			var controller = GetComponent<Panel_Base>();
			controller.HideAndShowRight("TeamManager");
        }
    }	
	
	
	public void SetLevelRoundLabel()
	{
		var tourneyID = TourneyFileManager.TourneyID(Career.Instance.CareerLevel);
        var tourneyRound = TourneyFileManager.DetermineTourneyRound(tourneyID);
		// For example, career level 3 reads "Career Progress - Level 3 of 16".
		roundLevelLabel.text = "Career Progress - Level " + Career.Instance.CareerLevel + " of 16";
	}
	
	
	private void SetGameMode(GameModeMenuTypes menuMode)
	{
		gameMenuMode = menuMode;
		
		// A due advance sequence overrides the requested view, so the map is shown.
		if (ShouldShowAdvanceSequence())
		{
		    gameMenuMode = GameModeMenuTypes.LevelMap;
		}
		
		if (gameMenuMode == GameModeMenuTypes.Tourney)
        {
            PopulateBracket(_activeBracketID);
        }
        if (gameMenuMode == GameModeMenuTypes.LevelMap)
        {
            mapController.gameObject.SetActive(true);
            mapController.ResetLevelMapPosition();
        }
	}
	
	/// <summary>
	/// Returns true when the test flag is set and false at career level 1; otherwise it returns
	/// true only while LevelAdvanceAnimationShown is 0.
	/// </summary>
	private bool ShouldShowAdvanceSequence()
	{
		if (testAdvanceSequence)
		{
		    Debug.Log("Testing Advance Sequence");
			return true;
		}
		
		if (Career.Instance.CareerLevel == 1)
		{
			return false;
		}
		
		if (Career.Instance.LevelAdvanceAnimationShown == 0)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Starts the map's advance animation and returns true only for levels 2 through 16 whose
	/// animation has not been shown; level 1 only prints.
	/// </summary>
	private bool CheckAndBeginLevelAdvanceSequence()
    {
		if (Career.Instance.LevelAdvanceAnimationShown == 0)
		{
			print("Unlock Level Status == 1");
			if (Career.Instance.CareerLevel == 1)
			{
				print("------INTRO LEVEL 1--------");
			}
			else if (Career.Instance.CareerLevel <= 16)
			{
				mapController.ShowAdvanceAnimation();
				return true;
			}
		}
		return false;
	}
    
	public void TestAdvanceAnimation()
	{
		Career.Instance.LevelAdvanceAnimationShown = 0;
		// Replays the advance for the level currently on the map: the shown flag is cleared, the
		// map is hidden and the activation steps rerun, which show the map again.
		Career.Instance.CareerLevel = mapController.CurrentMapLevel;
		mapController.gameObject.SetActive(false);
		StartOrEnable();
	}

	/// <summary>
	/// After a tourney status update the career may have moved on: shows the bracket of the current
	/// career level if another one is shown.
	/// </summary>
	public void CheckCorrectTourneyBracket()
	{
		if (_activeBracketID != Career.Instance.CareerLevel)
		{
			ChangeBracket(Career.Instance.CareerLevel);
		}
	}

	public void ChangeBracket(int levelID)
	{
		_activeBracketID = levelID;
		PopulateBracket(_activeBracketID);
	}
	
	private void PopulateBracket(int level)
	{
		tourneyController.TourneyLevel = level;
		tourneyController.UpdateTourneyDisplay();
	}
	
	public void ToggleTestUI()
	{
		// All three debug buttons share one state, read from the reset button.
		SetTestUIActive(!debugResetButton.activeSelf);
	}
	
	private void SetTestUIActive(bool isActive)
	{
		debugResetButton.SetActive(isActive);
		debugAdvanceButton.SetActive(isActive);
		debugLevelAdvanceButton.SetActive(isActive);
	}
}
