/*
 * Runs the free-agent shop screen. Each time the panel is activated it fetches the combined
 * free-agent ID list and previews the first agent in a pooled object renderer. It also builds one
 * scroll slot per agent, with a thumbnail rendered from a temporarily loaded copy of that agent.
 * Picking a slot swaps the previewed agent and refreshes meters, labels and lock state; buying
 * takes the cash, copies the agent into the career's players, culls its slot and reloads the list.
 * Disabling the panel unloads the preview, destroys the slots and returns the renderer to its
 * pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;
using PathologicalGames;

public class UIMenuController_FreeAgency2 : UIMenuController_Base
{
	public TextMeshProUGUI playerName;
	public TextMeshProUGUI playerPosition;
	
	public TextMeshProUGUI bioLabelColumn1;
    public TextMeshProUGUI bioLabelColumn2;
	public TextMeshProUGUI playerLevelLabel;
	public TextMeshProUGUI playerPotentialLabel;
    public Button purchaseButton;
	
	public TextMeshProUGUI costLabel;
    public TextMeshProUGUI lockedCostLabel;
    public TextMeshProUGUI lockedButtomMessage;
	
	public UI_AttributeMeter2 speedMeter;
	public UI_AttributeMeter2 strengthMeter;
	public UI_AttributeMeter2 catchOrThrowMeter;
	public UI_StatsWheel2 statsWheel;
	
	public int activePlayerID;
	public GameObject scrollSlotPrefab;
	public Transform scrollSlotRoot;
	public GameObject scrollWindowMessageLabel;
	/// <summary>
	/// Set when delayLoad starts and cleared at the end of LoadAvailablePlayers_CR; while it is
	/// true, BackButtonPushed returns without leaving the screen.
	/// </summary>
	private bool _loadingFreeAgents;
	/// <summary>
	/// The agent shown in the preview and acted on by BuyPlayer and Confirm; null when nothing is
	/// loaded.
	/// </summary>
	private FP_Controller_Base _activeFreeAgent;
	private UIObjectRenderer objectRenderer;
	
	/// <summary>
	/// Agent IDs in display order; index 0 is the default preview and is also previewed after a
	/// purchase.
	/// </summary>
	private List<int> _availablePlayers; 
	/// <summary>
	/// Built in the same order as the agents loaded for thumbnails, so it lines up index by index
	/// with the rendered thumbnail list.
	/// </summary>
	private List<UI_ScrollPlayerSlot> _scrollPlayerSlotList;
	public int maxPlayers = 16;
	
    private bool _started;
		
	private void Awake()
	{
		// Created in Awake so DestroyExistingSlots and SetHighlightedSlot have a list to work on
		// from the first OnEnable onward.
		_scrollPlayerSlotList = new List<UI_ScrollPlayerSlot>();
	}	
	
	// Use this for initialization
	
	private IEnumerator Start () {
		// Unity calls OnEnable before Start, so the first setup happens here and _started keeps
		// OnEnable from repeating it; later re-enables run setup through OnEnable.
		StartOrEnable();
	    yield return null;
	}
    	public override void OnEnable()
	{
	    base.OnEnable();
	    if (_started)
	    {
	        StartOrEnable();
	    }
	}
	
	
	private void StartOrEnable()
	{
        _started = true;
        UIMenuController_TopMenuBar2.FindAndSetMenuBarTitle("FREE AGENCY");
        PanelController2.Instance.SetMenuBarVisible(true);
	    // The renderer must exist before InitializePanel, because the list build renders its
	    // thumbnails through it.
	    InitPlayerRenderCam();
		InitializePanel();
	}
	
	public override void OnDisable()
	{
	    base.OnDisable();
		// Unloading here means the next enable loads a fresh preview instead of returning early in
		// LoadActiveFreeAgent for an unchanged ID.
		if (_activeFreeAgent != null)
		{
			UnloadActivePlayer();
			_activeFreeAgent = null;
		}
		
		DestroyExistingSlots();
		// Once the renderer is back in the pool, the next enable spawns a new one in
		// InitPlayerRenderCam.
		DisableObjectRenderer();
	}
	
	void Update()
	{
		HandleAndroidNavigation();
	}
	
    private void HandleAndroidNavigation()
    {
        if (GT_Helpers.CheckForAndroidBackKey())
        {
            BackButtonPushed();
        }
    }	
	
	private void DestroyExistingSlots()
	{
		if (_scrollPlayerSlotList != null)
		{
			for (int i = 0; i < _scrollPlayerSlotList.Count; i++)
			{
				Destroy(_scrollPlayerSlotList[i].gameObject);
			}				
		}
		_scrollPlayerSlotList.Clear();
	}
	
	private void DisableObjectRenderer()
	{
		if (objectRenderer != null)
		{
			var poolRoot = PoolManager.Pools ["ObjectRendererSpawnPool"].transform;
			
			// If the pool has no root transform, the renderer is neither despawned nor released
			// and the field stays set.
			if (poolRoot != null)
			{
				PoolManager.Pools ["ObjectRendererSpawnPool"].Despawn (objectRenderer.transform, poolRoot);
				objectRenderer = null;
			}
		}
	}
	
	public void InitializePanel()
	{
		UIMenuController_TopMenuBar2.FindAndSetMenuBarTitle("FREE AGENCY");
        UpdateFreeAgents();
	}
	
	private void InitPlayerRenderCam()
	{
	    // Spawns from the pool on first use; a renderer that is still held is only reactivated.
	    if (objectRenderer == null)
	    {
	        var rendererPrefab = PoolManager.Pools["ObjectRendererSpawnPool"].prefabs["UIObjectRenderer"];
            if (rendererPrefab == null)
	        {
	            Debug.Log("Can't Find THE ObjectRenderer Prefab");
	            // With no prefab the method returns before the naming and camera steps below.
	            return;
	        }
	        var rendererTransform = PoolManager.Pools["ObjectRendererSpawnPool"].Spawn(rendererPrefab,Settings.InstacesRootTransform());
	        if (rendererTransform != null)
	        {
                objectRenderer = rendererTransform.GetComponent<UIObjectRenderer>();
	        }
	    }
	    else
	    {
	        objectRenderer.gameObject.SetActive(true);
	    }
	    objectRenderer.name = "Free Agent Object Renderer";
	    objectRenderer.SetCameraPosition(UIObjectRenderer.CameraPositions.Square);
	}	
	
	
    /// <summary>
    /// A reload that has not yet begun building is replaced, so a purchase whose cull already
    /// started one builds the list once.
    /// </summary>
    public void UpdateFreeAgents()
    {
        // delayLoad is started only here, by its name, which is what lets StopCoroutine with the
        // same string find it.
        StopCoroutine("delayLoad");
        StartCoroutine("delayLoad");
    }
    
    private void RetrieveAvailblePlayers()
    {
        _availablePlayers = FreeAgency.RetrieveCombinedFreeAgents();
    }	
	
    private IEnumerator delayLoad()
    {
        RetrieveAvailblePlayers();	
		// An empty list triggers one availability pass and one more fetch; if it is still empty,
		// no agent is previewed and the slot list is built empty.
		if (_availablePlayers.Count == 0)
		{
		    // If there are no players then process the FreeAgentStatus so some new players will be available.
		    FreeAgency.ProcessFreeAgentAvailability();
		    RetrieveAvailblePlayers();
		}		

		// Raised before the first yield, so the back button stays blocked for the whole load,
		// including the frames spent waiting.
		_loadingFreeAgents = true;
		
		yield return null;				
		// The preview loads one frame before the slots are built, so its highlight is applied
		// again at the end of LoadAvailablePlayers_CR.
		LoadDefaultFreeAgent();
        yield return null;
		LoadAvailableFreeAgents();
    }

	private void LoadDefaultFreeAgent()
	{
	    if (_availablePlayers.Count > 0)
	    {
	        LoadActiveFreeAgent(_availablePlayers[0]);	        
	    }
	}
	
	/// <summary>
	/// Switches the preview to playerID. The same ID is a no-op, while a different ID unloads the
	/// current agent first. If the new load fails, the preview stays empty, because the old agent
	/// is already unloaded.
	/// </summary>
	private void LoadActiveFreeAgent(int playerID)
	{
	    GameObject freeAgent = null;
		if (_activeFreeAgent != null)
		{
			if (_activeFreeAgent.Attributes.PlayerID != playerID)
			{
				PlayerFileManagement.UnloadPlayer(_activeFreeAgent.transform);
				_activeFreeAgent = null;
			}
			else
			{
				return;
			}
		}

        freeAgent = PlayerFileManagement.LoadFreeAgent(playerID);

        if (freeAgent == null)
        {
            Debug.Log("No Free Agent Found");
            return;
        }
        
        _activeFreeAgent = freeAgent.GetComponent<FP_Controller_Base>();

        // Relies on a UI_PlayerRenderer on this same GameObject; the uniform comes from the
        // agent's own UniformID.
        var playerRenderer = GetComponent<UI_PlayerRenderer>();
        playerRenderer.SetPlayer(_activeFreeAgent, false);
        playerRenderer.UpdateUniform(_activeFreeAgent.Attributes.UniformID);        
        UpdateMetersAndLabels();
        SetHighlightedSlot(playerID);
	}
	
	private void UnloadActivePlayer()
	{
		if (_activeFreeAgent == null)
		{
			return;
		}
		
		PlayerFileManagement.UnloadPlayer(_activeFreeAgent.transform);
		_activeFreeAgent = null;
	}
	
	/// <summary>
	/// Finds the slot for playerID (the last match if several), removes it from both lists and
	/// destroys it. It then previews the new first agent, or reloads the whole list when none
	/// remain. With no matching slot, the ID stays in _availablePlayers.
	/// </summary>
	private void CullPurchasedPlayerFromAvailableList(int playerID)
	{
        UI_ScrollPlayerSlot purchasedSlot = null;
	    foreach (var slot in _scrollPlayerSlotList)
	    {
	        if (slot.playerID == playerID)
	        {
                purchasedSlot = slot;
	        }
	    }	    
	    
        if (purchasedSlot)
        {
            _scrollPlayerSlotList.Remove(purchasedSlot);
            _availablePlayers.Remove(playerID);
            Destroy(purchasedSlot.gameObject);
        }

        // Example: with agents [12, 7, 30] and 12 bought, the list becomes [7, 30] and 7 is
        // previewed.
        if (_availablePlayers.Count > 0)
        {
            LoadActiveFreeAgent(_availablePlayers[0]);
        }
        else
        {
            UpdateFreeAgents();
        }
	}
	
	private void HandleNoFreeAgents()
	{
	}

	private void SetScrollWindowMessage(bool isActive, string message)
	{
	    scrollWindowMessageLabel.GetComponent<TMPro.TextMeshProUGUI>().text = message;
	    scrollWindowMessageLabel.SetActive(isActive);
	}
	
    public void LoadAvailableFreeAgents()
    {
        StartCoroutine(LoadAvailablePlayers_CR());
    }

	private IEnumerator LoadAvailablePlayers_CR()
	{
        // True when the active team has three or fewer players; it is used below to hide
        // quarterback slots.
        var only3PlayersOnActiveTeam = PlayerFileManagement.GetTeamActivePlayerIDs().Count > 3 ? false : true;
	    SetScrollWindowMessage(true, "Loading...");
        DestroyExistingSlots();		

		var availblePlayers = new List<GameObject>();
		GameObject playerGO = null;
		GameObject slotGO = null ;
		UI_ScrollPlayerSlot playerSlot = null;
		FP_PlayerAttributes attr = null;
		
        foreach (var playerID in _availablePlayers)
	    {
            // Each agent is loaded again here as a temporary object for its thumbnail. Agents that
            // fail to load get neither a slot nor a render entry, which keeps the two lists the
            // same length.
            playerGO = PlayerFileManagement.LoadFreeAgent(playerID);    
            if (playerGO == null)
            {
                continue;
            }                        
            attr = playerGO.GetComponent<FP_PlayerAttributes>();            
            attr.Appearance.UpdateAppearance();
            // Waits one frame per agent after its appearance update, so a list of N agents takes
            // at least N frames before rendering starts.
            yield return null;    
            
			slotGO = Instantiate(scrollSlotPrefab);
			slotGO.transform.SetParent(scrollSlotRoot);
		    (slotGO.GetComponent<RectTransform>()).localScale = Vector3.one;
		    slotGO.name = slotGO.name + "-" + playerID;
			playerSlot = slotGO.GetComponent<UI_ScrollPlayerSlot>();
			playerSlot.SetSlotData(attr);	
		    // Moves the agent's renderers onto the UIObjectRender layer used for thumbnail
		    // capture.
		    GT_Helpers.ChangeRenderersLayer(playerGO, "UIObjectRender");
            availblePlayers.Add(playerGO);
            _scrollPlayerSlotList.Add(playerSlot);
	    }

		// The thumbnail size comes from the prefab's image rect, truncated to whole pixels; for
		// example, a 128.6 × 96.2 rect renders at 128 × 96.
		playerSlot = scrollSlotPrefab.GetComponent<UI_ScrollPlayerSlot>();
		var thumbWidth = (int)(playerSlot.playerImage.rectTransform.rect.width);
		var thumbHeight = (int)playerSlot.playerImage.rectTransform.rect.height;

		yield return StartCoroutine (objectRenderer.BatchRenderThumbs (availblePlayers, thumbWidth, thumbHeight));
		
		var renderedThumbs =objectRenderer.GetRenderedThumbnails();
		// Thumbnails are matched to slots by index, so the counts must agree. On a mismatch no
		// thumbnail is assigned, but the temporary players are still unloaded and the load ends.
		if (renderedThumbs.Count != _scrollPlayerSlotList.Count)
		{
		    Debug.LogError("Rendered Thumbs: " + renderedThumbs.Count + " swapPlayerList Count: " + _scrollPlayerSlotList.Count);
		}
		else
		{
			for (int i = 0; i < _scrollPlayerSlotList.Count; i++) {		    
			    _scrollPlayerSlotList[i].SetSlotThumbnail(renderedThumbs[i]);
			    var isVisible = true;
			    // Example: with three active players, a QB slot whose playerID is 5 is hidden,
			    // while the QB slot with playerID 1 and every non-QB slot stay visible.
			    if (only3PlayersOnActiveTeam)
			    {
			        if (_scrollPlayerSlotList[i].playerPosition == FP_PlayerAttributes.Positions.QB)
			        {
			            if (_scrollPlayerSlotList[i].playerID != 1)
			            {
			                isVisible = false;
			            }
			        }
			    }			

	            _scrollPlayerSlotList[i].gameObject.SetActive(isVisible);
			}
		}

		// The slots already hold their thumbnails, so the renderer's list is cleared and each
		// temporary agent is unloaded; the preview in _activeFreeAgent is not in this list.
		objectRenderer.ClearRenderedThumbnails();
		foreach (GameObject itemToUnload in availblePlayers)
		{
			if (itemToUnload != null)
			{
				PlayerFileManagement.UnloadPlayer(itemToUnload.transform);
			}
		}
		SetScrollWindowMessage(false, "Loading...");		
        // Re-highlights the previewed agent now that the new slots exist.
        if (_activeFreeAgent)
        {
            SetHighlightedSlot(_activeFreeAgent.Attributes.PlayerID);
        }		
		_loadingFreeAgents = false;
	}
	
	private bool FilterPlayerIfQB(FP_PlayerAttributes attr)
	{
        if (attr.Position == FP_PlayerAttributes.Positions.QB)
        {
            return true;
        }
        return false;	    
	}
	
	/// <summary>
	/// Loads a team player rather than a free agent, dresses it in the career team's uniform and
	/// moves it to the thumbnail layer; returns null when the load fails.
	/// </summary>
	private GameObject LoadAndPrepPlayerForThumbnailRender(int playerID)
	{
	    var teamPlayer = PlayerFileManagement.LoadPlayer(playerID);
	    if (teamPlayer == null)
	    {
	        return null;
	    }
        var attributes = teamPlayer.GetComponent<FP_PlayerAttributes>();
        attributes.UniformID = GT_Helpers.UniformIDFromTeamID(Career.Instance.CareerTeamID);
        attributes.Appearance.UpdateAppearance();
		GT_Helpers.ChangeRenderersLayer(teamPlayer, "UIObjectRender");
        return teamPlayer;
	}

	private void SetHighlightedSlot(int playerID)
	{
	    
	    // Building UI before loading AI may cause scroll slot list to be null
        if (_scrollPlayerSlotList == null)
        {
            return;
        }

        // Every slot with a matching ID is highlighted and all others are reset, which clears any
        // earlier highlight.
        foreach (var scrollSlot in _scrollPlayerSlotList)
	    {
	        if (scrollSlot.playerID == playerID)
	        {
                scrollSlot.SetSlotDisplayMode(UI_ScrollPlayerSlot.SlotDisplayModes.Highlighted);
	        }
	        else
	        {
                scrollSlot.SetSlotDisplayMode(UI_ScrollPlayerSlot.SlotDisplayModes.None);
	        }
	    }
	}
	
	private string PlayerLevelText()
	{
	    // Overall is truncated to an int; a rating of 0 or below keeps the "Zero Level" text.
	    var playerLevelRating = (int)_activeFreeAgent.Attributes.Overall;
	    var playerLabelText = "Zero Level";
	    if (playerLevelRating > 0)
	    {
            // Appending string.Empty turns a null level name into an empty string before ToUpper.
            playerLabelText = (TourneyFileManager.GetLevelName(SkillLevelToTourneyLevelConverter(playerLevelRating)) + string.Empty).ToUpper();
	    }
        
	    return playerLabelText;
	}
	
	private string PlayerPotentialText()
	{
	    // Potential is calculated from the full attribute set, not from Overall. For example,
	    // potential level 3 maps to tourney level 6 and reads as that level's name followed by
	    // POTENTIAL, in capitals.
	    var playerPotentialRating = FP_PlayerAttributes.CalcOverallPotentialLevel(_activeFreeAgent.Attributes._attributes);
        var playerPotentialText = "Zero Level";
        if (playerPotentialRating > 0)
        {
	        playerPotentialText = (TourneyFileManager.GetLevelName(SkillLevelToTourneyLevelConverter(playerPotentialRating)) + " Potential").ToUpper();
	    }
        return playerPotentialText;	    
	}
	
	/// <summary>
	/// Maps skill levels 1–10 onto tourney levels: steps of two up to 5→10, then steps of one from
	/// 6→12 to 10→16. Any other value, such as 0 or 11, is returned unchanged.
	/// </summary>
	private int SkillLevelToTourneyLevelConverter(int skillLevel)
	{
        var returnLevel = skillLevel;
        switch (skillLevel)
        {
            case 1:  returnLevel = 2;     break;
            case 2:  returnLevel = 4;     break;
            case 3:  returnLevel = 6;     break;
            case 4:  returnLevel = 8;     break;
            case 5:  returnLevel = 10;     break;
            case 6:  returnLevel = 12;     break;
            case 7:  returnLevel = 13;     break;
            case 8:  returnLevel = 14;     break;
            case 9:  returnLevel = 15;     break;
            case 10: returnLevel = 16;     break;
        }
	    return returnLevel;
	}
	
	private void UpdateBioColumnLabels()
	{
	    var bioText = PlayerFileManagement.GetBiography(_activeFreeAgent.Attributes.PlayerID);
	    // "\r\n" comes before "\n" so that a Windows line break is split as one separator rather
	    // than leaving a stray \r.
	    string[] lineSeparators = new string[] {"\r\n", "\n", "[n]", "|"};
	    var splitBioStrings = bioText.Split(lineSeparators, System.StringSplitOptions.None);
	    var column1String = string.Empty;
	    var column2String = string.Empty;
	    var isColumn1 = true;
	    // Lines alternate between the two columns; for example, "Age 24|Height 6'1|Weight 190"
	    // puts Age and Weight in column 1 and Height in column 2. Empty pieces from back-to-back
	    // separators still take a turn.
	    foreach(var str in splitBioStrings)
	    {
	        if (isColumn1)
	        {
	            column1String += str + "\n";
	        }
	        else
	        {
	            column2String += str + "\n";
	        }
            isColumn1 = !isColumn1;
	    }
	    bioLabelColumn1.text = column1String;
	    bioLabelColumn2.text = column2String;
	}

	public void BackButtonPushed()
	{
		// Ignored while a list build is running; leaving has to wait until it finishes.
		if (_loadingFreeAgents)
		{
			return;
		}
		DestroyExistingSlots();
		GetComponent<Panel_Base>().HideAndShowTop("TeamManager");
	}
	
	public void ScrollPlayerSelected(int playerID)
	{
		LoadActiveFreeAgent(playerID);
	}
	
	public void BuyPlayer()
	{
	    // Nothing happens when cash is short; otherwise a confirm dialogue names the agent and
	    // cost, with "Confirm" passed as the action name.
	    if (AccountController.Instance.HasEnoughCash(_activeFreeAgent.Attributes.Cost))
	    {
	        PanelController2.Instance.ShowConfirmDialogue(gameObject,
                                                          "Purchase Player",
                                                          "Purchase "
                                                          + _activeFreeAgent.Attributes.FirstName
                                                          + " "
                                                          + _activeFreeAgent.Attributes.LastName
                                                          + " For "
                                                          + _activeFreeAgent.Attributes.Cost,		                                                                          
	                                                      "CANCEL", "BUY", "Confirm");          
	    }
	}
	
    public void Confirm()
    {
        AudioController.Play("Unlocked");
	    // Cash is taken before the copy, using the cost of the preview agent, which is still
	    // loaded at this point.
	    AccountController.Instance.CashWithdrawl(_activeFreeAgent.Attributes.Cost);
        var newPlayerID = CopyFreeAgentToPlayers();
        string movementDestination = "Bench";
        // The result only chooses the wording of the notification: Active Roster or Bench.
        var hasRoomOnActiveRoster = UIMenuController_TeamManager2.AutoMoveFromBenchToActive(PlayerFileManagement.GetTeamActivePlayerIDs(),PlayerFileManagement.GetTeamBenchPlayerIDs());
        
        if (hasRoomOnActiveRoster)
        {
            movementDestination = "Active Roster";
        }    
        // The name is read here, before UnloadActivePlayer clears _activeFreeAgent further down.
        Messenger.ReportNotification((_activeFreeAgent.Attributes.FirstName + " " + _activeFreeAgent.Attributes.LastName + " ADDED TO YOUR " + movementDestination).ToUpper());
        
          		
		// The bought player is unloaded before the cull previews the next one.
		var purchasedPlayerID = _activeFreeAgent.Attributes.PlayerID;
		UnloadActivePlayer();  
		CullPurchasedPlayerFromAvailableList(purchasedPlayerID);
        UpdateFreeAgents();
    }

    /// <summary>
    /// Saves the agent's attributes as a new player tied to the current career and team, and
    /// returns the new ID. The free-agent record, found through the agent's PlayerID, is linked to
    /// the new player when its status is 3 and deleted otherwise.
    /// </summary>
    private int CopyFreeAgentToPlayers()
    {
        var newPlayerID = PlayerFileManagement.SaveNewPlayerData(_activeFreeAgent.Attributes._attributes);

        PlayerFileManagement.SetPlayerInt("nStatus", 2, newPlayerID);
        var faID = PlayerFileManagement.GetFreeAgentInt("nFreeAgentID", _activeFreeAgent.Attributes.PlayerID);
        PlayerFileManagement.SetPlayerInt("nCareerID", Career.Instance.CareerID, newPlayerID);
        PlayerFileManagement.SetPlayerInt("nTeamID", Career.Instance.CareerTeamID, newPlayerID);
        
        var faStatus = PlayerFileManagement.GetFreeAgentInt("nStatus", faID);
        if ( faStatus == 3)
        {
            PlayerFileManagement.SetPlayerInt("nFreeAgentID", faID, newPlayerID);    
        }
        else
        {
            var deleteSQL = "DELETE FROM FreeAgents WHERE nFreeAgentID = " + faID;
            var sqlDelete = new SQLiteQuery(DB.Instance.db, deleteSQL);
            sqlDelete.Step();
            sqlDelete.Release();
        }
        
        return newPlayerID;
    }	
    
	private void UpdateMetersAndLabels()
	{
        // Without a preview agent, every label and meter keeps its previous value.
        if (_activeFreeAgent == null)
        {
            return;
        }
		var fp_Attr = _activeFreeAgent.Attributes;

		playerName.text = fp_Attr.FirstName.ToUpper() + " " + fp_Attr.LastName.ToUpper();
        speedMeter.SetMeters(fp_Attr._attributes._speed, fp_Attr._attributes._speedP, 0.0f, true);
        // Meter labels show the value divided by ten and floored; for example, a speed of 87 reads
        // 8.
        speedMeter.meterValueLabel.text = (Mathf.Floor(fp_Attr._attributes._speed * 0.1f)).ToString();
		
		strengthMeter.SetMeters(fp_Attr._attributes._strength, fp_Attr._attributes._strengthP, 0.0f, true);
		strengthMeter.meterValueLabel.text = (Mathf.Floor(fp_Attr._attributes._strength * 0.1f)).ToString();
		// Only receiver, QB and defender positions set the position label and the third meter; any
		// other position leaves them as they were for the previous agent.
		if (fp_Attr.Position == FP_PlayerAttributes.Positions.Receiver1 || fp_Attr.Position == FP_PlayerAttributes.Positions.Receiver2 || fp_Attr.Position == FP_PlayerAttributes.Positions.Receiver3 )
		{
			playerPosition.text = "RECEIVER";
            catchOrThrowMeter.SetMeters(fp_Attr._attributes._catch, fp_Attr._attributes._catchP, 0.0f, true);
			catchOrThrowMeter.meterValueLabel.text = (Mathf.Floor(fp_Attr._attributes._catch * 0.1f)).ToString();
			catchOrThrowMeter.meterLabel.text = "CATCH";
		}
		if ( fp_Attr.Position == FP_PlayerAttributes.Positions.QB)
		{
			playerPosition.text = "QUARTERBACK";
            catchOrThrowMeter.SetMeters(fp_Attr._attributes._throwPower, fp_Attr._attributes._throwPowerP, 0.0f, true);
			catchOrThrowMeter.meterValueLabel.text = (Mathf.Floor(fp_Attr._attributes._throwPower * 0.1f)).ToString();
			catchOrThrowMeter.meterLabel.text = "THROW PWR";
		}
		if (fp_Attr.Position == FP_PlayerAttributes.Positions.DB1 || fp_Attr.Position == FP_PlayerAttributes.Positions.DB2 || fp_Attr.Position == FP_PlayerAttributes.Positions.DB3 || fp_Attr.Position == FP_PlayerAttributes.Positions.LB )
		{
			playerPosition.text = "DEFENDER";
            catchOrThrowMeter.SetMeters(fp_Attr._attributes._tackle, fp_Attr._attributes._tackleP, 0.0f, true);
			catchOrThrowMeter.meterValueLabel.text = (Mathf.Floor(fp_Attr.Tackle * 0.1f)).ToString();
			catchOrThrowMeter.meterLabel.text = "TACKLE";
		}
	    if (statsWheel != null)
	    {
	        statsWheel.SetStatsWheelValue((int)fp_Attr.Overall, false);
	    }


        // Formats with thousands separators, so 12500 becomes "12,500". Both cost labels get the
        // same text because only one of their panels is shown.
        string costTxt = string.Empty + _activeFreeAgent.Attributes.Cost.ToString("#,###");
		costLabel.text = costTxt;
        lockedCostLabel.text = costTxt;
	    
	    UpdateBioColumnLabels();
	    playerLevelLabel.text = PlayerLevelText();
	    playerPotentialLabel.text = PlayerPotentialText();
	    var isLocked = false;
	    lockedButtomMessage.text = "UNLOCKED AT LEVEL " + fp_Attr._attributes._minAvailForSale;
		// Locked only when status is 3 and the unlock level is above the career level. For
		// example, unlock level 5 locks the agent at career level 3 but not at career level 5.
		if (fp_Attr._attributes._status == 3 && fp_Attr._attributes._minAvailForSale > Career.Instance.CareerLevel) 
		{
			isLocked = true;
		}
        // A locked agent disables buying and swaps the normal cost panel for the locked one.
        purchaseButton.interactable = isLocked ? false : true;
        costLabel.rectTransform.parent.gameObject.SetActive(isLocked ? false : true);
        lockedCostLabel.rectTransform.parent.gameObject.SetActive(isLocked ? true : false);
	}

}
