using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The Tutorial mode: lesson menu, lesson instructions, the lesson's game and the way back (J28).
/// </summary>
public class TutorialTests : GameTest
{
	#region Scene
	GameObject _ui;

	/// <summary>
	/// What the engine scenes hold that the tutorial touches: cameras, the UI root with the tutorial menu, the
	/// instructions pop-up, the summary and the panels they open, and the mode controller (in Menu mode).
	/// </summary>
	void SetUpScene()
	{
		new GameObject("AudioController", typeof(AudioController), typeof(FP_ManageListeners));
		new GameObject("__MenuControllers", typeof(EnergyController), typeof(AccountController));
		Child(new GameObject("LineOfScrimmageObjects"), "GamePlayCamera", typeof(Camera));
		new GameObject("__GameData", typeof(Settings));
		GameObject ground = new GameObject("GroundPlane", typeof(BoxCollider));
		ground.tag = "GroundPlane";
		ground.transform.position = new Vector3(0f, -0.5f, 0f);
		ground.GetComponent<BoxCollider>().size = new Vector3(120f, 1f, 240f);
		_ui = new GameObject("UI Root");
		foreach (string name in new[] { "MainMenu", "HUD", "TeamManager", "TurboMeter", "Skip" })
		{
			Panel(name);
		}
		Panel("TutorialMenu").AddComponent<UIMenuController_TutorialMenu>();
		Filled(Panel("TutorialInstructions").AddComponent<UITutorialInstructions>());
		Filled(Panel("TopMenuBar").AddComponent<UIMenuController_TopMenuBar2>());
		Filled(Panel("Characters").AddComponent<UIMenuController_Characters2>());
		Filled(Panel("GameSummary").AddComponent<UIMenuController_GameSummary2>());
		foreach (Transform panel in _ui.transform)
		{
			panel.gameObject.SetActive(false);
		}
		new GameObject("__GameModeController", typeof(GT_GameModeController));
		Run(0.1f);
	}

	GameObject Panel(string name)
	{
		Transform existing = _ui.transform.Find("Panel-" + name);
		return existing != null ? existing.gameObject : Child(_ui, "Panel-" + name, typeof(RectTransform), typeof(Panel_Base));
	}

	static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		GameObject go = new GameObject(name, components);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	/// <summary>
	/// Gives each empty object or widget field of a screen controller a child of its own, as the scene does.
	/// </summary>
	static T Filled<T>(T screen) where T : Component
	{
		foreach (FieldInfo f in screen.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.GetValue(screen) != null || !typeof(Object).IsAssignableFrom(f.FieldType))
			{
				continue;
			}
			GameObject go = f.FieldType == typeof(GameObject) ? Child(screen.gameObject, f.Name) : Child(screen.gameObject, f.Name, f.FieldType);
			Component part = f.FieldType == typeof(GameObject) ? null : go.GetComponent(f.FieldType);
			if (part is Button)
			{
				Child(go, "Text", typeof(TextMeshProUGUI));
			}
			if (part is UI_StatsRow2)
			{
				Filled(part);
			}
			f.SetValue(screen, (object)part ?? go);
		}
		return screen;
	}

	static T The<T>() where T : Object
	{
		return Assert.Single(Object.FindObjectsOfType<T>());
	}
	#endregion

	[Fact]
	public void J28_ALessonChosenInTheMenuRunsItsInstructionsAndGameThenReturnsToMenu()
	{
		SetUpScene();
		GT_GameModeController modes = GT_GameModeController.Instance;
		modes.ChangeMode(GT_GameModeController.GameModes.Tutorial);
		Run(1f);
		UIMenuController_TutorialMenu menu = Panel("TutorialMenu").GetComponent<UIMenuController_TutorialMenu>();
		Assert.True(menu.gameObject.activeSelf);

		menu.DoneButtonPressed();
		Run(1f);
		Assert.Equal(GT_GameModeController.GameModes.Menu, modes.CurrentGameMode);
		Assert.Empty(Object.FindObjectsOfType<SceneScript_Base>());

		modes.ChangeMode(GT_GameModeController.GameModes.Tutorial);
		Run(1f);
		menu.HotRoutesPressed();
		Run(0.5f);
		SceneScript_Tutorial2 tutorial = (SceneScript_Tutorial2)The<SceneScript_Base>();
		UITutorialInstructions instructions = Panel("TutorialInstructions").GetComponent<UITutorialInstructions>();
		Assert.Equal(SceneScript_Tutorial2.TutorialStates.HotRoutes, tutorial.CurrentLesson);
		Assert.Equal(SceneScript_Base.SceneStates.Instructions, tutorial.CurrentState);
		Assert.Equal(GameFlow_Base.GameType.Tutorial, tutorial.ActiveGame.GameType);
		Assert.True(instructions.gameObject.activeSelf);
		string first = instructions.instructionsLabel.text;

		instructions.Advance();
		Assert.Equal(1, tutorial.Step);
		Assert.NotEqual(first, instructions.instructionsLabel.text);
		instructions.Advance();
		Run(1f);
		Assert.Equal(SceneScript_Base.SceneStates.GameRunning, tutorial.CurrentState);
		Assert.False(instructions.gameObject.activeSelf);
		Assert.Equal(GameplayController_Base.GameplayStates.PlaySelection, GameplayController_Base.Instance.CurrentState);

		PlayOnePlay();
		Assert.Equal(1, StatsTracker.Instance.QB.attempts);
		Assert.Equal(SceneScript_Base.SceneStates.GameSummary, tutorial.CurrentState);
		UIMenuController_GameSummary2 summary = Panel("GameSummary").GetComponent<UIMenuController_GameSummary2>();
		Assert.True(summary.gameObject.activeSelf);
		Assert.Equal(0, RCPrefs.GetEncryptedInt("TutorialGamePlayed"));

		summary.Done();
		Run(2f);
		Assert.Equal(1, RCPrefs.GetEncryptedInt("TutorialGamePlayed"));
		Assert.Equal(GT_GameModeController.GameModes.Menu, modes.CurrentGameMode);
		Assert.Empty(Object.FindObjectsOfType<SceneScript_Base>());
		Assert.Empty(Object.FindObjectsOfType<GameplayController_Base>());
	}

	/// <summary>
	/// Picks a play as the play screen does, snaps, throws the ball away and runs until the play is over.
	/// </summary>
	static void PlayOnePlay()
	{
		Vector2 from = PickPlayAndSnap();
		Run(1f);
		Input.Swipe(from, from + new Vector2(Screen.width * 0.4f, -Screen.height * 0.04f), 0.2f);
		RunUntil(() => SceneScript_Base.Instance.CurrentState != SceneScript_Base.SceneStates.GameRunning, 10f);
		Run(0.5f);
	}
}
