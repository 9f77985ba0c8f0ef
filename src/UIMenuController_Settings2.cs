/*
 * Drives a settings screen: on each entry it starts menu music if none is playing and loads every
 * control from encrypted prefs, audio volumes, platform and availability checks. Toggle, slider
 * and button handlers write changes back to RCPrefs and apply them. Actions that need confirmation
 * record a ConfirmationModes value before opening the shared dialogue, and Confirm runs the action
 * matching that value. On leaving, music is stopped only if this screen started it.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using TMPro;

public class UIMenuController_Settings2 : MonoBehaviour
{
	/// <summary>
	/// Records which dialogue is open so Confirm knows which action the answer belongs to.
	/// </summary>
	public enum ConfirmationModes { None, RestoreIAP, ResetAchievements, EmergencyBracketReset, EmergencyResetUsed, ToggleReplays, ReplaysRemotelyDeactivated }

	public Transform vibrateSlot;
	public Transform shadowsSlot;
	public Transform recordReplaysSlot;
	public Transform replayFaceCamSlot;
	public Transform musicSlot;
	public Transform soundFXSlot;
	public Transform restorePurchasesSlot;
	public Transform resetAchievementsSlot;
	public Transform bracketResetSlot;
	public Transform emailSupportSlot;
	public Transform creditsSlot;
	public Transform creditRoot;
	public Transform qualitySlot;

	private ConfirmationModes _confirmMode;

	public TextMeshProUGUI versionDisplayTMP;
	public TextMeshProUGUI qualityLevelTMP;

	/// <summary>
	/// Unity calls OnEnable before Start on first activation, so this flag stops OnEnable from
	/// running the entry setup before Start does.
	/// </summary>
	bool _started;
	/// <summary>
	/// OnDisable stops the music only when this screen started it, leaving music that was already
	/// playing untouched.
	/// </summary>
	bool _musicWasPlayingOnEntrance;
	/// <summary>
	/// The first GamePlaySFXVolumeChanged call after each entry plays no sample; the flag is set
	/// again on entry and cleared at the end of that call.
	/// </summary>
	private bool _suppressSoundFXOnStart = true;
	
	// Use this for initialization
	void Start()
	{
		StartOrEnable();
	}

	void OnEnable()
	{
		if (_started)
		{
			StartOrEnable();
		}
	}

	void OnDisable()
	{
		if (_musicWasPlayingOnEntrance == false)
		{
			AudioController.StopMusic(1.0f);
		}
	}

	void StartOrEnable()
	{
		_started = true;

		// Music already playing is left as is; otherwise the screen starts the menu music and
		// remembers that it did.
		if (AudioController.IsPlaying("MenuMusic"))      // still default state
		{
			_musicWasPlayingOnEntrance = true;
		}
		else
		{
			_musicWasPlayingOnEntrance = false;
			AudioController.PlayMusic("MenuMusic");
		}

		_suppressSoundFXOnStart = true;
		UpdateEntranceUI();

	}

	void UpdateEntranceUI()
	{
		UpdateVibrateUI();
		UpdateQualitySettingsUI();
		UpdateReplaysUI();
		UpdateReplayFaceCamUI();
		UpdateMusicUI();
		UpdateSoundFXUI();
		UpdateResetAchievementsUI();
		UpdateBracketResetUI();
		UpdateVersionUI();
	}
	void UpdateVibrateUI()
	{
		// The pref stores the disabled state, so any positive value shows the toggle off and 0
		// shows it on.
		bool vibrateOn = RCPrefs.GetEncryptedInt("DisableVibrate") > 0 ? false : true;
		SetChildToggle(vibrateSlot, vibrateOn);
	}

	void UpdateShadowsUI()
	{
		bool shadowsOn = RCPrefs.GetEncryptedInt("DisableShadows") > 0 ? false : true;
		SetChildToggle(shadowsSlot, shadowsOn);
	}

	void UpdateReplaysUI()
	{
		bool showReplaysOn = RCPrefs.GetEncryptedInt("DisableReplaysLocally") > 0 ? false : true;
		bool interactable = true;

		// When replays are unavailable the toggle is forced off, locked and relabelled, while the
		// stored preference is left unchanged.
		if (!GT_EveryplayController.IsEveryplayAvailable())       // IN CASE WE OVERRIDE EVERYPLAY REMOTELY
		{
			showReplaysOn = false;
			interactable = false;
			SetSlotText(recordReplaysSlot, "REPLAYS UNAVAILABLE");
		}
		
		SetChildToggle(recordReplaysSlot, showReplaysOn);
		SetSlotToggleInteractable(recordReplaysSlot, interactable);
	}

	void UpdateReplayFaceCamUI()
	{
		// Unlike vibrate, this pref stores the enabled state, so a positive value shows the toggle
		// on.
		bool replayFacecamOn = RCPrefs.GetEncryptedInt("EnableReplayFacecam") > 0 ? true : false;
		
		bool interactable = true;
		
		if (!GT_EveryplayController.IsFaceCamAvailable())
		{
			replayFacecamOn = false;
			SetSlotText(replayFaceCamSlot, "FACECAM UNAVAILABLE");		
			interactable = false;
		}
		SetChildToggle(replayFaceCamSlot, replayFacecamOn);
		SetSlotToggleInteractable(replayFaceCamSlot, interactable);
	}

	void UpdateMusicUI()
	{
		float musicValue = AudioController.GetCategoryVolume("Music");
		SetSliderValue(musicSlot, musicValue);
	}

	void UpdateSoundFXUI()
	{
		float soundFXValue =   AudioController.GetCategoryVolume("GameplaySFX");
		SetSliderValue(soundFXSlot, soundFXValue);
	}

	void UpdateResetAchievementsUI()
	{
		// The button is enabled on iPhone and disabled on Android; on any other platform it is
		// left as it is.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			SetSlotButtonInteractable(resetAchievementsSlot, true);
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			SetSlotButtonInteractable(resetAchievementsSlot, false);
		}
	}

	void UpdateBracketResetUI()
	{
		// The bracket reset is offered in every game mode except the standard game.
		if (GT_GameModeController.Instance.CurrentGameMode == GT_GameModeController.GameModes.StandardGame)
		{
			SetSlotButtonInteractable(bracketResetSlot, false);
		}
		else
		{
			SetSlotButtonInteractable(bracketResetSlot, true);
		}
	}

	void UpdateVersionUI()
	{
		// Turns the internal version tag into display text; e.g. "GT_1_2_3" becomes "1_2_3" and
		// then "(Version: 1.2.3)".
		string currentVersionString = FirstRunController.currentVersionString.Replace("GT_", string.Empty);
		currentVersionString = "(Version: " + (currentVersionString.Replace("_", ".")) + ")";

		versionDisplayTMP.text = currentVersionString;
	}

	void UpdateQualitySettingsUI()
	{
		// The stored level defaults to 1 and indexes QualitySettings.names, so it must lie within
		// that array; the slider is set to the same index.
		int qualitySettingsValue = RCPrefs.GetEncryptedInt("QualitySettings", 1);

		string[] names = QualitySettings.names;
		qualityLevelTMP.text = "(" + names[qualitySettingsValue] + ")";

		SetSliderValue(qualitySlot, qualitySettingsValue);
	}

	public void VibrateToggle(bool isOn)
	{
		if(isOn)
		{
			RCPrefs.SetEncryptedInt("DisableVibrate", 0);
			// Turning vibration on gives a long vibration as feedback.
			InputController.Instance.StartVibratePhone(InputController.VibrateDurations.Long);
		}
		else
		{
			RCPrefs.SetEncryptedInt("DisableVibrate", 1);
		}
	}

	public void ShadowToggle(bool isOn)
	{
		if(isOn)
		{
			RCPrefs.SetEncryptedInt("DisableShadows", 0);
		}
		else
		{
			RCPrefs.SetEncryptedInt("DisableShadows", 1);
		}
		// The choice is stored in prefs and then applied through Settings.ShadowToggle.
		Settings.ShadowToggle(isOn);
	}

	public void ReplayToggle(bool isOn)
	{
		if (isOn)
		{
			RCPrefs.SetEncryptedInt("DisableReplaysLocally", 0);
		}
		else
		{
			RCPrefs.SetEncryptedInt("DisableReplaysLocally", 1);
		}
	}

	public void ReplayFaceCamToggle(bool isOn)
	{
		if (isOn)
		{
            // If permission is already granted the preference is stored at once. Otherwise the
            // handler is subscribed and permission is requested, and the preference is written
            // only when the answer arrives.
            if (Everyplay.FaceCamIsRecordingPermissionGranted())
            {
                RCPrefs.SetEncryptedInt("EnableReplayFacecam", 1);
            }
            else
            {
                Everyplay.FaceCamRecordingPermission += HandleFaceCamRecordingPermission;
                Everyplay.FaceCamRequestRecordingPermission();

            }
			
		}
		else
		{
			RCPrefs.SetEncryptedInt("EnableReplayFacecam", 0);
		}
	}

	void HandleFaceCamRecordingPermission(bool granted)
	{
		if(granted)
		{

			RCPrefs.SetEncryptedInt("EnableReplayFacecam", 1);
			SetChildToggle(replayFaceCamSlot, true);
		}
		else
		{
			RCPrefs.SetEncryptedInt("EnableReplayFacecam", 0);
			SetChildToggle(replayFaceCamSlot, false);
		}
		// Unsubscribing here makes the handler run once for each permission request.
		Everyplay.FaceCamRecordingPermission -= HandleFaceCamRecordingPermission;

	}

	public void MusicVolumeChange(float vol)
	{
		AudioController.SetCategoryVolume("Music", vol);

		RCPrefs.SetEncryptedFloat("MusicVolume", vol);
		// Marks the volume as user-chosen alongside the stored value.
		RCPrefs.SetEncryptedInt("UsingCusomMusicVolume", 1);

		// Starts the menu music if it isn't playing so the new volume can be heard.
		if(!AudioController.IsPlaying("MenuMusic"))
		{
			AudioController.PlayMusic("MenuMusic");
		}
	}

	public void GamePlaySFXVolumeChanged(float vol)
	{
		// One slider sets the gameplay, menu effects and voice categories to the same volume.
		AudioController.SetCategoryVolume("GameplaySFX", vol);
		AudioController.SetCategoryVolume("MenuSoundFX", vol);
		AudioController.SetCategoryVolume("VO", vol);



        RCPrefs.SetEncryptedInt("UsingCusomGameplaySFX", 1);
        RCPrefs.SetEncryptedFloat("GameplaySFXVolume", vol);

		// After the first call, the Hike sample plays as a preview unless it is already playing,
		// so dragging the slider doesn't stack copies.
		if(!_suppressSoundFXOnStart)
		{
			if(!AudioController.IsPlaying("Hike"))
			{
				AudioController.Play("Hike");		
			}		
		}
		_suppressSoundFXOnStart = false;
	}
	
	public void QualitySettingsChanged(float qualityLevel)
	{
		// The slider value is truncated to a level index, e.g. 2.0 gives level 2.
		int qualityIndex = (int)qualityLevel;
		Debug.Log("Quality Level Changed!!!");

		string[] names = QualitySettings.names;
		qualityLevelTMP.text = (names[qualityIndex]);

		QualitySettings.SetQualityLevel(qualityIndex);	

		RCPrefs.SetEncryptedInt("QualitySettings", qualityIndex);
	}

	public void RestorePurchases()
	{
		// The mode is set before the dialogue opens, so Confirm applies the answer to the restore.
		_confirmMode = ConfirmationModes.RestoreIAP;
		
		string title = "ATTEMPT TO RESTORE";
		string message = "Purchased Playbook\nPurchased Uniforms\nUnlimited Energy/Ad-Free) ";
		
		PanelController2.Instance.ShowConfirmDialogue(gameObject, title, message);
	}

	public void ResetAchievements()
	{
		_confirmMode = ConfirmationModes.ResetAchievements;
		
		PanelController2.Instance.ShowConfirmDialogue(gameObject, "RESET ACHIEVEMENTS", "Are you sure you want to reset your achievements?" +
		                                              "This cannot be undone.");
	}

	public void EmailSupport()
	{
		DB.EmailDatabase();
	}

	public void Credits()
	{
		creditRoot.gameObject.SetActive(true);
	}

	/// <summary>
	/// Runs the action for the recorded mode, then resets the mode to None; the modes with no
	/// action here only close the dialogue.
	/// </summary>
	void Confirm()
	{
		if(_confirmMode == ConfirmationModes.ResetAchievements)
		{
			Debug.Log("RESET ACHIEVEMENTS");
			GT_Achievements.ResetAchievements();
		}

		if (_confirmMode == ConfirmationModes.RestoreIAP)
		{
			InAppPurchaseController.RestorePurchases();
		}

		if (_confirmMode == ConfirmationModes.EmergencyBracketReset)
		{
			EmergencyBracketResetConfirm();
		}

		_confirmMode = ConfirmationModes.None;
	}

	void Cancel()
	{
	}

	public void EmergencyBracketReset()
	{
		// Once the stored flag is 1, a further request shows the already-reset dialogue instead of
		// resetting again.
		if (PlayerPrefs.GetInt("EmergencyBracketReset") == 1)
		{
			EmergencyBracketResetUsed();
			return;
		}
		_confirmMode = ConfirmationModes.EmergencyBracketReset;

		string title = "RESET ALL ACTIVE BRACKETS";
				string message = "Resets all your brackets to the first round.  Use ONLY if brackets are stuck, or you experience difficulties loading a game. Will not effect your progress, players or cash.";
		
		PanelController2.Instance.ShowConfirmDialogue(gameObject, title, message);
	}

	public void EmergencyBracketResetUsed()
	{
		_confirmMode = ConfirmationModes.EmergencyResetUsed;
		
		string title = "BRACKETS ALREADY RESET!";
		string message = "Brackets can only be reset once per launch.";
		
		PanelController2.Instance.ShowConfirmDialogue(gameObject, title, message);
	}


	public void EmergencyBracketResetConfirm()
	{
		StartCoroutine("EmergencyBracketResetConfirm_CR");	

	}
	
	IEnumerator EmergencyBracketResetConfirm_CR()
	{
		// Yielding one frame lets the activity view appear before the reset loop runs.
		GT_ActivityView.ShowBezelActivityViewWithLabel("RESETTING ALL BRACKETS. BE PATIENT");
		
		yield return null;
		
		PanelController2.Instance.Blocker(true);
		// Tourneys 1 through CareerLevel inclusive are reset, e.g. level 3 resets tourneys 1, 2
		// and 3.
		for (int i = 1; i <= Career.Instance.CareerLevel; i++)
		{
			TourneyFileManager.ResetTourney(i);
		}

		PlayerPrefs.SetInt("EmergencyBracketReset", 1);

		GT_ActivityView.HideActivityView();
		PanelController2.Instance.Blocker(false);
	}

	void SetSlotText(Transform parentSlot, string slotText)
	{
		// The first TextMeshProUGUI found on the slot or its children gets the text; a slot
		// without one is left unchanged.
		TextMeshProUGUI toggleText = parentSlot.GetComponentInChildren<TextMeshProUGUI>();

		if(toggleText != null)
		{
			toggleText.text = slotText;
		}
	}

	void SetChildToggle(Transform parentSlot, bool isOn)
	{
		Toggle childToggle = parentSlot.GetComponentInChildren<Toggle>();

		// Setting isOn raises the toggle's onValueChanged when the value changes, so any handler
		// attached to it also runs during UI refresh.
		childToggle.isOn = isOn;
	}

	Toggle GetChildToggle(Transform slot)
	{
		Toggle childToggle = slot.GetComponentInChildren<Toggle>();
		return childToggle;
	}

	float GetSliderValue(Transform slot)
	{
		Slider childSlider = slot.GetComponentInChildren<Slider>();
		return childSlider.value;
	}

	void SetSliderValue(Transform slot, float value)
	{
		Slider childSlider = slot.GetComponentInChildren<Slider>();
		childSlider.value = value;
	}

	void SetSlotToggleInteractable(Transform parentSlot, bool isInteractable)
	{
		Toggle childToggle = parentSlot.GetComponentInChildren<Toggle>();
		childToggle.interactable = isInteractable;
	}

	void SetSlotButtonInteractable(Transform parentSlot, bool isInteractable)
	{
		Button childButton = parentSlot.GetComponentInChildren<Button>();
		childButton.interactable = isInteractable;
	}


}
