using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The menu screens, each driven through its real controller with the scene-held objects it touches
/// (panels under "UI Root", labels, buttons) made here.
/// </summary>
public class MenuTests : GameTest
{
	/// <summary>Records the dialogue callback it receives.</summary>
	public class DialogueTarget : MonoBehaviour
	{
		public string received;
		void Confirm() { received = "Confirm"; }
		void Cancel() { received = "Cancel"; }
		void Buy() { received = "Buy"; }
	}

	#region Scene helpers
	static Transform Root()
	{
		GameObject root = GameObject.Find("UI Root") ?? new GameObject("UI Root", typeof(RectTransform), typeof(Canvas));
		return root.transform;
	}

	/// <summary>A UI object (RectTransform) under the parent, or under the UI root.</summary>
	static GameObject UI(string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent ?? Root(), false);
		go.SetActive(active);
		return go;
	}

	static T Add<T>(string name, Transform parent = null) where T : Component
	{
		return UI(name, parent).AddComponent<T>();
	}

	static TextMeshProUGUI Label(Transform parent, string name = "Label")
	{
		return Add<TextMeshProUGUI>(name, parent);
	}

	static Button Button(Transform parent, string name)
	{
		Button button = Add<Button>(name, parent);
		Label(button.transform);
		return button;
	}

	/// <summary>An inactive panel "Panel-&lt;name&gt;" with its Panel_Base.</summary>
	static GameObject Panel(string name, bool overlay = false)
	{
		GameObject panel = UI("Panel-" + name, null, false);
		panel.AddComponent<Panel_Base>().overlay = overlay;
		return panel;
	}

	/// <summary>A screen: its controller on an inactive panel, wired before the panel is first shown.</summary>
	static T Screen<T>(string name, Action<T> wire) where T : Component
	{
		T controller = Panel(name).AddComponent<T>();
		wire(controller);
		return controller;
	}

	static GameObject ConfirmDialogue()
	{
		GameObject dialogue = Panel("Confirm", true);
		Label(dialogue.transform, "Title");
		Label(dialogue.transform, "Message");
		Button(dialogue.transform, "ButtonL");
		Button(dialogue.transform, "ButtonR");
		return dialogue;
	}

	static string DialogueText(string child)
	{
		Transform t = PanelController2.Instance.FetchPanelGameObject("Confirm").transform.Find(child);
		return t.GetComponentInChildren<TextMeshProUGUI>(true).text;
	}

	static void Press(string dialogueButton)
	{
		PanelController2.Instance.FetchPanelGameObject("Confirm").transform.Find(dialogueButton).GetComponent<Button>().onClick.Invoke();
	}

	static bool Shown(string panelName)
	{
		return PanelController2.Instance.FetchPanelGameObject(panelName).activeInHierarchy;
	}
	#endregion

	[Fact]
	public void J3_ShowMakesCurrentAndDismissesThePreviousAndConfirmCallsBack()
	{
		GameObject mainMenu = Panel("MainMenu");
		GameObject teamManager = Panel("TeamManager");
		Panel("TopMenuBar", true);
		ConfirmDialogue();
		PanelController2 panels = PanelController2.Instance;

		panels.ShowPanel("MainMenu", false);
		panels.SetMenuBarVisible(true);
		panels.ShowPanel("TeamManager");
		Run(1f);
		Assert.True(teamManager.activeSelf && Shown("TopMenuBar"));
		Assert.False(mainMenu.activeSelf);
		Assert.Equal(Vector2.zero, teamManager.GetComponent<RectTransform>().anchoredPosition);

		teamManager.GetComponent<Panel_Base>().HideAndShowRight("MainMenu");
		Run(1f);
		Assert.True(mainMenu.activeSelf && Shown("TopMenuBar"));
		Assert.False(teamManager.activeSelf);

		DialogueTarget target = new GameObject("target").AddComponent<DialogueTarget>();
		panels.ShowConfirmDialogue(target.gameObject, "TITLE", "Message", "NO", "YES", "Buy");
		Assert.Equal("YES", DialogueText("ButtonR"));
		Press("ButtonR");
		Assert.Equal("Buy", target.received);
		Assert.False(Shown("Confirm"));

		panels.ShowConfirmDialogue(target.gameObject, "TITLE", "Message");
		Press("ButtonR");
		Assert.Equal("Confirm", target.received);
		panels.ShowConfirmDialogue(target.gameObject, "TITLE", "Message");
		Press("ButtonL");
		Assert.Equal("Cancel", target.received);
		Assert.True(mainMenu.activeSelf);
	}

	static void PlayPreview(Transform parent)
	{
		PlayPreview2 preview = Add<PlayPreview2>("Play", parent);
		preview.playNameLabel = Label(preview.transform);
		preview.lockedGroup = UI("Locked", preview.transform);
		preview.highlight = UI("Highlight", preview.transform);
		preview.diagram = UI("Diagram", preview.transform).transform;
	}

	[Fact]
	public void J9_PlaybookListsPlaysByLengthAndTheUnpaidUnlockLeavesThemLocked()
	{
		UIMenuController_Plays2 playbook = Screen<UIMenuController_Plays2>("Playbook", p =>
		{
			p.playPanelRoot = UI("Plays", p.transform).transform;
			for (int i = 0; i < 4; i++)
			{
				PlayPreview(p.playPanelRoot);
			}
			p.statsButton = UI("Stats", p.transform);
			p.backButton = UI("Back", p.transform);
			p.EveryplayButton = UI("Replay", p.transform);
			UI("Layout", p.EveryplayButton.transform);
			p.unlockPlaysButton = Add<Button>("Unlock", p.transform).gameObject;
			UI("Layout", p.unlockPlaysButton.transform);
			p.flipLightText = UI("FlipLight", p.transform);
			p.flipDarkText = UI("FlipDark", p.transform);
			p.shortToggle = Add<Toggle>("Short", p.transform).gameObject;
			p.mediumToggle = Add<Toggle>("Medium", p.transform).gameObject;
			p.longToggle = Add<Toggle>("Long", p.transform).gameObject;
			p.priceLabel = Label(p.transform);
		});
		PanelController2.Instance.ShowPanel("Playbook");
		PlayPreview2[] previews = playbook.playPanelRoot.GetComponentsInChildren<PlayPreview2>();

		Assert.Equal(new[] { "SHORT 1", "SHORT 2", "SHORT 3" }, new[] { previews[1], previews[2], previews[3] }.Select(pp => pp.playNameLabel.text));
		Assert.False(previews[2].lockedGroup.activeSelf);
		Assert.True(previews[3].lockedGroup.activeSelf);
		playbook.ShowMediumPlaybook(true);
		Assert.Equal("MEDIUM 1", previews[1].playNameLabel.text);
		playbook.ShowLongPlaybook(true);
		Assert.Equal("LONG 2", previews[2].playNameLabel.text);

		playbook.PurchasePlaybook();
		Run(1f);
		playbook.ForceUpdatePlaysAfterPurchase();
		Assert.True(previews[3].lockedGroup.activeSelf);
		Assert.Equal(0, OffensivePlaybook.LoadOffensivePlay(3).PlayStatus);
		Assert.True(playbook.unlockPlaysButton.transform.Find("Layout").gameObject.activeSelf);
	}
}
