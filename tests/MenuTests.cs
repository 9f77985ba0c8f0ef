/*
 * Drives the menu panels of the booted host through panel messages, button clicks and direct
 * controller calls, then checks panel visibility, labels and the stored career, team, free-agent
 * and energy data. The helpers read and press the shared Confirm dialogue and test whether a named
 * panel is active. Roster tests first create or check a career, since BenchReceiver writes its
 * player onto Career.Instance's team. Most steps wait a set time after each message so that panel
 * slides and loads finish before anything is asserted.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The menu screens, opened from the host's scene as a user does.
/// </summary>
public class MenuTests : GameTest
{
	/// <summary>
	/// Looks up a child of the Confirm panel by name and returns the text of the first TextMeshPro
	/// label under it; the true argument lets a label on an inactive object be read too.
	/// </summary>
	static string DialogueText(string child)
	{
		Transform t = PanelController2.Instance.FetchPanelGameObject("Confirm").transform.Find(child);
		return t.GetComponentInChildren<TextMeshProUGUI>(true).text;
	}

	/// <summary>
	/// Invokes the button's onClick listeners directly, with no pointer event, so they run even
	/// when the button is hidden or not interactable.
	/// </summary>
	static void Press(string dialogueButton)
	{
		PanelController2.Instance.FetchPanelGameObject("Confirm").transform.Find(dialogueButton).GetComponent<Button>().onClick.Invoke();
	}

	/// <summary>
	/// activeInHierarchy rather than activeSelf: a panel counts as shown only when it and every
	/// parent are active.
	/// </summary>
	static bool Shown(string panelName)
	{
		return PanelController2.Instance.FetchPanelGameObject(panelName).activeInHierarchy;
	}

	[Fact]
	public void ShowMakesCurrentAndDismissesThePreviousAndTheConfirmDialogueCancels()
	{
		Boot();
		Assert.True(Shown("MainMenu") && Shown("TopMenuBar"));

		// HideAndShowRight hides the sending panel and slides the named one in while the top menu
		// bar stays up; the zero anchoredPosition shows the slide has ended at rest after the
		// one-second wait.
		Do("send Panel-MainMenu HideAndShowRight Settings", "wait 1");
		Assert.True(Shown("Settings") && Shown("TopMenuBar"));
		Assert.False(Shown("MainMenu"));
		Assert.Equal(Vector2.zero, Controller<RectTransform>("Settings").anchoredPosition);
		Do("send Panel-Settings HideAndShowLeft MainMenu", "wait 1");
		Assert.True(Shown("MainMenu") && Shown("TopMenuBar"));
		Assert.False(Shown("Settings"));

		// Short of cash, the dialogue offers the store; its left button cancels.
		Assert.False(AccountController.Instance.HasEnoughCash(AccountController.Instance.Cash + 1));
		// The run gives the dialogue opened by the failed cash check time to appear before its
		// right-hand caption is read.
		Run(0.5f);
		Assert.Equal("GET CASH", DialogueText("ButtonR"));
		Press("ButtonL");
		Run(1f);
		// Neither Confirm nor Store may be active afterwards; this is what tells the cancel apart
		// from taking the store offer.
		Assert.False(Shown("Confirm") || Shown("Store"));
		Assert.True(Shown("MainMenu"));
	}

	[Fact]
	public void PlaybookListsPlaysByLengthAndTheUnlockAllPurchaseUnlocksThem()
	{
		Boot();
		Career.Instance.CreateNewCareer(1, false);
		Do("send Panel-MainMenu HideAndShowRight TeamManager", "wait 2", "send Panel-TeamManager ShowPlayMenu", "wait 1");
		UIMenuController_Plays2 playbook = Controller<UIMenuController_Plays2>("Playbook");
		PlayPreview2[] previews = playbook.playPanelRoot.GetComponentsInChildren<PlayPreview2>();

		// Previews 1 to 3 hold the first three plays of the short list; in a new career SHORT 2 is
		// open and SHORT 3 locked.
		Assert.Equal(new[] { "SHORT 1", "SHORT 2", "SHORT 3" }, new[] { previews[1], previews[2], previews[3] }.Select(pp => pp.playNameLabel.text));
		Assert.False(previews[2].lockedGroup.activeSelf);
		Assert.True(previews[3].lockedGroup.activeSelf);
		// The same preview objects are reused: showing the medium or long list rewrites their
		// labels instead of making new previews.
		playbook.ShowMediumPlaybook(true);
		Assert.Equal("MEDIUM 1", previews[1].playNameLabel.text);
		playbook.ShowLongPlaybook(true);
		Assert.Equal("LONG 2", previews[2].playNameLabel.text);

		// Unpaid, the purchase leaves the plays locked.
		Do("send Panel-Playbook PurchasePlaybook", "wait 1");
		Assert.True(previews[3].lockedGroup.activeSelf);

		// The billing stand-in never pays: the test marks the product paid and reports it as the billing would.
		PlayerPrefs.SetString("SIS_purchased", "gt2_playbook_all");
		GameObject.Find("IAPManager").GetComponent<SIS.IAPListener>().HandleSuccessfulPurchase("gt2_playbook_all");
		Assert.False(previews[3].lockedGroup.activeSelf);
		// Play 35 is loaded through OffensivePlaybook, so the expected PlayStatus of 2 checks the
		// unlock beyond the preview objects; the unlock button's Layout child must also be hidden.
		Assert.Equal(2, OffensivePlaybook.LoadOffensivePlay(35).PlayStatus);
		Assert.False(playbook.unlockPlaysButton.transform.Find("Layout").gameObject.activeSelf);
	}

	/// <summary>
	/// Picks a receiver with RandomReceiver and writes the current career ID, its team ID and
	/// nStatus 2 onto him, so he joins that career's team; the tests then look for him as the bench
	/// player by the returned ID.
	/// </summary>
	static int BenchReceiver(Career career)
	{
		int playerID = PlayerFileManagement.RandomReceiver(1, 2, 1);
		PlayerFileManagement.SetPlayerInt("nCareerID", career.CareerID, playerID);
		PlayerFileManagement.SetPlayerInt("nTeamID", career.CareerTeamID, playerID);
		PlayerFileManagement.SetPlayerInt("nStatus", 2, playerID);
		return playerID;
	}

	/// <summary>Boots the scene and opens the team manager from the main menu (the career is created on first run).</summary>
	static void OpenTeamManager()
	{
		Boot();
		// The two-second wait covers the slide and the coach dialogue a new career shows on the
		// team manager; tests that go on send that dialogue's OK first.
		Do("send Panel-MainMenu HideAndShowRight TeamManager", "wait 2");
	}

	[Fact]
	public void TeamManagerSwapMovesABenchPlayerToTheActiveRoster()
	{
		OpenTeamManager();
		// A fourth receiver joins the active roster, as a purchase does, and one waits on the bench.
		BenchReceiver(Career.Instance);
		UIMenuController_TeamManager2.AutoMoveFromBenchToActive(PlayerFileManagement.GetTeamActivePlayerIDs(), PlayerFileManagement.GetTeamBenchPlayerIDs());
		int benchID = BenchReceiver(Career.Instance);
		// Leaving for the main menu and coming back rebuilds the team manager from storage; the
		// sequence assert then checks the slots follow the active IDs in the same order.
		Do("send Panel-TeamManager HideAndShowRight MainMenu", "wait 1", "send Panel-MainMenu HideAndShowRight TeamManager", "wait 2");
		UIMenuController_TeamManager2 teamManager = Controller<UIMenuController_TeamManager2>("TeamManager");
		// Child 1 of the slot root is used as the receiver slot; its player ID is kept to check
		// that he ends up on the bench.
		UITeamPlayerSlot2 receiverSlot = teamManager.playerSlotsRoot.GetChild(1).GetComponent<UITeamPlayerSlot2>();
		int receiverID = receiverSlot.slotPlayerID;
		Assert.Equal(PlayerFileManagement.GetTeamActivePlayerIDs(), teamManager.playerSlotsRoot.GetComponentsInChildren<UITeamPlayerSlot2>().Select(slot => slot.slotPlayerID));

		// Cancelled while its thumbnails load, the swap list unloads the models it loaded so far.
		int models = Object.FindObjectsOfType<FP_PlayerAttributes>().Length;
		receiverSlot.SlotPressed();
		// A single frame step, so Cancel is called just after the swap list has begun loading.
		Do("frame");
		teamManager.swapPlayerController.Cancel();
		Run(0.5f);
		Assert.Equal(models, Object.FindObjectsOfType<FP_PlayerAttributes>().Length);

		// Pressed again and given two seconds, the swap list is filled; Single throws if the bench
		// receiver is listed more or fewer than once.
		receiverSlot.SlotPressed();
		Run(2f);
		UI_ScrollPlayerSlot benchSlot = teamManager.swapPlayerController.scrollSlotRoot.GetComponentsInChildren<UI_ScrollPlayerSlot>().Single(slot => slot.playerID == benchID);
		// Upper-cased because the team manager's slot label shows the name in capitals, which the
		// comparison below relies on.
		string benchName = benchSlot.nameTMP.text.ToUpper();
		benchSlot.PlayerButtonSelected();
		Run(0.5f);
		Assert.Contains(benchID, PlayerFileManagement.GetTeamActivePlayerIDs());
		Assert.Equal(new List<int> { receiverID }, PlayerFileManagement.GetTeamBenchPlayerIDs());
		Assert.Equal(benchName, receiverSlot.nameLabel.text);
		Assert.False(teamManager.swapPlayerController.gameObject.activeSelf);
	}

	[Fact]
	public void TheSwapWorksWithThreePlayersOnTheActiveRoster()
	{
		OpenTeamManager();
		int benchID = BenchReceiver(Career.Instance);
		UIMenuController_TeamManager2 teamManager = Controller<UIMenuController_TeamManager2>("TeamManager");
		// The team manager is not reopened after the bench receiver is written, yet the swap list
		// built on this press must still list him.
		teamManager.playerSlotsRoot.GetChild(1).GetComponent<UITeamPlayerSlot2>().SlotPressed();
		Run(2f);
		teamManager.swapPlayerController.scrollSlotRoot.GetComponentsInChildren<UI_ScrollPlayerSlot>().Single(slot => slot.playerID == benchID).PlayerButtonSelected();
		// The swap replaces one active player instead of adding one, so the count stays at three.
		Assert.Equal(3, PlayerFileManagement.GetTeamActivePlayerIDs().Count);
		Assert.Contains(benchID, PlayerFileManagement.GetTeamActivePlayerIDs());
	}

	[Fact]
	public void FreeAgencyBuysAPlayerWithCash()
	{
		OpenTeamManager();
		Do("send Panel-TeamManager FreeAgencyButtonPressed", "wait 3");
		UIMenuController_FreeAgency2 freeAgency = Controller<UIMenuController_FreeAgency2>("FreeAgency");
		// The first listed agent is taken, skipping quarterbacks and agents whose stored nStatus
		// is 3; his cost and the team size are read first so the changes can be checked
		// afterwards.
		UI_ScrollPlayerSlot agentSlot = freeAgency.scrollSlotRoot.GetComponentsInChildren<UI_ScrollPlayerSlot>()
			.First(slot => slot.playerPosition != FP_PlayerAttributes.Positions.QB && PlayerFileManagement.GetFreeAgentInt("nStatus", slot.playerID) != 3);
		int agentID = agentSlot.playerID;
		int cost = PlayerFileManagement.GetFreeAgentInt("nCost", agentID);
		int teamSize = PlayerFileManagement.GetTeamPlayerIDs().Count;

		agentSlot.PlayerButtonSelected();
		Assert.Equal(agentSlot.nameTMP.text.ToUpper(), freeAgency.playerName.text);
		// Cash is set to the cost plus 100, so a purchase that charges exactly the stored cost
		// leaves 100: a cost of 45000 gives 45100, then 100.
		AccountController.Instance.Cash = cost + 100;
		freeAgency.BuyPlayer();
		Assert.Equal("Purchase Player", DialogueText("Title"));
		// BuyPlayer opens the Purchase Player dialogue; the player is bought when its right button
		// is pressed, and two seconds are run for the roster and the list to update.
		Press("ButtonR");
		Run(2f);
		Assert.Equal(100, AccountController.Instance.Cash);
		Assert.Equal(teamSize + 1, PlayerFileManagement.GetTeamPlayerIDs().Count);
		// The bought player joins the active roster, making four, and drops out of the free-agent
		// list.
		Assert.Equal(4, PlayerFileManagement.GetTeamActivePlayerIDs().Count);
		Assert.DoesNotContain(agentID, freeAgency.scrollSlotRoot.GetComponentsInChildren<UI_ScrollPlayerSlot>().Select(slot => slot.playerID));
	}

	[Fact]
	public void FreeAgencyBuyingTheLastAgentListsTheNewAgentsOnce()
	{
		OpenTeamManager();
		// Every free agent except ID 4 is deleted, so buying that agent leaves the stored pool
		// empty before the list is rebuilt.
		DB.Execute("DELETE FROM FreeAgents WHERE nFreeAgentID <> 4");
		AccountController.Instance.Cash = 100000;
		// The coach dialogue's OK is sent before free agency opens, and the purchase is confirmed
		// through the Confirm panel's right button.
		Do("send Panel-Characters ButtonRPressed", "send Panel-TeamManager FreeAgencyButtonPressed", "wait 3",
			"send Slot(Clone)-4 PlayerButtonSelected", "send Panel-FreeAgency BuyPlayer", "click Panel-Confirm/ButtonR", "wait 3");
		UIMenuController_FreeAgency2 freeAgency = Controller<UIMenuController_FreeAgency2>("FreeAgency");
		// The true argument includes inactive slots, so a hidden duplicate also fails the equality
		// with RetrieveCombinedFreeAgents.
		List<int> listed = freeAgency.scrollSlotRoot.GetComponentsInChildren<UI_ScrollPlayerSlot>(true).Select(slot => slot.playerID).ToList();
		Assert.Equal(FreeAgency.RetrieveCombinedFreeAgents(), listed);
		// Exactly one FP_Controller_Base may remain in the scene once the list is rebuilt.
		Assert.Single(Object.FindObjectsOfType<FP_Controller_Base>());
	}

	[Fact]
	public void EquipSavesTheTeamUniformAndABoughtPackUnlocksItsUniforms()
	{
		Boot();
		Career.Instance.CheckForAndCreateCareer(); // as opening the team manager first does
		Do("send Panel-MainMenu HideAndShowRight Uniforms", "wait 1");
		UIMenuController_Uniforms uniforms = Controller<UIMenuController_Uniforms>("Uniforms");
		Assert.Equal("CURRENT UNIFORM", uniforms.previewText.text);

		// Thumbnail child 2 of the starter pack is pressed and equipped, and the team must then
		// store uniform 3.
		uniforms.thumbGrid.GetChild(2).GetComponent<UI_UniformThumbnail>().ThumbnailPressed();
		Assert.True(uniforms.equipButton.activeSelf);
		uniforms.EquipUniform();
		Assert.Equal(3, new GT_Team(Career.Instance.CareerTeamID).Uniform);
		WithCommaDecimals(() => Assert.Equal(0.8f, GT_Uniform.LoadUniform(3).BaseUpperC.r)); // its colours read alike on any device

		// In a pack not yet bought, pressing a thumbnail previews it but offers no equip button.
		uniforms.NextPack();
		Assert.Equal("UNIFORM PACK #1", uniforms.packName.text);
		uniforms.thumbGrid.GetChild(0).GetComponent<UI_UniformThumbnail>().ThumbnailPressed();
		Assert.False(uniforms.equipButton.activeSelf);
		Assert.Equal("LOCKED", uniforms.previewText.text);

		PlayerPrefs.SetString("SIS_purchased", "gt2_uniform_pack_1"); // as a paid purchase records it
		// The listener is called while the uniforms panel is open, so the open panel must update
		// at once: the equip button returns and the unlock message shows.
		GameObject.Find("IAPManager").GetComponent<SIS.IAPListener>().HandleSuccessfulPurchase("gt2_uniform_pack_1");
		Assert.True(uniforms.equipButton.activeSelf);
		Assert.True(uniforms.packUnlockedMessage.gameObject.activeSelf);

		// Reopened, it shows the starter pack again; previewing another player releases the one shown.
		Do("send Panel-Uniforms HideAndShowLeft MainMenu", "wait 1", "send Panel-MainMenu HideAndShowRight Uniforms", "wait 1");
		Assert.Equal("STARTER PACK", uniforms.packName.text);
		// One preview out, one in: the count taken here must still match after the new preview has
		// had a tenth of a second to load.
		int loaded = Object.FindObjectsOfType<FP_Controller_Base>().Length;
		uniforms.SetPreviewPlayer(PlayerFileManagement.GetTeamActivePlayerIDs()[1]);
		Run(0.1f);
		Assert.Equal(loaded, Object.FindObjectsOfType<FP_Controller_Base>().Length);
	}

	[Fact]
	public void BracketShowsTheLevelsGamesAndLaunchesTheNextOneBehindTheEnergyGate()
	{
		Boot();
		Career career = Career.Instance;
		career.CheckForAndCreateCareer(); // as opening the team manager first does
		Do("send Panel-MainMenu HideAndShowRight GameModes", "wait 1");
		UIMenuController_GameModes2 gameModes = Controller<UIMenuController_GameModes2>("GameModes");
		Assert.Equal(1, gameModes.mapController.CurrentMapLevel);
		Assert.Equal("Career Progress - Level 1 of 16", gameModes.roundLevelLabel.text);

		// ChangeBracket(1) opens the tourney view; its first slot must name the two teams of the
		// lowest game ID in that tourney, read from the Games table and upper-cased as the slots
		// show them.
		gameModes.ChangeBracket(1);
		UIMenuController_Tourney2 tourney = gameModes.tourneyController;
		UI_TourneySlot2[] slots = tourney.GetComponentsInChildren<UI_TourneySlot2>(true);
		GT_Game first = new GT_Game(DB.QueryInt("SELECT nGameID FROM Games WHERE nTourneyID = ? ORDER BY nGameID", "nGameID", tourney.GetTourneyIDFromDB()));
		Assert.Equal(new GT_Team(first.Team1).TeamName.ToUpper(), slots[0].topName.text);
		Assert.Equal(new GT_Team(first.Team2).TeamName.ToUpper(), slots[0].bottomName.text);
		Assert.Equal("LEVEL 1/ROUND 1", tourney.tourneyLevelAndRound.text.ToUpper());
		Assert.Equal("PLAY NOW!", tourney.startButton.GetComponentInChildren<TextMeshProUGUI>().text);

		// Energy is drained one step at a time until CanPlay is false, so the launch below meets
		// the energy gate whatever the starting charge.
		while (EnergyController.Instance.CanPlay())
		{
			EnergyController.Instance.IncrementDrain();
		}
		// Blocked, the launch leaves GameModes up under the Recharge panel and never reaches
		// GameLoading.
		tourney.LaunchTournament();
		Run(1f);
		Assert.True(Shown("Recharge") && Shown("GameModes"));
		Assert.False(Shown("GameLoading"));

		// A full refill shows as 5 charges in the top-bar test below, so the 4 charges asserted
		// after this launch mean it spent one; the database must also hold one game with
		// nGameStatus 1 for this career.
		EnergyController.Instance.FillEnergyMax();
		tourney.LaunchTournament();
		Run(0.5f);
		Assert.True(Shown("GameLoading"));
		Assert.False(Shown("GameModes"));
		Assert.Equal(new GT_Team(first.Team1).TeamName.ToUpper(), Controller<UIMenuController_GameLoading2>("GameLoading").teamOneLabel.text);
		Assert.Equal(1, DB.QueryInt("SELECT COUNT(*) AS n FROM Games WHERE nGameStatus = 1 AND nCareerID = ?", "n", career.CareerID));
		Assert.Equal(4, DB.QueryInt("SELECT nCharges AS n FROM Energy", "n"));
	}

	[Fact]
	public void TheTopMenuBarShowsTheEnergySpentAndFilled()
	{
		Boot();
		UI_Energy2 display = GameObject.Find("Panel-TopMenuBar/Energy").GetComponent<UI_Energy2>();
		// DrainEnergy takes the display from 5 charges to 4 with an empty fill bar, and
		// RefillEnergy brings back 5 with a full bar; the short waits let the display refresh.
		Do("send QA DrainEnergy", "wait 0.1");
		Assert.Equal("4", display.chargesLabel.text);
		Assert.Equal(0f, display.energyFill.fillAmount, 2);
		Do("send QA RefillEnergy", "wait 0.1");
		Assert.Equal("5", display.chargesLabel.text);
		Assert.Equal(1f, display.energyFill.fillAmount);
	}

	[Fact]
	public void CoachDialogueShowsACareerEventOnceAndClosesOnOK()
	{
		OpenTeamManager();
		UIMenuController_Characters2 characters = Controller<UIMenuController_Characters2>("Characters");
		Assert.True(Shown("Characters"));
		// A new career opens the team manager with the welcome coach dialogue, which offers only
		// its OK button.
		Assert.Equal("Welcome, rookie", characters.headerLabel.text);
		Assert.False(characters.buttonL.gameObject.activeSelf);
		Assert.Equal("OK", characters.buttonR.GetComponentInChildren<TextMeshProUGUI>().text);

		Do("send Panel-Characters ButtonRPressed", "wait 1");
		Assert.False(Shown("Characters"));
		// Leaving and reopening the team manager after OK must not bring the dialogue back.
		Do("send Panel-TeamManager HideAndShowRight MainMenu", "wait 1", "send Panel-MainMenu HideAndShowRight TeamManager", "wait 2");
		Assert.True(Shown("TeamManager"));
		Assert.False(Shown("Characters"));
	}

	[Fact]
	public void SettingsKeepAToggleAndASliderAndTheEmergencyBracketResetWorksOncePerLaunch()
	{
		Boot();
		Career.Instance.CheckForAndCreateCareer(); // as opening the team manager first does
		// The toggle, quality and music messages go straight to the settings panel and nothing is
		// saved by hand, so whatever survives Simulation.Reset is what the panel stored itself.
		Do("send Panel-MainMenu HideAndShowRight Settings", "wait 1", "send Panel-Settings VibrateToggle false",
			"send Panel-Settings QualitySettingsChanged 2", "send Panel-Settings MusicVolumeChange 0.5");

		// A restart keeps them.
		Simulation.Reset();
		Boot();
		Career career = Career.Instance;
		Do("send Panel-MainMenu HideAndShowRight Settings", "wait 1");
		UIMenuController_Settings2 settings = Controller<UIMenuController_Settings2>("Settings");
		Assert.False(settings.vibrateSlot.GetComponentInChildren<Toggle>().isOn);
		Assert.Equal(2f, settings.qualitySlot.GetComponentInChildren<Slider>().value);
		Assert.Equal(0.5f, settings.musicSlot.GetComponentInChildren<Slider>().value);
		// Quality level 2 is labelled (Simple), and vibration off is kept as DisableVibrate 1 in
		// the encrypted prefs.
		Assert.Equal("(Simple)", settings.qualityLevelTMP.text);
		Assert.Equal(1, RCPrefs.GetEncryptedInt("DisableVibrate"));

		int tourneyID = TourneyFileManager.TourneyID(1);
		// Simulating the player's game and updating the tourney status leaves at least one game
		// with a winner, which the reset must clear.
		TourneyFileManager.SimulatePlayerGame(1, career.CareerTeamID);
		TourneyFileManager.UpdateTourneyStatus(1, career.CareerID, career.CareerTeamID);
		int playedGames = DB.QueryInt("SELECT COUNT(*) AS n FROM Games WHERE nTourneyID = ? AND nGameWinner > 0", "n", tourneyID);
		Assert.True(playedGames > 0);
		// The first reset asks for confirmation and, after ButtonR, leaves no game with a winner
		// in that tourney; a second call in the same launch reports that the brackets are already
		// reset.
		settings.EmergencyBracketReset();
		Assert.Equal("RESET ALL ACTIVE BRACKETS", DialogueText("Title"));
		Press("ButtonR");
		Run(0.5f);
		Assert.Equal(0, DB.QueryInt("SELECT COUNT(*) AS n FROM Games WHERE nTourneyID = ? AND nGameWinner > 0", "n", TourneyFileManager.TourneyID(1)));
		settings.EmergencyBracketReset();
		Assert.Equal("BRACKETS ALREADY RESET!", DialogueText("Title"));

		// After another reset and a boot through the preloader the reset is offered again, so the
		// once-only limit lasts for one launch, not for the stored career.
		Simulation.Reset(); // the next launch
		Program.Boot("Preloader");
		Run(3f);
		Do("send Panel-MainMenu HideAndShowRight Settings", "wait 1", "send Panel-Settings EmergencyBracketReset");
		Assert.Equal("RESET ALL ACTIVE BRACKETS", DialogueText("Title"));
	}

	[Fact]
	public void FreeAgencyHidesTheTeamManagerAndItsBackShowsTheRosterReadAnew()
	{
		OpenTeamManager();
		Do("send Panel-Characters ButtonRPressed", "send Panel-TeamManager FreeAgencyButtonPressed", "wait 3");
		Assert.False(Shown("TeamManager"));
		// Agent 4 is bought and Back is pushed; the team manager must then show four slots and
		// hide its add-player slot, so it read the roster anew.
		Do("send Slot(Clone)-4 PlayerButtonSelected", "send Panel-FreeAgency BuyPlayer", "click Panel-Confirm/ButtonR", "wait 2", "send Panel-FreeAgency BackButtonPushed", "wait 2");
		UIMenuController_TeamManager2 teamManager = Controller<UIMenuController_TeamManager2>("TeamManager");
		Assert.Equal(4, teamManager.playerSlotsRoot.GetComponentsInChildren<UITeamPlayerSlot2>().Length);
		Assert.False(teamManager.addPlayerSlot.activeSelf || Shown("FreeAgency"));
		Do("send Panel-TeamManager FreeAgencyButtonPressed", "wait 1");
		// Opening free agency again must slide its panel fully back to rest.
		Assert.Equal(Vector2.zero, Controller<RectTransform>("FreeAgency").anchoredPosition);
	}

	[Fact]
	public void PlaybookBackShowsTheTeamManager()
	{
		Boot();
		Career.Instance.CreateNewCareer(1, false);
		// BackToTeamManager must show the team manager at its resting position, not only hide the
		// playbook.
		Do("send Panel-MainMenu HideAndShowRight TeamManager", "wait 2", "send Panel-TeamManager ShowPlayMenu", "wait 1", "send Panel-Playbook BackToTeamManager", "wait 1");
		Assert.False(Shown("Playbook"));
		Assert.True(Shown("TeamManager"));
		Assert.Equal(Vector2.zero, Controller<RectTransform>("TeamManager").anchoredPosition);
	}

	[Fact]
	public void InfoClosesToTheMainMenu()
	{
		Boot();
		Do("send Panel-MainMenu HideAndShowRight Info", "wait 1", "send Panel-Info CloseInfoPanel", "wait 1");
		Assert.False(Shown("Info"));
		Assert.True(Shown("MainMenu"));
	}

	[Fact]
	public void ADialogueWithoutButtonTextsShowsItsOwnLabels()
	{
		Boot();
		// The dialogue opened here passes no button texts, so the Confirm buttons keep their own
		// captions, CANCEL and OK.
		Do("send Panel-MainMenu HideAndShowRight Settings", "wait 1", "send Panel-Settings EmergencyBracketReset");
		Assert.Equal("CANCEL", DialogueText("ButtonL"));
		Assert.Equal("OK", DialogueText("ButtonR"));
	}
}
