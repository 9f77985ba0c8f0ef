/*
 * Drives the team manager screen. On first start and on every re-enable it makes sure a career
 * exists, refreshes free agents, loads the active roster and bench IDs from player storage, and
 * builds up to four player slot objects under playerSlotsRoot. It waits for the slots' uniforms
 * before sliding them in and filling the title bar. Slots are destroyed on disable, so each enable
 * rebuilds them from storage. A swap flow opens the swap controller over a chosen slot and writes
 * new status and position values back to storage, where position is the slot index plus one.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;

public class UIMenuController_TeamManager2 : MonoBehaviour
{
  public enum TeamManagerModes
  {
    ActiveRoster,
    Bench,
    SelectPlayerToBench,
    Swap,
    Customize,
    CareerStats
  }

  /// <summary>
  /// Player IDs as returned by storage; null until the first roster load, which ActiveRosterCount
  /// reports as zero.
  /// </summary>
  List<int> _activeRosterPlayersIDs;
  List<int> _benchPlayers;
  /// <summary>
  /// Slot components currently shown, in slot order, so an index here matches the child index under
  /// playerSlotsRoot.
  /// </summary>
  List<UITeamPlayerSlot2> _activePlayerSlotsList;
  public Transform playerSlotsRoot;
  public GameObject playerSlotPrefab;
  public GameObject addPlayerSlot;
  public Transform spawnGroupRoot;
  public Transform teamEditPanelRoot;
  public Transform teamStatsPanelRoot;
  public UI_SwapPlayerController swapPlayerController;
  public GameObject backButton;
  public GameObject titleBarElements;
  public GameObject sharePanel;

  public GameObject statsNavButtons;
  public GameObject navBackgroundFill;
  public GameObject editPencilIcon;
  public GameObject doneEditingIcon;
  public GameObject hideStatsButton;
  public GameObject showStatsButton;
  public TextMeshProUGUI teamName;
  public TextMeshProUGUI levelLabel;
  public TextMeshProUGUI roundLabel;
  public TextMeshProUGUI loadingLabel;
  /// <summary>
  /// Keeps notification registration to once per component lifetime, even though StartOrEnable runs
  /// on every enable.
  /// </summary>
  bool _registeredForPush;
  TeamManagerModes _teamManagerMode;
  /// <summary>
  /// Start runs after the first OnEnable, so this flag stops OnEnable from running setup on that
  /// first activation and leaves it to Start; later re-enables run setup from OnEnable.
  /// </summary>
  bool _started;

  public int randomFreeAgents = 2;

  public int ActiveRosterCount {
    get {
      if (_activeRosterPlayersIDs != null) {
        return _activeRosterPlayersIDs.Count;
      }
      return 0;
    }
  }

  /// <summary>
  /// Slot index currently being swapped, or -1 when no swap panel is open.
  /// </summary>
  int _activeSwapSlot = -1;
  int _swapPlayerB = -1;

  void Awake ()
  {
    _activePlayerSlotsList = new List<UITeamPlayerSlot2> ();
  }
	
  void Start ()
  {
    _started = true;
    StartOrEnable ();
  }

  void OnEnable ()
  {
    if (_started == true) {
      StartOrEnable ();
    }
  }

  void Update ()
  {
    HandleAndroidNavigation ();
  }

  /// <summary>
  /// Polled every frame from Update, so a back key press returns to the main menu while this panel
  /// is active.
  /// </summary>
  void HandleAndroidNavigation ()
  {
    if (GT_Helpers.CheckForAndroidBackKey ()) {
      GetComponent<Panel_Base> ().HideAndShowRight ("MainMenu");
    }
  }

  /// <summary>
  /// Destroying the slots here means the next enable rebuilds them from storage instead of reusing
  /// the old objects.
  /// </summary>
  void OnDisable ()
  {
    HideTeamStats ();
    PurgePlayerSlots (_activePlayerSlotsList);
    swapPlayerController.gameObject.SetActive (false);
  }

  void StartOrEnable ()
  {

    Career.Instance.CheckForAndCreateCareer ();

    FreeAgency.ProcessFreeAgentAvailability ();
    StartCoroutine (EnableWithDelay ());
    loadingLabel.gameObject.SetActive (false);

    PanelController2.Instance.HidePanel ("TurboMeter", false);

    if (_registeredForPush == false) {
      GT_NotificationsWrapper.RegisterForNotifications ();
      _registeredForPush = true;
    }
    StartCoroutine (CheckForMusic ());
  }

  /// <summary>
  /// After the coach events it waits one frame, then sets the title and starts the roster load;
  /// menu bar visibility is set again one second later.
  /// </summary>
  IEnumerator EnableWithDelay ()
  {

    //use this to pop any coach events we have and avoid double events
    EventController.Instance.ProcessCareerEvents (EventController.EventTypes.Coach, Career.Instance.CareerLevel);

    yield return null;
    //always want to set this for consistency
    UIMenuController_TopMenuBar2.FindAndSetMenuBarTitle ("TEAM MANAGER");
    PanelController2.Instance.SetMenuBarVisible (true);

    EnterActiveRosterMode (false);

    yield return new WaitForSeconds (1f);
    PanelController2.Instance.SetMenuBarVisible (true);
  }

  IEnumerator ProcessFreeAgents() {

    yield return null;
  }

  void ProcessMilestones ()
  {

  }

  void RetrieveActiveRoster ()
  {
    _activeRosterPlayersIDs = PlayerFileManagement.GetTeamActivePlayerIDs ();
    RetrieveBenchPlayers ();
  }

  void RetrieveBenchPlayers ()
  {
    _benchPlayers = PlayerFileManagement.GetTeamBenchPlayerIDs ();
  }
	
  /// <summary>
  /// Loads IDs, records the guide flag, and rebuilds the slots off screen. It then holds until
  /// every slot reports its uniform ready and at least half a second has passed before running the
  /// entrance tween.
  /// </summary>
  IEnumerator UpdateActivePlayerSlots ()
  {
            
    RetrieveActiveRoster ();


    //still dont have enough or more than we need so fill it up
    if (_activeRosterPlayersIDs.Count < 4) {//do add 
      // Guide flag is 0 when fewer than four players are active and 1 otherwise.
      RCPrefs.SetEncryptedInt (GT_Guide2.addReceiverStr, 0);
    } else { //player has replace
      RCPrefs.SetEncryptedInt (GT_Guide2.addReceiverStr, 1);
    }

    UITeamPlayerSlot2.SlotPanelModes slotPanelMode = UITeamPlayerSlot2.SlotPanelModes.Normal;

    //hide all player panels
    playerSlotsRoot.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 800);
    //update the panels to the active player ID's
    UpdatePanelSlots (_activeRosterPlayersIDs);

    //wait for characters to load
    bool uniformsUpdated = false;
    // One timer spans both loops. If uniforms take 0.2 seconds, the second loop waits about 0.3
    // more; if they take longer than 0.5, the second loop exits after one frame.
    float timer = 0.5f;
    while (uniformsUpdated == false) {
      yield return null;
      timer -= Time.deltaTime;
      uniformsUpdated = true;
      int slotCouunt = 0;
      foreach (UITeamPlayerSlot2 portrait in _activePlayerSlotsList) {
        if (portrait.WaitingForUniformUpdate () == true) {
          uniformsUpdated = false;
        }
        slotCouunt++;
      }
    }

    while (true) {
      timer -= Time.deltaTime;
      yield return null;
      if (timer <= 0) {
        break;
      }
    }

    //make them slide in
    DOTweenAnimation anim = playerSlotsRoot.GetComponentInChildren<DOTweenAnimation> ();
    // The tween is looked up by ID on the first DOTweenAnimation found under the slots root.
    anim.DORestartById ("player_entrance");

    UpdateTitleBar ();
    yield return null;
  }

  /// <summary>
  /// Reuses existing slot children and instantiates only those past the current child count,
  /// showing at most four; with six IDs only the first four get slots. Tracked slots beyond the ID
  /// count are destroyed before the list is rebuilt.
  /// </summary>
  public void UpdatePanelSlots (List<int> playerIDList)
  {
    int dataPlayercount = playerIDList.Count;
    int slotCount = Mathf.Min (dataPlayercount, 4);
    int existingSlotCount = playerSlotsRoot.GetComponentsInChildren<UITeamPlayerSlot2> ().Length;

    //trim list
    if (_activePlayerSlotsList.Count > dataPlayercount) {
      for (int i = dataPlayercount; i < _activePlayerSlotsList.Count; i++) {
        Destroy (_activePlayerSlotsList [i].gameObject);
      }
    }
    _activePlayerSlotsList.Clear ();

    Transform slotRoot = null;
    for (int s = 0; s < slotCount; s++) {
      // New slots are placed at sibling index s so that GetChild(s) below returns the slot for
      // position s.
      if (s >= existingSlotCount) {
        GameObject newSlot = UnityEngine.Object.Instantiate (playerSlotPrefab);
        newSlot.transform.SetParent (playerSlotsRoot, false);
        newSlot.transform.SetSiblingIndex (s);
      }
      slotRoot = playerSlotsRoot.GetChild (s);
      UITeamPlayerSlot2 slot = slotRoot.gameObject.GetComponent<UITeamPlayerSlot2> ();
      if (slot != null) {
        slot.SetSlotPlayer (playerIDList [s]);
        slot.slotIndex = s;
      } else {
        Debug.Log ("Slot is Null");
      }

      // Added even when null so that list indices stay aligned with child indices.
      _activePlayerSlotsList.Add (slot);
    }

    CheckAddPlayerSlot (dataPlayercount);
  }

  /// <summary>
  /// With three or fewer players the add-player tile is shown as the last child after the slots;
  /// with four or more it is parked, hidden, under spawnGroupRoot.
  /// </summary>
  void CheckAddPlayerSlot (int numberOfPlayers)
  {

    if (numberOfPlayers <= 3) {
      addPlayerSlot.transform.SetParent (playerSlotsRoot);
      addPlayerSlot.transform.SetAsLastSibling ();
      addPlayerSlot.SetActive (true);
    } else {
      addPlayerSlot.transform.SetParent (spawnGroupRoot);
      addPlayerSlot.SetActive (false);
    }
  }

  /// <summary>
  /// Promotes bench players into empty active positions and returns whether anything changed. It
  /// returns false at once when more than four are active or the bench is empty. Position 1 takes
  /// only a bench player stored at 1; positions 2 to 4 take any bench player stored at 2 to 4 and
  /// rewrite that player's position. Example: active at 1 and 3, one bench player at 4; position 2
  /// is missing, that player gets 2, and position 4 then finds no one. The passed bench list is
  /// modified.
  /// </summary>
  public static bool AutoMoveFromBenchToActive (List<int> activeRosterPlayers, List<int> benchRosterPlayers)
  {

    if (activeRosterPlayers.Count > 4) {
      return false;
    }
    if (benchRosterPlayers.Count < 1) {
      return false;
    }

    bool changesMade = false;
    List<int> activePlayerPositions = new List<int> ();

    foreach (int playerID in activeRosterPlayers) {
      activePlayerPositions.Add (PlayerFileManagement.GetPlayerInt ("nPosition", playerID));
    }

    //check the receiver
    if (activePlayerPositions.Contains (1) == false) {
      //receiver exists, but not an active player, lets fix this
      foreach (int playerID in benchRosterPlayers) {
        int position = PlayerFileManagement.GetPlayerInt ("nPosition", playerID);
        if (position == 1) {
          //active
          PlayerFileManagement.SetPlayerInt ("nStatus", 1, playerID);
          activePlayerPositions.Add (1);
          // Removing from the list inside the foreach works only because the loop breaks right
          // after.
          benchRosterPlayers.Remove (playerID);
          changesMade = true;
          break;
        }
      }
    }
    //now check positions 2-4
    for (int s = 2; s <= 4; s++) {
      if (activePlayerPositions.Contains (s) == false) {
        //let's see if there's someone else to fill this spot
        foreach (int playerID in benchRosterPlayers) {
          int position = PlayerFileManagement.GetPlayerInt ("nPosition", playerID);
          if (position >= 2 && position <= 4) {
            //active
            PlayerFileManagement.SetPlayerInt ("nStatus", 1, playerID);
            PlayerFileManagement.SetPlayerInt ("nPosition", s, playerID);
            activePlayerPositions.Add (s);
            benchRosterPlayers.Remove (playerID);
            changesMade = true;
            break;
          }
        }
      }
    }

    return changesMade;
  }

  void PurgePlayerSlots (List<UITeamPlayerSlot2> slotList)
  {
    foreach (UITeamPlayerSlot2 slot in slotList) {
      Destroy (slot.gameObject);
    }
    slotList.Clear ();
  }

  public void EnterCareerStatsMode (bool animatePanels)
  {
    Debug.Log ("STILL NEED TO PUT THIS BACK IN");
  }

  public void EnterActiveRosterMode (bool animatePanels)
  {
    StartCoroutine (EnterActiveRosterMode_CR (animatePanels));
  }

  /// <summary>
  /// The loading label stays shown for the whole slot rebuild, including the uniform wait.
  /// </summary>
  IEnumerator EnterActiveRosterMode_CR (bool animatePanels)
  {

    //this is typically only a thing for the tutorial
    loadingLabel.gameObject.SetActive (true);
    yield return StartCoroutine (UpdateActivePlayerSlots ());

    //always want to set this for consistency
    UIMenuController_TopMenuBar2.FindAndSetMenuBarTitle ("TEAM MANAGER");
    loadingLabel.gameObject.SetActive (false);

    yield return null;
    // The guide check runs one frame after the title and label update.
    GT_Guide2.GuideCheck (GT_Guide2.GuideModes.TeamManager);
  }

  public void UpdateNavButtons ()
  {

    if (_teamManagerMode == TeamManagerModes.ActiveRoster) {
    }

    if (_teamManagerMode == TeamManagerModes.CareerStats) {
    }
  }
  void UpdateTeamName ()
  {
    GT_Team team = new GT_Team ();
    team.TeamID = Career.Instance.CareerTeamID;
    teamName.text = team.TeamName.ToUpper ();
  }

  void UpdateTitleBar ()
  {

    UpdateTeamName ();

    // Example: tourney 3, round 2 gives a round label reading LVL 3 RND 2, with both numbers
    // wrapped in white rich text tags.
    int tourneyID = TourneyFileManager.TourneyID (Career.Instance.CareerLevel);
    int tourneyRound = TourneyFileManager.DetermineTourneyRound (tourneyID);
    levelLabel.text = TourneyFileManager.GetLevelName (Career.Instance.CareerLevel).ToUpper ();
    roundLabel.text = "LVL <color=white>" + tourneyID + "</color> RND <color=white>" + tourneyRound.ToString () + "</color>";
  }

  void UpdatePlayerInDB (int playerID, int position, bool isActive)
  {

    // Status 1 marks a player active and 2 marks them benched; position is written either way.
    PlayerFileManagement.SetPlayerInt ("nStatus", (isActive == true) ? 1 : 2, playerID);
    PlayerFileManagement.SetPlayerInt ("nPosition", position, playerID);
  }

  public void GoPlayButtonPressed ()
  {
    StartCoroutine (GoPlayButtonPressed_CR ());
  }

  public IEnumerator GoPlayButtonPressed_CR ()
  {

    // More than three active players means all four positions are filled.
    if (_activeRosterPlayersIDs.Count > 3) {
      Panel_Base panel = PanelController2.Instance.FetchPanelByName ("GameModes");
      UIMenuController_GameModes2 controller = panel.GetComponent<UIMenuController_GameModes2> ();

      // In tourney mode the game modes panel is activated and moved off screen at x 3000, one
      // frame before the left transition shows it.
      if (controller.gameMenuMode == UIMenuController_GameModes2.GameModeMenuTypes.Tourney) {
        panel.gameObject.SetActive (true);
        panel.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (3000, 0);
      }

      yield return null;
      GetComponent<Panel_Base> ().HideAndShowLeft ("GameModes");

    } else {

      PanelController.Instance.ShowCharacterPanel (UIMenuController_Characters2.DialogueType.Coach, "Not so fast there Numnutz", "You need to get yourself another receiver before you can play", "hide", "OK", "GoToFreeAgency", MenuScriptsController.Instance.gameObject);
    }
    yield return null;
  }

  public void FreeAgencyButtonPressed ()
  {
    PanelController2.Instance.ShowPanel ("FreeAgency");
    AudioController.Play ("UIScreenTransition");
  }

  public void ShowPlayMenu ()
  {
    //only show this if there are all 4 positions filled
    if (_activeRosterPlayersIDs.Count > 3) {
      PanelController2.Instance.ShowPanel ("Playbook");
    } else {
      Debug.Log ("Need to implement a check if the receiver isn't here\\");
    }
  }

  /// <summary>
  /// An empty list returns early; otherwise every slot gets UpgradeNow mode with a null first
  /// argument.
  /// </summary>
  public void UpdateStatusBars (List<UITeamPlayerSlot2> playerSlots)
  {

    if (playerSlots.Count == 0) {
      return;
    }

    foreach (UITeamPlayerSlot2 slot in playerSlots) {
      slot.UpdateStatusBar (null, UITeamPlayerSlot2.StatusBarModes.UpgradeNow);
    }
  }

  public UITeamPlayerSlot2.StatusBarModes DetermineUpgradeStatus (int playerID)
  {



    return UITeamPlayerSlot2.StatusBarModes.None;
  }

  /// <summary>
  /// Flips the edit panel's active state, then syncs the pencil and done icons to it.
  /// </summary>
  public void ToggleTeamEdit ()
  {
    if (teamEditPanelRoot.gameObject.activeInHierarchy) {
      teamEditPanelRoot.gameObject.SetActive (false);
    } else {
      teamEditPanelRoot.gameObject.SetActive (true);
    }
    UpdateEditButtonUI ();
  }

  public void UpdateEditButtonUI ()
  {
    bool editingTeam = teamEditPanelRoot.gameObject.activeInHierarchy;

    doneEditingIcon.gameObject.SetActive (editingTeam);
    editPencilIcon.gameObject.SetActive (!editingTeam);    
  }

  public void UpdateTeamNameFromTeamEdit (string tName)
  {
    teamName.text = tName;
  }

  public void CareerSwitched ()
  {
    EnterActiveRosterMode (false);
  }

  public void ShowTeamStats ()
  {

    teamStatsPanelRoot.gameObject.SetActive (true);
    hideStatsButton.SetActive (true);
    showStatsButton.SetActive (false);
  }

  public void HideTeamStats ()
  {

    teamStatsPanelRoot.gameObject.SetActive (false);
    hideStatsButton.SetActive (false);
    showStatsButton.SetActive (true);
  }

  public void CareerStatsButtonPressed ()
  {
    ShowTeamStats ();
  }

  /// <summary>
  /// Positions the swap controller over the chosen slot, records that slot as the swap source, and
  /// passes the slot's player ID to the controller.
  /// </summary>
  public void ShowSwapPanel (int panelID)
  {

    PositionSwapPanel (panelID);
    _activeSwapSlot = panelID;

    int activePlayerID = PlayerSlotFromIndex (panelID).slotPlayerID;
    swapPlayerController.SetActivePlayerInfo (activePlayerID, panelID);
    swapPlayerController.gameObject.SetActive (true);
  }

  /// <summary>
  /// The layout root is parented to the slot so the slot rect's min and max become its offsets in
  /// the slot's space. It is then moved back under the swap controller, keeping its world
  /// placement.
  /// </summary>
  public void PositionSwapPanel (int panelID)
  {
    var slot = playerSlotsRoot.GetChild (panelID);
    var slotRect = slot.GetComponent<RectTransform> ();
    RectTransform myRect = swapPlayerController.layoutRoot;

    myRect.transform.SetParent (playerSlotsRoot.GetChild (panelID), true);
    myRect.offsetMin = slotRect.rect.min;
    myRect.offsetMax = slotRect.rect.max;
    myRect.transform.SetParent (swapPlayerController.transform, true);
  }

  /// <summary>
  /// If the chosen player already sits in another active slot, the two trade slots and positions;
  /// otherwise the swapped player is benched and the chosen player takes the same position.
  /// Positions are slot index plus one, so swapping slot 0 with slot 2 gives the first player
  /// position 3 and the other position 1. Both branches then close the panel and reset the swap
  /// slot.
  /// </summary>
  public void ScrollPlayerSelected (int swapToThisPlayerID)
  {
    int swapReceiverID = CheckAndFetchSlotForActivePlayerMatch (swapToThisPlayerID);
    if (swapReceiverID > -1) {
      UITeamPlayerSlot2 swapActivePlayerSlot = PlayerSlotFromIndex (_activeSwapSlot);
      UITeamPlayerSlot2 swapReceiverPlayerSlot = PlayerSlotFromIndex (swapReceiverID);

      int activePlayerID = swapActivePlayerSlot.slotPlayerID;
      int activeReceiverID = swapReceiverPlayerSlot.slotPlayerID;

      //swap positions - remember DB is 1 + the slot position
      int oldActivePlayerPosition = _activeSwapSlot + 1;
      int newActivePlayerPosition = swapReceiverID + 1;
      swapActivePlayerSlot.SetSlotPlayer (activeReceiverID);
      swapReceiverPlayerSlot.SetSlotPlayer (activePlayerID);
      UpdatePlayerInDB (activePlayerID, newActivePlayerPosition, true);
      UpdatePlayerInDB (activeReceiverID, oldActivePlayerPosition, true);

    } else {
      UITeamPlayerSlot2 swapActivePlayerSlot = PlayerSlotFromIndex (_activeSwapSlot);

      //move the active slot to the bench
      int oldActivePlayerPosition = _activeSwapSlot + 1;
      UpdatePlayerInDB (swapActivePlayerSlot.slotPlayerID, oldActivePlayerPosition, false);
      //make the bench player active
      UpdatePlayerInDB (swapToThisPlayerID, oldActivePlayerPosition, true);
      swapActivePlayerSlot.SetSlotPlayer (swapToThisPlayerID);
    }

    CloseAndResetSwapPanel ();
  }

  /// <summary>
  /// Searches slots 1 to 3, skipping the swap source and any index not below the tracked slot
  /// count, for a slot holding playerID. Returns that index, or -1 if none holds it.
  /// </summary>
  int CheckAndFetchSlotForActivePlayerMatch (int playerID)
  {
    int slotIndex = -1;

    List<int> indexes = new List<int> () { 1, 2, 3 };
    indexes.Remove (_activeSwapSlot);
    foreach (int i in indexes) {
      if (i < _activePlayerSlotsList.Count && PlayerSlotFromIndex (i).slotPlayerID == playerID) {
        slotIndex = i;
        break;
      }
    }

    return slotIndex;
  }

  public void PlayerSwapCancelled ()
  {
    CloseAndResetSwapPanel ();
  }

  void CloseAndResetSwapPanel ()
  {
    _activeSwapSlot = -1;
    swapPlayerController.gameObject.SetActive (false);
  }

  /// <summary>
  /// Reads the slot straight from the child at that index, so it follows hierarchy order rather
  /// than _activePlayerSlotsList.
  /// </summary>
  UITeamPlayerSlot2 PlayerSlotFromIndex (int slotIndex)
  {
    Transform root = playerSlotsRoot.GetChild (slotIndex);
    if (root) {
      return root.GetComponent<UITeamPlayerSlot2> ();
    }
    return null;
  }

  /// <summary>
  /// Hides the panel by message only when it is active; no error is raised if nothing handles the
  /// message.
  /// </summary>
  public void HideSharePanelFromTM ()
  {
    if (sharePanel.activeInHierarchy == true) {
      sharePanel.SendMessage ("HideSharePanel", SendMessageOptions.DontRequireReceiver);
    }
  }

  public void AchievementsPressed ()
  {
    HideSharePanelFromTM ();
    GT_Achievements.ShowAchievements ();
  }

  public void LeaderboardsPressed ()
  {
    HideSharePanelFromTM ();
    GT_Achievements.ShowLeaderboard ();
  }

  /// <summary>
  /// Toggles the share panel: when shown it is hidden by message, otherwise it is activated
  /// directly.
  /// </summary>
  public void SharePressed ()
  {

    if (sharePanel.activeInHierarchy == true) {
      HideSharePanelFromTM ();
    } else {
      sharePanel.SetActive (true);
    }
  }

  /// <summary>
  /// After a quarter-second delay, starts menu music only if it is not already playing, so
  /// re-enabling this panel does not restart it.
  /// </summary>
  IEnumerator CheckForMusic ()
  {

    yield return new WaitForSeconds (0.25f);

    if (AudioController.IsPlaying ("MenuMusic") == false) {
      AudioController.PlayMusic ("MenuMusic");
    }
  }

  public void OnSliderChange ()
  {

  }

  public void NewCareer ()
  {

  }
}
