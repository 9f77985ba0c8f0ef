/*
 * Advance sends the TutorialAdvance message to the current scene script, and the start and enable
 * hooks only record that Start has run.
 */
using UnityEngine;

public class UITutorialInstructions : MessengerEnabledBehavior
{
	public enum DialogueType {None, Coach, Vick, Agent}

	public DialogueType dialogueType;

	public GameObject tutorialAdvanceButton;
	public GameObject SnapBallInstructions;
	public GameObject swipeFinger;

	public UILabel instructionsLabel;

	bool _started;
	
	SceneScript_InGameTutorial _tutorialScript;
	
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
	
	void StartOrEnable()
	{
		_started = true;
	}

	public void Advance()
	{
		SceneScript_Base.Instance.SendMessage ("TutorialAdvance");
	}
}
