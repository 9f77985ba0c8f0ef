/*
 * Gives test UI buttons direct access to panels, energy, cash, music, notifications and ads, each
 * method making one call on a shared controller. The two pause methods differ only when unpausing:
 * PauseMusic resumes only if the controller reports music as paused, while PauseMusicNoCheck
 * always calls UnpauseMusic with 0.5.
 */
using UnityEngine;

public class UIMenuConttoller_TestUI : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	public void ShowPanel(string panelToShow){
		PanelController2.Instance.ShowPanel(panelToShow);
	}

	public void ShowGameSummaryEndGame(){
		PanelController2.Instance.ShowGameSummaryPanel(UIMenuController_GameSummary2.ControllerModes.GameSummary, true);
		// Opens the end-of-game summary and hides the team manager behind it.
		PanelController2.Instance.HidePanel("TeamManager", false);
	}

	public void ShowGameSummaryStats(){
		PanelController2.Instance.ShowGameSummaryPanel(UIMenuController_GameSummary2.ControllerModes.InGameStats, true);
	}

    public void ShowHezapSuite() {
        Heyzap.HeyzapAds.ShowMediationTestSuite();
    }

	public void RefillEnergy(){
		EnergyController.Instance.FillEnergyMax();
	}

	public void DrainEnergy(){
		EnergyController.Instance.IncrementDrain();
	}

	public void AddCash(){
		// Adds a fixed 5000 to the account's cash on each press.
		AccountController.Instance.AddCash(5000);
	}

	public void HidePanel(string panelToHide){
		PanelController2.Instance.HidePanel(panelToHide);
	}

	public void BonusPrizeVideo(){
		PanelController2.Instance.ShowCollectBonusPanel(UIMenuController_CollectBonus.BonusTypes.Video);
	}
	
	public void BonusPrizeDaily(){
		PanelController2.Instance.ShowCollectBonusPanel(UIMenuController_CollectBonus.BonusTypes.Daily);
	}

	public void Close(){
		// Deactivates only this object; no panel controller call is made.
		gameObject.SetActive(false);
	}

	public void StartMusic(){
		AudioController.PlayMusic("MenuMusic");
	}
	public void StopMusic(){
		AudioController.StopMusic();
	}

	public void TestNotifications(){
		NotificationsController.TestNotifications();
	}

	public void PauseMusic(bool shouldPause){
		if(shouldPause){
			AudioController.PauseMusic(0.0f);
		}else{
			if(AudioController.IsMusicPaused())
				AudioController.UnpauseMusic(0.5f);
		}
	}
	public void PauseMusicNoCheck(bool shouldPause){
		if(shouldPause){
			AudioController.PauseMusic(0.0f);
		}else{

			AudioController.UnpauseMusic(0.5f);
		}
	}

	public void TestShowOgury(){
		GT_AdController.Instance.ShowOguryAd("default");
	}

	public void ResetOguryDelay(){
	}

	public void LoadInterstitial(){
		GT_AdController.Instance.PreloadGameSummaryAd();
	}

	public void ShowInterstitial(){
		GT_AdController.ShowInterstitial(GT_AdController.gameSummary);
	}

	public void LoadIncentivized(){
		GT_AdController.Instance.PreloadIncentivizedBonusCashAd();
	}

	public void ShowIncentivized(){
		GT_AdController.ShowIncentivisedAd(GT_AdController.bonusCash);
	}
}
