using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Panel manager of the uGUI menus. Panels are the Panel_Base objects named "Panel-&lt;name&gt;" under
/// the UI root, addressed by the short name ("TeamManager", "Store", ...). Showing a panel makes it the
/// current one and dismisses the previous, unless it is an overlay.
/// </summary>
public class PanelController2 : MonoBehaviour
{
	static PanelController2 _instance;
	Panel_Base _currentPanel;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	#region Panels
	public GameObject FetchPanelGameObject(string panelName)
	{
		return GT_Helpers.FindInactiveObject(Settings.UIRoot, "Panel-" + panelName);
	}

	public Panel_Base FetchPanelByName(string panelName)
	{
		GameObject panel = FetchPanelGameObject(panelName);
		if (panel == null)
		{
			Debug.LogError("Hey, we are missing Panel: " + panelName);
			return null;
		}
		return panel.GetComponent<Panel_Base>();
	}

	public void ShowPanel(string panelName, bool animate = true)
	{
		ShowPanel(panelName, animate ? Vector2.down : Vector2.zero);
	}

	/// <summary>Shows a panel coming in from the given side (zero: at once); the previous one leaves the other way.</summary>
	internal void ShowPanel(string panelName, Vector2 from)
	{
		Panel_Base panel = FetchPanelByName(panelName);
		if (panel == null)
		{
			return;
		}
		if (!panel.overlay)
		{
			if (_currentPanel != null && _currentPanel != panel)
			{
				_currentPanel.SlideOut(-from);
			}
			_currentPanel = panel;
		}
		panel.SlideIn(from);
	}

	public void HidePanel(string panelName, bool animate = true)
	{
		Panel_Base panel = FetchPanelByName(panelName);
		if (panel == null)
		{
			return;
		}
		if (panel == _currentPanel)
		{
			_currentPanel = null;
		}
		panel.HidePanel(animate);
	}

	/// <summary>Shows or hides a panel without touching the current one.</summary>
	void SetOverlayVisible(string panelName, bool visible, bool animate = false)
	{
		Panel_Base panel = FetchPanelByName(panelName);
		if (panel == null)
		{
			return;
		}
		if (visible)
		{
			panel.ShowPanel(animate);
		}
		else
		{
			panel.HidePanel(animate);
		}
	}
	#endregion

	#region Dialogues
	/// <summary>
	/// Fills the "Confirm" panel (children Title, Message, ButtonL, ButtonR). The left button sends
	/// Cancel, the right one functionName (default Confirm) to the target; both close the dialogue.
	/// Button texts not given are the dialogue's own, CANCEL and OK.
	/// </summary>
	public void ShowConfirmDialogue(GameObject target, string title, string message, string buttonTextL = "CANCEL", string buttonTextR = "OK", string functionName = null)
	{
		Panel_Base dialogue = FetchPanelByName("Confirm");
		if (dialogue == null)
		{
			return;
		}
		dialogue.ShowPanel(true);
		Transform root = dialogue.transform;
		root.Find("Title").GetComponent<TextMeshProUGUI>().text = title;
		root.Find("Message").GetComponent<TextMeshProUGUI>().text = message;
		SetDialogueButton(dialogue, root.Find("ButtonL"), buttonTextL, target, "Cancel");
		SetDialogueButton(dialogue, root.Find("ButtonR"), buttonTextR, target, functionName ?? "Confirm");
	}

	void SetDialogueButton(Panel_Base dialogue, Transform buttonRoot, string text, GameObject target, string functionName)
	{
		buttonRoot.GetComponentInChildren<TextMeshProUGUI>().text = text;
		Button button = buttonRoot.GetComponent<Button>();
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(() =>
		{
			dialogue.HidePanel(false);
			if (target != null)
			{
				target.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
			}
		});
	}

	public void ShowGameSummaryPanel(UIMenuController_GameSummary2.ControllerModes mode, bool animate)
	{
		Panel_Base panel = FetchPanelByName("GameSummary");
		panel.GetComponent<UIMenuController_GameSummary2>().currentControllerMode = mode;
		panel.ShowPanel(animate);
	}

	public void ShowCollectBonusPanel(UIMenuController_CollectBonus.BonusTypes type)
	{
		Panel_Base panel = FetchPanelByName("CollectBonus");
		panel.GetComponent<UIMenuController_CollectBonus>().bonusType = type;
		panel.ShowPanel(true);
	}

	/// <summary>The intro graphic shows the name of the offense or the defense team; nothing when the scene has none.</summary>
	public void IntroTeamPanel(bool visible, bool isOffense)
	{
		GameObject panel = FetchPanelGameObject("IntroTeam");
		if (panel == null)
		{
			return;
		}
		panel.SetActive(visible);
		if (visible)
		{
			string teamName = isOffense ? Team_Offense.Instance.TeamName : Team_Defense.Instance.TeamName;
			panel.GetComponentInChildren<TextMeshProUGUI>().text = teamName.ToUpper();
		}
	}
	#endregion

	#region Bars, HUD and input
	public void SetMenuBarVisible(bool visible)
	{
		SetOverlayVisible("TopMenuBar", visible);
	}

	public void SetHUDVisible(bool visible, bool animate)
	{
		SetOverlayVisible("HUD", visible, animate);
		SetOverlayVisible("TurboMeter", visible, animate);
	}

	public void SetHUDInteractable(bool interactable)
	{
		foreach (Selectable control in FetchPanelGameObject("HUD").GetComponentsInChildren<Selectable>())
		{
			control.interactable = interactable;
		}
	}

	public void DisplayTurboPanel(bool show)
	{
		SetOverlayVisible("TurboMeter", show);
	}

	/// <summary>A full-screen panel over everything that catches all touches.</summary>
	public void Blocker(bool on)
	{
		SetOverlayVisible("Blocker", on);
	}

	public void DisableAllInteractivity(bool disable)
	{
		Blocker(disable);
	}
	#endregion

	#region On-screen texts
	/// <summary>Opens the on-screen texts panel and has it show a text; nothing when the scene has no such panel.</summary>
	void ShowOnScreenText(Action<UIMenuController_OnScreenText> show)
	{
		GameObject panel = FetchPanelGameObject("OnScreenText");
		if (panel != null)
		{
			panel.SetActive(true);
			show(panel.GetComponent<UIMenuController_OnScreenText>());
		}
	}

	public void OpenAndShowActionText(string text, Vector3 worldPos)
	{
		ShowOnScreenText(onScreen => onScreen.ShowActionText(text, worldPos));
	}

	public void ShowTouchdownText()
	{
		ShowOnScreenText(onScreen => onScreen.ShowTouchdown());
	}

	public void ShowSuddenDeathText()
	{
		ShowOnScreenText(onScreen => onScreen.ShowSuddenDeath());
	}

	public void ShowTimeOutText()
	{
		ShowOnScreenText(onScreen => onScreen.ShowTimeOut());
	}

	public void ShowFirstDownText()
	{
		ShowOnScreenText(onScreen => onScreen.ShowFirstDown());
	}

	public void ShowFailedConversionText()
	{
		ShowOnScreenText(onScreen => onScreen.ShowFailedConversion());
	}

	public void ShowInterceptionText()
	{
		ShowOnScreenText(onScreen => onScreen.ShowInterception());
	}

	public void ShowSafetyText()
	{
		ShowOnScreenText(onScreen => onScreen.ShowSafety());
	}
	#endregion

	#region Singleton
	public static PanelController2 Instance
	{
		get
		{
			if (!_instance)
			{
				PanelController2[] controllers = FindObjectsOfType(typeof(PanelController2)) as PanelController2[];
				if (controllers.Length > 0)
				{
					_instance = controllers[0];
				}
			}
			if (_instance == null)
			{
				GameObject go = new GameObject("__PanelController2");
				_instance = go.AddComponent<PanelController2>();
			}
			return _instance;
		}
	}
	#endregion
}
