using System;

/// <summary>
/// Scene script of the Tutorial mode: it waits in LevelSelect with the lesson menu on show; a lesson chosen there
/// (SelectStateFromMenu) runs as an in-game tutorial with that lesson's instructions.
/// </summary>
public class SceneScript_Tutorial2 : SceneScript_InGameTutorial
{
	public enum TutorialStates { BasicPass, ReceiverPass1, HotRoutes, RunGame1 }

	/// <summary>
	/// A lesson's instructions.
	/// </summary>
	[Serializable]
	public class Lesson
	{
		public TutorialStates state;
		public string[] instructions;
	}

	#region Fields
	public Lesson[] lessons = new Lesson[0];
	TutorialStates _currentLesson;
	#endregion

	#region Properties
	public TutorialStates CurrentLesson
	{
		get { return _currentLesson; }
	}
	#endregion

	#region States
	protected override void FirstState()
	{
		CurrentState = SceneStates.LevelSelect;
		PanelController2.Instance.ShowPanel("TutorialMenu");
	}

	/// <summary>
	/// Starts the lesson: the menu goes, its first instruction shows.
	/// </summary>
	public void SelectStateFromMenu(TutorialStates state)
	{
		Lesson lesson = Array.Find(lessons, l => l.state == state);
		_currentLesson = state;
		_instructions = lesson.instructions;
		PanelController2.Instance.HidePanel("TutorialMenu");
		BeginInstructions();
	}
	#endregion
}
