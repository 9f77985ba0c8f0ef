/*
 * Routes the tutorial menu's buttons to the tutorial scene script, each press selecting a starting
 * tutorial state, and returns to the main menu when done. StartOrEnable runs at Start and on every
 * later enable, but only sets the started flag.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIMenuController_TutorialMenu : MonoBehaviour {

	public Button passingBasicsButton;

	// Use this for initialization
	void Start () {
		StartOrEnable();
	}

	private bool _started = false;
	void OnEnable () {
		if(_started){
			StartOrEnable();
		}
	}

	void StartOrEnable () {

		_started = true;
	}
	
	public void PasingBasicsPressed(){
		SceneScript_Tutorial2 ssObj = SceneScriptTutorial();
		ssObj.SelectStateFromMenu(SceneScript_Tutorial2.TutorialStates.BasicPass);
	}
	
	public void ReceiverRoutesAndTimingButtonPressed(){
		
		SceneScript_Tutorial2 ssObj = SceneScriptTutorial();
		ssObj.SelectStateFromMenu(SceneScript_Tutorial2.TutorialStates.ReceiverPass1);
	}
	
	public void HotRoutesPressed(){
		
		SceneScript_Tutorial2 ssObj = SceneScriptTutorial();
		ssObj.SelectStateFromMenu(SceneScript_Tutorial2.TutorialStates.HotRoutes);
	}
	
	public void RunControlsPressed(){
		
		SceneScript_Tutorial2 ssObj = SceneScriptTutorial();
		ssObj.SelectStateFromMenu(SceneScript_Tutorial2.TutorialStates.RunGame1);

	}

	public void DoneButtonPressed(){
		GT_GameModeController.Instance.ChangeMode(GT_GameModeController.GameModes.Menu);
		PanelController2.Instance.HidePanel("TutorialInstructions", false);
		PanelController2.Instance.HidePanel("TutorialMenu");
		PanelController2.Instance.ShowPanel("MainMenu");
	}
	
	/// <summary>
	/// The scene script is fetched on each press; the cast throws if the current instance is not a
	/// SceneScript_Tutorial2.
	/// </summary>
	private SceneScript_Tutorial2 SceneScriptTutorial(){
		return (SceneScript_Tutorial2)SceneScript_Base.Instance;
	}
}
