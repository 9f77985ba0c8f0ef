/*
 * Runs the post-game summary panel and, in a second mode, the stats view opened during play. On
 * first start or any re-enable it fills the stats rows, team names, scores and bonus labels from
 * the stats tracker, score keeper and prize singletons, then sets HUD and menu bar visibility for
 * the active mode. The level and round found while filling the game data are kept in fields for
 * leaderboard reporting and the leaderboard button. Leaving goes through Done, which picks the
 * next panel by game type and may show an interstitial ad for normal games.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using DG.Tweening;

public class UIMenuController_GameSummary2 : UIMenuController_Base {

	/// <summary>
	/// The Android back key, the header layout and the bonus labels all branch on this mode.
	/// </summary>
	public enum ControllerModes : int{
		GameSummary = 0,
		InGameStats = 1
	}


	// Prefab Variables
	public UI_StatsRow2 QBPassRow, QBRushRow, xRecRow, yRecRow, zRecRow;
	public TextMeshProUGUI WinLoseLabel, Team1ScoreLabel, Team2ScoreLabel, Team1NameLabel, Team2NameLabel;
	public TextMeshProUGUI PostGameCashBonusLabel, QBRatingBonusLabel, TouchDownsBonusLabel, PassingYardsBonusLabel, BalancedAttactBonusLabel, BalancedAttactDescriptionLabel, TotalBonusLabel, levelRoundLabel;
	public TextMeshProUGUI removeAdsPrice;
	public GameObject statsNavGroup, gameSummaryGroup, earnCashButton, sharePanel, EveryplayButton, removeAdsButton;
	/// <summary>
	/// Set when the rewarded bonus-cash ad is requested from this panel, so Done skips the
	/// interstitial; reset on every enable.
	/// </summary>
	public bool adViewed;
	/// <summary>
	/// When true, live game data is not read: Done and CheckAndShowReview use a loss and game type
	/// 1, and the earn-cash button skips its win and pref checks.
	/// </summary>
	public bool testPanelMode;
	public ControllerModes currentControllerMode;
	/// <summary>
	/// Only GetLevelAndRound sets these, and only for tournament games; zero blocks leaderboard
	/// reporting.
	/// </summary>
	private int _gameLevel = 0, _gameRound = 0;
	/// <summary>
	/// Unity calls OnEnable before Start on the first activation, so this flag lets Start do the
	/// first setup and OnEnable handle later re-enables.
	/// </summary>
	private bool _started = false;
	private StatsTracker _stats;


	private void Start () {
		StartOrEnable();
	}

	private void OnEnable () {
		// Start may get called after this.
		if (_started) {
			StartOrEnable();
		}
	}

	/// <summary>
	/// DisplayGameData must run before DisplayBonuses, because GetLevelAndRound sets the level and
	/// round that ReportLeaderboardScore checks. Both are zeroed first so values from an earlier
	/// showing don't carry over.
	/// </summary>
	private void StartOrEnable(){
		_started=true;
		_gameLevel=0;
		_gameRound=0;
		_stats = StatsTracker.Instance;
		StartCoroutine("DelayUnloadResources");


		adViewed=false;

		if (!testPanelMode) {
			DisplayStats();
			DisplayGameData();
			DisplayBonuses();
		}

		// Need to hide/show HUD and game panels
		// GS Mode: Turn off HUD, enable menu bar
		// InGame Stats Mode: turn off menu bar, enable HUD
		PanelController2.Instance.HidePanel("Skip");
		DisplayHeader (true);
		// might need to hide/show ads button on remove ads data change.
		UpdateDisplayForAdFreeButton ();

	}

	private void OnDisable(){

	}

	private void Update () {
		HandleAndroidNavigation();
	}


	/// <summary>
	/// The stats view resumes play through StatsDone, while the summary leaves through Done.
	/// </summary>
	private void HandleAndroidNavigation(){
		if (GT_Helpers.CheckForAndroidBackKey()) {
			if (currentControllerMode == ControllerModes.InGameStats) {
				StatsDone();
			} else {
				Done();
			}
        }
	}

	private IEnumerator DelayUnloadResources(){
		yield return new WaitForSeconds(.2f);
		SceneScript_Base.UnloadUnusedResources();
	}
	

	/// <summary>
	/// isVisible only matters in summary mode, where it flips the menu bar and HUD. Stats mode
	/// leaves the HUD shown but not interactable and hides the earn-cash and replay buttons.
	/// </summary>
	private void DisplayHeader(bool isVisible){
		if (currentControllerMode == ControllerModes.GameSummary) {
			PanelController2.Instance.SetHUDVisible(!isVisible, false);
			PanelController2.Instance.SetMenuBarVisible(isVisible);
			statsNavGroup.SetActive(false);
			gameSummaryGroup.SetActive(true);

			UIMenuController_TopMenuBar2.FindAndSetMenuBarTitle("GAME SUMMARY");

			CheckEveryplayButtonEnabled();
			SetEarnCashButtonVisible(true);
		} else {
			PanelController2.Instance.SetHUDInteractable(false);
			statsNavGroup.SetActive(true);
			gameSummaryGroup.SetActive(false);
			SetEarnCashButtonVisible(false);
			EveryplayButton.SetActive(false);
		}
	}

  
	/// <summary>
	/// The QB fills two rows, one with passing figures and one with rushing figures.
	/// </summary>
	private void DisplayStats(){
		UpdatePassingStats(QBPassRow, _stats.QB);
		UpdateReceivingStats(xRecRow, _stats.xWR);
		UpdateReceivingStats(yRecRow, _stats.yWR);
		UpdateReceivingStats(zRecRow, _stats.zWR);
		UpdateRushingStats(QBRushRow, _stats.QB);
	}

	
	private void DisplayGameData(){

		levelRoundLabel.text = GetLevelAndRound();
		Team1NameLabel.text = Team_Offense.Instance.TeamName.ToUpper();
		Team2NameLabel.text = Team_Defense.Instance.TeamName.ToUpper();
		Team1ScoreLabel.text = ScoreKeeper_Base.Instance.CurrentScore.ToString();
		Team2ScoreLabel.text = ScoreKeeper_Base.Instance.ScoreToBeat.ToString();
	}
	
	/// <summary>
	/// Besides building the label, this stores the tournament level and round in the fields. For
	/// example, type 1 at level 4, round 2 returns "LEVEL 4 ROUND 2". Other game types leave both
	/// fields at zero.
	/// </summary>
	private string GetLevelAndRound(){
        int gameID = StatsTracker.Instance.StatsGameID;
		GT_Game gameData = new GT_Game(gameID);
		
		if (gameData.GameType == 1) {
			int tourneyID = gameData.TourneyID;
			int levelForTourney = TourneyFileManager.GetTourneyLevelFromID(tourneyID);
			_gameLevel = levelForTourney;
			int round = TourneyFileManager.TourneyRoundFromBracketSlot(gameData.TourneyBracketSlot);
			_gameRound = round;
			return ("Level " + levelForTourney.ToString() + " Round " + round.ToString()).ToUpper();
		}else if (gameData.GameType == 2) {
			return "TUTORIAL GAME";
		}else{
			return "GAME NOT DEFINED";
		}
	}
	
	
	/// <summary>
	/// A win needs CurrentScore strictly above ScoreToBeat, so a tie reads "YOU LOST". The total
	/// label is counted up by AnimateTotalBonus_CR rather than set here. Stats mode puts "---" in
	/// every bonus label.
	/// </summary>
	private void DisplayBonuses(){
		if (currentControllerMode == ControllerModes.GameSummary) {
			WinLoseLabel.gameObject.SetActive(true);
			bool didWin = ScoreKeeper_Base.Instance.CurrentScore > ScoreKeeper_Base.Instance.ScoreToBeat;
			WinLoseLabel.text = (didWin)? "YOU WON!" : "YOU LOST";
			PostGameCashBonusLabel.text = GamePrizes.Instance.PostGameCashBonus().ToString();
			StartCoroutine(AnimateBonuses_CR());
			StartCoroutine (AnimateTotalBonus_CR (GamePrizes.Instance.TotalBonus()));

			QBRatingBonusLabel.text= GamePrizes.Instance.QBRatingBonus().ToString();
			PassingYardsBonusLabel.text=GamePrizes.Instance.YardBonus().ToString();
			TouchDownsBonusLabel.text=GamePrizes.Instance.TouchdownBonus().ToString();
			BalancedAttactBonusLabel.text=GamePrizes.Instance.BalancedAttackBonus().ToString();

			ReportLeaderboardScore ();
		}else{
			// Blank out in these cases
			string fakeString = "---";
			WinLoseLabel.gameObject.SetActive(false);
			PostGameCashBonusLabel.text=fakeString;
			TotalBonusLabel.text=fakeString;
			QBRatingBonusLabel.text=fakeString;
			PassingYardsBonusLabel.text=fakeString;
			TouchDownsBonusLabel.text=fakeString;
			BalancedAttactBonusLabel.text=fakeString;
		}


		
		// The threshold comes from stored prefs, defaulting to 3, which gives "Balanced Attack ( 3
		// REC / WR )".
		int threshold = RCPrefs.GetEncryptedInt("BalancedAttackThreshold",3);
		BalancedAttactDescriptionLabel.text= "Balanced Attack ( " + threshold + " REC / WR )";
	}

	/// <summary>
	/// The button is hidden once the product is owned. Otherwise the price label keeps its earlier
	/// text whenever no localized price comes back.
	/// </summary>
	public void UpdateDisplayForAdFreeButton(){
		if(InAppPurchaseController.HasBeenPurchased("gt2_unlimited_energy")){
			removeAdsButton.SetActive(false);
		}else{
			// Have to update the local pricing info every time in case the price label is null
			string localizedPrice = InAppPurchaseController.GetLocalizedPriceString("gt2_unlimited_energy");
			if(!string.IsNullOrEmpty(localizedPrice)){
				removeAdsPrice.text = localizedPrice;
			}
			removeAdsButton.SetActive(true);
		}
	}
	
	/// <summary>
	/// Only tournament games from round 3 on are reported. Levels below 10 are zero-padded: level 7
	/// gives "gt2_lb_07" and level 12 gives "gt2_lb_12".
	/// </summary>
	private void ReportLeaderboardScore () {
		if (_gameLevel < 1) {
			return;
		}
		if (_gameRound < 3) {
			return;
		}

		string leaderboardID = "gt2_lb_";
		if (_gameLevel < 10) {
			leaderboardID += "0";
		}
		leaderboardID += _gameLevel.ToString();

		long totalBonus = GamePrizes.Instance.TotalBonus ();


		GT_Achievements.ReportScore(totalBonus,leaderboardID);
	}



	public void TestAnimations(){
		StartCoroutine(AnimateBonuses_CR());
		StartCoroutine (AnimateTotalBonus_CR (1200f));
	}
	
	/// <summary>
	/// Restarts the DOTween tweens with id "GameSummaryBonus" together with the bonus sounds.
	/// </summary>
	private IEnumerator AnimateBonuses_CR(){
		DOTween.Restart("GameSummaryBonus");
		PlayBonusAudio();
		yield return null;
	}

	private void PlayBonusAudio(){
		// GetComponentsInChildren without arguments returns only active UIPlayAudio components,
		// including any on this object.
		UIPlayAudio[] bonusPlayAudios = GetComponentsInChildren<UIPlayAudio>();
		foreach(UIPlayAudio thePlayer in bonusPlayAudios){
			thePlayer.Play();
		}
	}
	
	/// <summary>
	/// After a one-second wait, lerp progress grows by half a unit per second, so the count takes
	/// about two seconds. With a total of 1200, one second in shows "600". The review prompt comes
	/// only after counting ends.
	/// </summary>
	private IEnumerator AnimateTotalBonus_CR(float prizeTotal){
		
		yield return new WaitForSeconds(1f);
		float animateValue = 0.0f;
		float currentCashValue = 0;
		float speed = .5f;
		while (animateValue < 1.0f) {
			animateValue += Time.deltaTime*speed;
			currentCashValue = Mathf.Lerp(0,prizeTotal,animateValue);;
			TotalBonusLabel.text = string.Format ("{0:n0}", currentCashValue);
			yield return null;
		}
		TotalBonusLabel.text = string.Format ("{0:n0}", prizeTotal);
		yield return null;
		CheckAndShowReview();
	}
	
	
	/// <summary>
	/// Yard figures are rounded to whole numbers. A null stats entry returns early and leaves the
	/// row's earlier text.
	/// </summary>
	private void UpdateReceivingStats(UI_StatsRow2 row, PlayerGameStats gameStats){
		if (gameStats == null) {
			return;
		}
		row.playerColumn.text = gameStats.player.Attributes.LastName.ToUpper();
		row.column1.text = gameStats.receptions.ToString();
		row.column2.text = Mathf.Round(gameStats.receivingYards).ToString();
		row.column3.text = gameStats.receivingTDs.ToString();
		row.column4.text = Mathf.Round(gameStats.longestReception).ToString();
		row.column5.text = Mathf.Round(gameStats.yardsAfterCatch).ToString();
	}
	
	/// <summary>
	/// Column 1 reads as completions/attempts, e.g. "14/22". Touchdowns and rating come from the
	/// tracker as a whole, not from this player's entry.
	/// </summary>
	private void UpdatePassingStats(UI_StatsRow2 row, PlayerGameStats gameStats){
		if (gameStats == null) {
			return;
		}
		row.playerColumn.text = gameStats.player.Attributes.LastName.ToUpper();
		row.column1.text = gameStats.completions.ToString() + "/" + gameStats.attempts.ToString();
		row.column2.text = Mathf.Round(gameStats.passingYards).ToString();
		row.column3.text = _stats.PassingTouchDowns.ToString();
		row.column4.text = gameStats.interceptions.ToString();
		row.column5.text = string.Format("{0:F1}", _stats.QBRating());
	}
	
	private void UpdateRushingStats(UI_StatsRow2 row, PlayerGameStats gameStats){
		
		if (gameStats == null) {
			return;
		}
		
		row.playerColumn.text = gameStats.player.Attributes.LastName.ToUpper();
		row.column1.text = gameStats.rushingAttempts.ToString();
		
		row.column2.text = Mathf.Round(gameStats.rushingYards).ToString();
		row.column3.text = gameStats.rushingTDs.ToString();
		row.column4.text = Mathf.Round(gameStats.longestRush).ToString();
		
		
		// Yards per carry is shown with one decimal, such as "4.3".
		row.column5.text = string.Format("{0:F1}", gameStats.YPC);
	}
	
	/// <summary>
	/// A review prompt appears only after a win; in test mode didWin stays false, so none appears.
	/// </summary>
	public void CheckAndShowReview(){
		bool didWin = false;
		int gameType = 1;
		if (!testPanelMode) {
			didWin = ScoreKeeper_Base.Instance.CurrentScore > ScoreKeeper_Base.Instance.ScoreToBeat? true: false;
			GT_Game currentGame = new GT_Game(SceneScript_Base.Instance.ActiveGame.GameID);
			gameType = currentGame.GameType;
		}
		if (didWin) {
			ReviewApp_Controller.ShowReviewPrompt ();
		}
	}
	
	/// <summary>
	/// Type 1 goes to GameModes, with an interstitial only if one is available and no rewarded ad
	/// was watched here. Type 2 runs the tutorial hand-off. Any other type goes to TeamManager as a
	/// loss, with the ad step on.
	/// </summary>
	public void Done(){
		bool didWin = false;
		int gameType = 1;

		if (!testPanelMode) {
			didWin = ScoreKeeper_Base.Instance.CurrentScore > ScoreKeeper_Base.Instance.ScoreToBeat? true: false;
			GT_Game currentGame = new GT_Game(SceneScript_Base.Instance.ActiveGame.GameID);
			gameType = currentGame.GameType;
		}

		string targetPanel = "TeamManager";
		if (gameType == 1) {
			targetPanel = "GameModes";
			if (GT_AdController.IsInterstitialAvailable (GT_AdController.gameSummary) && !adViewed) {
				ProceedToNextPanel (targetPanel, didWin);
			} else {
				ProceedToNextPanel (targetPanel, didWin, false);
			}
			
		} else if (gameType == 2) {
			ProceedToNextPanelFromTutorial (targetPanel);
		} else {
			ProceedToNextPanel(targetPanel, false);
		}
	}
	
	
	private void ProceedToNextPanel(string nextPanel, bool didWin, bool showAd=true){
		// So we can add a delay between close and advancement
		
		StartCoroutine(ProceedToNextPanel_CR(nextPanel, didWin, showAd));
	}
	
	/// <summary>
	/// Plays either the interstitial or menu music, hides the turbo panel, and waits one frame. It
	/// then shows the post-game character and starts closing this panel.
	/// </summary>
	private IEnumerator ProceedToNextPanel_CR(string nextPanel, bool didWin, bool showAd=true){
		
		if (showAd) {
			PresentAd();
		} else {
			AudioController.PlayMusic("MenuMusic", .9f, 2f);
		}
		
		// need to reset some things...
		PanelController2.Instance.DisplayTurboPanel(false);
		
		yield return null;
		
		EventController.Instance.DisplayPostGameCharacter (didWin, (testPanelMode) ? true : false);
		
		StartCoroutine(DoneDelay(nextPanel));
	}
	
	/// <summary>
	/// Marks the tutorial as played, shows the Characters panel with the coach dialogue, opens
	/// TeamManager, then closes this panel.
	/// </summary>
	private void ProceedToNextPanelFromTutorial(string nextPanel){
		RCPrefs.SetEncryptedInt("TutorialGamePlayed", 1);
		
		GameObject charactersPanel = PanelController2.Instance.FetchPanelGameObject("Characters");
		UIMenuController_Characters2 characterController = charactersPanel.GetComponent<UIMenuController_Characters2>();
		characterController.GetComponent<Panel_Base>().ShowPanel(false);
		characterController.SetCharacterDialogue(UIMenuController_Characters2.DialogueType.Coach,
		                                        "Now that wasn't so bad, was it?",
		                                        "Let's go meet your 'team'.  A little heads up, They aren't quite as good as those guys.",
		                                        "hide",
		                                        "OK",
		                                        "nothing", 0, this.gameObject
		                                        );
		
		AudioController.PlayMusic("MenuMusic", .9f, 2f);


		PanelController2.Instance.ShowPanel("TeamManager",false);
		StartCoroutine(DoneDelay(nextPanel));
	}
	
	/// <summary>
	/// Returns from the stats view to play: hides this panel and the menu bar, restores the HUD and
	/// its input, and sets Time.timeScale back to 1.
	/// </summary>
	public void StatsDone(){
		
		GetComponent<Panel_Base>().HidePanel();
		PanelController2.Instance.SetMenuBarVisible(false);
		PanelController2.Instance.SetHUDVisible(true, false);
		PanelController2.Instance.SetHUDInteractable(true);
		
		Time.timeScale = 1f;
		
	}
	
	/// <summary>
	/// Switches to the menu state when a scene script exists and fades out music and crowd sounds
	/// before this panel hides 0.65 seconds later.
	/// </summary>
	private IEnumerator DoneDelay(string panelName){
		
		if(SceneScript_Base.DoesExist()){
			SceneScript_Base.Instance.CurrentState = SceneScript_Base.SceneStates.Menus;
		}
		
		AudioController.StopMusic(1.5f);
		AudioController.Stop("CrowdExcited", 3f);
		AudioController.Stop("CrowdDissapointed", 3f);
		PanelController2.Instance.DisplayTurboPanel(false);
		
		yield return new WaitForSeconds(.65f);
		
		GetComponent<Panel_Base>().HidePanel();
	}



	public void HideSharePanelFromGS(){
		if (sharePanel.activeInHierarchy) {
			// DontRequireReceiver stops SendMessage from logging an error when nothing on the
			// share panel handles HideSharePanel.
			sharePanel.SendMessage("HideSharePanel", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void AchievementsPressed(){
		GT_Achievements.ShowAchievements ();
	}

	/// <summary>
	/// With a known tournament level, this opens today's leaderboard for that level; otherwise it
	/// opens the general view.
	/// </summary>
	public void LeaderboardsPressed(){
		if (_gameLevel > 0) {
			GT_Achievements.ShowLeaderBoardsWithTimeScopeAndLeaderboard (GT_Achievements.GT_LeaderboardTimeScope.Today, GT_Achievements.FormatLeaderboardIDStr (_gameLevel));
		} else {
			GT_Achievements.ShowLeaderboard ();
		}
	}

	public void SharePressed(){
		if (sharePanel.activeInHierarchy) {
			HideSharePanelFromGS ();
		} else {
			sharePanel.SetActive (true);
		}
	}

	/// <summary>
	/// The button is hidden before the ad starts, and adViewed makes a later Done skip the
	/// interstitial.
	/// </summary>
	public void EarnCashButtonPressed(){

		SetEarnCashButtonVisible (false);

		adViewed = true;
		
		// will assume answer is yes at this point since so much logic used to determine visibility
		// but may regret this later.
		GT_AdController.ShowIncentivisedAd (GT_AdController.bonusCash);
	}

	public void TurnOffEarnCashButton(){
		SetEarnCashButtonVisible (false);
	}

	/// <summary>
	/// If the product is already owned, the refresh hides the button; otherwise the purchase
	/// starts.
	/// </summary>
	public void RemoveAdsButtonPressed(){
		// It actually means that at some point, the button remained active after the user pressed it.
		if(InAppPurchaseController.HasBeenPurchased("gt2_unlimited_energy")){
			UpdateDisplayForAdFreeButton ();
		}else{
			InAppPurchaseController.PurchaseProduct("gt2_unlimited_energy");
		}
	}

	/// <summary>
	/// In the editor the button always shows. On devices it needs a rewarded ad to be available,
	/// and then it shows in test mode, when the BonusVideoForWinners pref is above 0, or after a
	/// strict loss; a win or a tie hides it.
	/// </summary>
	public void SetEarnCashButtonVisible(bool isVisible){
		if (isVisible) {

			if (Application.isEditor) {
				earnCashButton.SetActive (true);
			} else {

				if (GT_AdController.IsIncentivisedAdAvailable (GT_AdController.bonusCash)) {
					if (testPanelMode) {
						earnCashButton.SetActive (true);
					} else {
						int bonusFlag = RCPrefs.GetEncryptedInt ("BonusVideoForWinners");
						if (bonusFlag > 0) {
							earnCashButton.SetActive (true);
						} else if (ScoreKeeper_Base.Instance.CurrentScore < ScoreKeeper_Base.Instance.ScoreToBeat) {
							earnCashButton.SetActive (true);
						} else {
							earnCashButton.SetActive (false);
						}
					}
				} else {
					earnCashButton.SetActive (false);
				}
			}
		}else {
			earnCashButton.SetActive(false);
		}
	}
	
	private void PresentAd(){
		GT_AdController.ShowInterstitial (GT_AdController.gameSummary);
	}
	
	private IEnumerator AdFinishedDoneDelay(){
		yield return new WaitForSeconds(.3f);
		PanelController.Instance.DisableAllInteractivity(false);
		Debug.Log("GS-ADFINISHED DELAY");
		Done();
	}

	/// <summary>
	/// The replay button shows only when a recording exists and Everyplay is active.
	/// </summary>
	private void CheckEveryplayButtonEnabled(){
		if (!GT_EveryplayController.Instance.IsReplayAvailable) {
			EveryplayButton.SetActive(false);
		}else if (!GT_EveryplayController.IsEveryplayActive ()) {
			EveryplayButton.SetActive(false);
		} else {
			EveryplayButton.SetActive(true);
		}
	}

	public void EveryplayButtonPressed(){
		if (GT_EveryplayController.Instance.IsReplayAvailable) {
			GT_EveryplayController.ShowLastRecording();
		}
	}
}
