/*
 * Runs the launch sequence from Start. It starts menu music, shows the menu bar, waits for the
 * splash fade, then waits one more frame. It then applies the stored quality and audio settings.
 * Two seconds later, it writes two player costs read from RCPrefs into the free-agent records.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameplaySceneLaunch : MonoBehaviour {

    public GameObject splashFaderGroup;

    private IEnumerator Start () {

    	AudioController.PlayMusic("MenuMusic");
        PanelController.Instance.SetMenuBarVisible(true);

    	yield return StartCoroutine(FadeSplashScreen_CR());

        yield return null;
        UpdatePersistentSettings();
		SubscribeToPushNotifications();

		StartCoroutine(UpdatePlayerPricesFromRCPrefs_CR());
	}
	
	void FadeSplashScreen() {
		StartCoroutine(FadeSplashScreen_CR());
	}

	private IEnumerator FadeSplashScreen_CR() {
		
		// With no fader group, the 1.2-second wait is skipped and launch continues at once.
		if (splashFaderGroup == null) {
			yield break;
		}
		
		splashFaderGroup.SetActive(true);
		splashFaderGroup.SendMessage("FadeSplashScreen", SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(1.2f);
		splashFaderGroup.SetActive(false);
	}
	
	void UpdatePersistentSettings() {
        UpdateQualitySettings();
        FP_AudioEvents.SetVolumeFromPrefs();
    }
	
	void SubscribeToPushNotifications () {
	}
	
	static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive) {

	}

	private IEnumerator UpdatePlayerPricesFromRCPrefs_CR() {
		yield return new WaitForSeconds(2.0f);

		// The defaults of 40000 apply when no stored value exists. The last argument picks which
		// free agent (1 or 2) gets the cost.
		int kaepernickCost = RCPrefs.GetEncryptedInt("ColinKaepernickCost", 40000);
		PlayerFileManagement.SetFreeAgentInt("nCost", kaepernickCost, 1);

		int dezCost = RCPrefs.GetEncryptedInt("DezBryantCost", 40000);
		PlayerFileManagement.SetFreeAgentInt("nCost", dezCost, 2);
	}

	void UpdateQualitySettings() {
		int defaultSetting = 1; // Fast
		int qualitySettingNum = RCPrefs.GetEncryptedInt("QualitySettings", defaultSetting);
		
		// Stored values outside 0–3 are clamped; for example, 7 becomes level 3.
		qualitySettingNum = Mathf.Clamp(qualitySettingNum, 0, 3);
		QualitySettings.SetQualityLevel(qualitySettingNum);
	}
}
