/*
 * Drives a playbook menu panel that shows play previews for one of three length categories and
 * switches between them. On enable it redraws the previews for the remembered category and
 * rebuilds the toolbar. Each preview is filled from an id list that FetchPlays builds, with the
 * first slot getting a random id. Static helpers write play rows and statuses in a SQLite Playbook
 * table, and a purchase path unlocks every play and then redraws an open panel by message.
 * Editor-only override fields replace the game-mode and purchase checks when useTestOverrides is
 * set.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class UIMenuController_Plays2 : UIMenuController_Base
{
    //======================================================================\\
    //	                        ENUMS AND STRUCTS                           \\
    //======================================================================\\

    public enum PlayTypes
    {
        /// <summary>
        /// None has no id range of its own: FetchPlays sends it down the Long branch, and
        /// InitializePlaybookToggles selects the short toggle for it.
        /// </summary>
        None   = 0,
        Short  = 1,
        Medium = 2,
        Long   = 3
    }

    //======================================================================\\
    //	                         PREDEFINED FIELDS                          \\
    //======================================================================\\

    List<PlayPreview2>  _playPreviewList;
    public Transform    playPanelRoot;
    public GameObject   statsButton;
    public GameObject   backButton;
    public GameObject   EveryplayButton;
    public GameObject   unlockPlaysButton;
    public GameObject   flipPlayButton;
    public GameObject   flipLightText;
    public GameObject   flipDarkText;
    public GameObject   shortToggle;
    public GameObject   mediumToggle;
    public GameObject   longToggle;
    public TMPro.TextMeshProUGUI    priceLabel;

    //======================================================================\\
    //	                        PRIVATE VARIABLES                           \\
    //======================================================================\\

    bool                _playsFlipped;
    /// <summary>
    /// Remembered across disable and enable, so the panel reopens on the last category shown unless
    /// playbookNeedsToBeReset is set.
    /// </summary>
    PlayTypes           _playTypes = PlayTypes.Short;
    /// <summary>
    /// These flags take effect only in the editor and only when useTestOverrides is true; in a
    /// build they are ignored.
    /// </summary>
    public  bool        useTestOverrides;
    public  bool        simulateActivePlaybook;
    public  bool        showAllPlaysInEditor;
    public  bool        showReplaysInEditor;
    public  bool        playbookNeedsToBeReset;

    //======================================================================\\
    //	                          PUBLIC FUNCTIONS                          \\
    //======================================================================\\

    // ==================================================== //
	// UNITY LIFECYCLE  -  Notable Functions                //
	// ==================================================== //

    void Awake()
    {
        // Runs once, before Start and before any preview is drawn, so every defined play has a
        // Playbook row when the panel first shows.
        CopyMissingPlaysToPlaybook();
    }

    void Start()
    {
        InitializePlaybookToggles();
    }

    //======================================================================\\
    //	                       INHERITED FUNCTIONS                          \\
    //======================================================================\\

    public override void OnEnable()
    {
        base.OnEnable();

        if (playbookNeedsToBeReset)
        {
            Debug.Log("Starting with the Short Plays!!!!");
            // Puts the toggles back on Short before the redraw below, so the toggles and the
            // previews agree.
            InitializePlaybookToggles();
            playbookNeedsToBeReset   = false;
            _playTypes               = PlayTypes.Short;
        }

        UpdatePlays(_playTypes);
        UpdateToolBar();
    }

    //======================================================================\\
    //	                           CORE FUNCTIONS                           \\
    //======================================================================\\

    // ==================================================== //
	// INITIALIZATION                                       //
	// ==================================================== //

    public void InitializePlaybookToggles()
    {
        InitializePlaybookToggles(PlayTypes.Short);
    }

    /// <summary>
    /// Clears every Toggle found under this object and then turns on just one. Medium and Long pick
    /// their own toggle; Short, None and any other value fall back to shortToggle. If the chosen
    /// object has no Toggle component, the null check leaves all toggles off.
    /// </summary>
    public void InitializePlaybookToggles(PlayTypes playType)
    {
        _playTypes  = playType;

        GameObject  toggleSelected  = shortToggle;
        var toggles = GetComponentsInChildren<UnityEngine.UI.Toggle>();

        foreach (var toggle in toggles)
        {
            toggle.isOn = false;
        }

        switch (_playTypes)
        {
            case PlayTypes.Medium:
                toggleSelected  = mediumToggle;
                break;
            case PlayTypes.Long:
                toggleSelected  = longToggle;
                break;
        }

        var selectedToggle   = toggleSelected.GetComponent<UnityEngine.UI.Toggle>();

        if (selectedToggle)
            selectedToggle.isOn = true;
    }

	// ==================================================== //
	// TOOLBAR & CINEMODE                                   //
	// ==================================================== //

    public void UpdateToolBar()
    {
        // Defaults suit the standard game mode: buttons stay visible and the stats button replaces
        // the back button.
        bool hideMyButtons          = false;
        bool showStatsButtonInstead = true;

        if (GT_GameModeController.Instance.CurrentGameMode != GT_GameModeController.GameModes.StandardGame)
        {
            hideMyButtons           = true;
            showStatsButtonInstead  = false;
        }

        // Testing override system
        if (Application.isEditor && useTestOverrides)
        {
            // With overrides on, simulateActivePlaybook stands in for the game-mode check,
            // replacing both flags set above.
            if (simulateActivePlaybook)
            {
                showStatsButtonInstead  = true;
            }
            else
            {
                showStatsButtonInstead  = false;
                hideMyButtons           = true;
            }
        }

        if (hideMyButtons)
        {
            // Hiding the buttons here only means resetting the toggles to Short; none of the
            // button objects are deactivated by this flag.
            InitializePlaybookToggles();
        }

        UpdateEveryplayButton(showStatsButtonInstead);
        UpdatePurchaseAllPlaysButton();
        ToggleStatsBackButton(showStatsButtonInstead);
        SetUnlockAllPlaysPrice();
    }

    /// <summary>
    /// The replay button shows only when the playbook counts as active and Everyplay reports itself
    /// active. In the editor with overrides on, showReplaysInEditor alone decides.
    /// </summary>
    void UpdateEveryplayButton(bool activePlaybook)
    {
        bool showReplayButton   = false;

        if (activePlaybook && GT_EveryplayController.IsEveryplayActive())
        {
            showReplayButton    = true;
        }

        if (Application.isEditor && useTestOverrides)
        {
            showReplayButton    = showReplaysInEditor;
        }

        FindAndSetChildActive(EveryplayButton.transform, "Layout", showReplayButton);
    }

    /// <summary>
    /// The unlock button shows unless the all-plays product is already recorded as purchased. For
    /// example, after a purchase HasBeenPurchased returns true and the button's Layout child is
    /// hidden.
    /// </summary>
    void UpdatePurchaseAllPlaysButton()
    {
        bool showPurchaseButton = true;

        // if playbook has already been purchased, don't show option
        if (InAppPurchaseController.HasBeenPurchased("gt2_playbook_all")) {
            showPurchaseButton  = false;
        }

        // Testing override system
        if (Application.isEditor && useTestOverrides) {
            showPurchaseButton  = showAllPlaysInEditor;
        }

        FindAndSetChildActive(unlockPlaysButton.transform, "Layout", showPurchaseButton);
    }

    void SetUnlockAllPlaysPrice()
    {
        string priceString   = InAppPurchaseController.GetLocalizedPriceString("gt2_playbook_all");

        // A null or empty price leaves the label's existing text in place.
        if (!string.IsNullOrEmpty(priceString)) {
            priceLabel.text = priceString;
        }
    }

    public void ToggleStatsBackButton(bool showStats)
    {
        statsButton.SetActive(showStats);
        backButton.SetActive(!showStats);
    }

    /// <summary>
    /// Does nothing when root has no direct child with that name. Otherwise it toggles the child
    /// and makes a Button on root interactable only while the child is shown, so a hidden layout
    /// cannot be clicked.
    /// </summary>
    void FindAndSetChildActive(Transform root, string childName, bool isActive)
    {
        Transform child     = root.transform.Find(childName);

        if (child != null)
        {
            child.gameObject.SetActive(isActive);
            var rootButton   = root.GetComponent<UnityEngine.UI.Button>();

            if (rootButton != null) {
                rootButton.interactable = isActive;
            }
        }
    }

	// ==================================================== //
	// PlayList Management                        		    //
	// ==================================================== //

    public void ShowShortPlaybook(bool toggleActive)
    {
        // These handlers act only on the toggle turning on, so the toggle being switched off in
        // the same group does not trigger a second redraw.
        if (toggleActive)
        {
            UpdatePlays(PlayTypes.Short);
        }
    }

    public void ShowMediumPlaybook(bool toggleActive)
    {
        if (toggleActive)
        {
            UpdatePlays(PlayTypes.Medium);
        }
    }

    public void ShowLongPlaybook(bool toggleActive)
    {
        if (toggleActive)
        {
            UpdatePlays(PlayTypes.Long);
        }
    }

    /// <summary>
    /// Toolbar first so the unlock button and price reflect the purchase, then the previews redraw
    /// for the current category.
    /// </summary>
    public void ForceUpdatePlaysAfterPurchase()
    {
        UpdateToolBar();
        UpdatePlays(_playTypes);
    }

    /// <summary>
    /// Fills every preview under playPanelRoot; at least one preview must exist for slot 0. Slot i
    /// for i of 1 or more reads list index i, so the preview count must not exceed the 12 entries
    /// FetchPlays returns. For Short, the list is [-1, 1, 2, …, 11].
    /// </summary>
    public void UpdatePlays(PlayTypes playType = PlayTypes.Short)
    {
        _playTypes  = playType;

        AssignPlayPreviewSlots();
        List<int>   sourcePlayList          = FetchPlays(playType);
        int s_offSetModulo      = 0;
        // Unity's integer Range excludes its maximum, so with 12 entries this yields 1 to 11 and
        // never picks the -1 at index 0.
        int rPlayPreview        = UnityEngine.Random.Range(s_offSetModulo + 1, sourcePlayList.Count);

        int randomPlayPreview   = s_offSetModulo + rPlayPreview;

        // assigns a random play to the first play preview
        _playPreviewList[0].SetAndUpdatePlay(sourcePlayList[randomPlayPreview], _playsFlipped, true, true);

        for (int i = 1; i < _playPreviewList.Count; i++)
        {
            _playPreviewList[i].SetAndUpdatePlay(sourcePlayList[i], _playsFlipped, false, true);
        }
    }

    void LogPlayList(List<int> playList)
    {
        string strOut           = string.Empty;

        for (int i = 0; i < playList.Count; i++)
        {
            // Builds text such as "( 0 : -1 ), ( 1 : 1 ), " with a trailing separator after the
            // last pair.
            strOut  += "( " + i + " : " + playList[i] + " ), ";
        }

        Debug.Log("List Count: " + playList.Count + " - " + strOut);
    }

    /// <summary>
    /// Returns -1 followed by an inclusive run of eleven ids: 1–11 for Short, 13–23 for Medium, and
    /// 25–35 for any other value. The list always holds 12 entries, and slot index i in UpdatePlays
    /// lines up with list index i.
    /// </summary>
    public List<int> FetchPlays(PlayTypes playTypes = PlayTypes.Short)
    {
        List<int>   returnList      = new List<int>();

        int query_index_start, query_index_end;

        if (playTypes == PlayTypes.Short)
        {
            query_index_start   = 1;
            query_index_end     = 11;
        }
        else if (playTypes == PlayTypes.Medium)
        {
            query_index_start   = 13;
            query_index_end     = 23;
        }
        else
        {
            query_index_start   = 25;
            query_index_end     = 35;
        }

        // Index 0 holds this -1 so that ids start at index 1, the lowest index the random pick and
        // the loop in UpdatePlays read.
        returnList.Add(-1);
        for (int i = query_index_start; i <= query_index_end; i++)
        {
            returnList.Add(i);
        }

        return returnList;
    }

    private void AssignPlayPreviewSlots()
    {
        if (_playPreviewList == null)
            _playPreviewList = new List<PlayPreview2>();

        _playPreviewList.Clear();

        // Order follows the hierarchy, so slot 0 is the first PlayPreview2 found under the root.
        var list            = playPanelRoot.GetComponentsInChildren<PlayPreview2>();

        foreach (PlayPreview2 pp in list)
        {
            _playPreviewList.Add(pp);
        }
    }

    // ==================================================== //
    // ACTIONS                                              //
	// ==================================================== //

    public void ShowStats()
    {

        PanelController2.Instance.ShowGameSummaryPanel(UIMenuController_GameSummary2.ControllerModes.InGameStats, false);
        // A time scale of zero halts time-scaled updates until some other code restores it.
        Time.timeScale          = 0;
    }

    // ==================================================== //
	// DATABASE MANAGEMENT                                  //
	// ==================================================== //

    void CopyMissingPlaysToPlaybook()
    {
        // Adds one row per PlayDefinitions id that Playbook lacks, leaving existing rows and their
        // statuses alone; running it again adds nothing new.
        string query    = "INSERT INTO Playbook (nPlayID) " +
                        " SELECT PlayDefinitions.nPlayID" +
                        " FROM PlayDefinitions" +
                        " WHERE PlayDefinitions.nPlayID NOT IN (SELECT Playbook.nPlayID FROM Playbook)";

        SQLiteQuery select  = new SQLiteQuery(DB.Instance.db, query);
        select.Step();
        select.Release();
    }

	// ==================================================== //
	// STATUS                                               //
	// ==================================================== //

    public static void PrepareInitialPlayStatus()
    {
        // First resets every row to status 0, then sets status 2 on ids 1–2, 13–14 and 25. These
        // are the first ids of the short, medium and long ranges in FetchPlays. The value 2 is the
        // same status UnlockAllPlays writes to every row.
        string      query       = string.Empty;

        query       = "UPDATE Playbook SET nPlayStatus = 0";
        SQLiteQuery select      = new SQLiteQuery(DB.Instance.db, query);
        select.Step();
        select.Release();

        query       = "UPDATE Playbook SET nPlayStatus = 2 WHERE nPlayID BETWEEN 1 AND 2";
        select      = new SQLiteQuery(DB.Instance.db, query);
        select.Step();
        select.Release();

        query       = "UPDATE Playbook SET nPlayStatus = 2 WHERE nPlayID BETWEEN 13 AND 14;";
        select      = new SQLiteQuery(DB.Instance.db, query);
        select.Step();
        select.Release();

        query       = "UPDATE Playbook SET nPlayStatus = 2 WHERE nPlayID BETWEEN 25 AND 25;";
        select      = new SQLiteQuery(DB.Instance.db, query);
        select.Step();
        select.Release();
    }

    // ==================================================== //
	// Monetization Systems                                 //
	// ==================================================== //

    public static void UnlockAllPlays()
    {
        // Affects every Playbook row, including any outside the three ranges FetchPlays uses.
        string      query       = "UPDATE Playbook SET nPlayStatus = 2";
        SQLiteQuery select      = new SQLiteQuery(DB.Instance.db, query);
        select.Step();
        select.Release();
    }

    public static void UnlockAllPlaysAndUpdateUI()
    {
        UnlockAllPlays();

        // Looks up the open panel by name; if it is not found, only the database changes and the
        // UI redraws on its next enable.
        var playbookObject  = PanelController2.Instance.FetchPanelGameObject("Playbook");

        if (playbookObject != null)
        {
            // Calls ForceUpdatePlaysAfterPurchase by its name string on the panel's components, so
            // renaming that method silently stops the refresh; DontRequireReceiver avoids an error
            // when no component has it.
            playbookObject.SendMessage("ForceUpdatePlaysAfterPurchase",
                                        SendMessageOptions.DontRequireReceiver);
        }
    }

    //======================================================================\\
    //	                         CALLBACK FUNCTIONS                         \\
    //======================================================================\\

    public void BackToTeamManager()
    {
        GetComponent<Panel_Base>().HideAndShowTop("TeamManager");
    }

	// ==================================================== //
	// Flip Toggle Button                                   //
	// ==================================================== //

    public void FlipTogglePressed()
    {
        // Flips the state first so the text display and the redraw both use the new value.
        _playsFlipped       = !_playsFlipped;
        UpdateFlipToggleDisplay(_playsFlipped);
        UpdatePlays(_playTypes);
    }

    /// <summary>
    /// Exactly one of the two text objects is active: the light one when flipped, the dark one
    /// otherwise.
    /// </summary>
    public void UpdateFlipToggleDisplay(bool flipped)
    {
        flipLightText.SetActive(flipped);
        flipDarkText.SetActive(!flipped);
    }

	// ==================================================== //
	// Monetization Calls                                   //
	// ==================================================== //

    public void PurchasePlaybook()
    {
        InAppPurchaseController.PurchaseProduct("gt2_playbook_all");
    }

	// ==================================================== //
	// Everyplay Replay Callbacks                           //
	// ==================================================== //

    void CheckEveryplayButtonEnabled()
    {
    }

    public void EveryplayButtonPressed()
    {
        // Returns without action when no replay is ready.
        if (GT_EveryplayController.Instance.IsReplayAvailable == false) return;
        GT_EveryplayController.ShowLastRecording();
    }

    public bool IsPlayModeLive()
    {
        // Every mode other than Menu counts as live, including modes other than the standard game.
        if (GT_GameModeController.Instance.CurrentGameMode == GT_GameModeController.GameModes.Menu) {
            return false;
        }

        return true;
    }
}
