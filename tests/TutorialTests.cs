/*
 * Runs the Tutorial mode from a direct boot: the lesson menu, the hot-route lesson's instruction
 * pages, its single play and summary, and each way out to the menus. Panels are looked up through
 * PanelController2, so inactive ones can be checked too.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The Tutorial mode from the start: lesson menu, lesson instructions, the lesson's play and summary, the way back.
/// </summary>
public class TutorialTests : GameTest
{
	static void BootTutorial()
	{
		// Boots straight into Tutorial mode and gives it 3 seconds to show its menu.
		Program.Boot("GT_Loader", GT_GameModeController.GameModes.Tutorial);
		Run(3f);
	}

	static GameObject Panel(string name)
	{
		return PanelController2.Instance.FetchPanelGameObject(name);
	}

	[Fact]
	public void ALessonChosenInTheMenuShowsItsInstructionsThenItsPlayAndSummary()
	{
		BootTutorial();
		Assert.True(Panel("TutorialMenu").activeSelf);

		Do("send Panel-TutorialMenu HotRoutesPressed", "wait 1");
		UILabel instructions = Panel("TutorialInstructions").GetComponent<UITutorialInstructions>().instructionsLabel;
		Assert.False(Panel("TutorialMenu").activeSelf);
		Assert.Equal("Don't like a route? Change it before the snap with a hot route.", instructions.text);
		// Loaded again, the teams return their players first, so none pile up.
		int players = Object.FindObjectsOfType<FP_Controller_Base>().Length;
		Team_Offense.Instance.LoadTeam();
		Team_Defense.Instance.LoadTeam();
		Run(0.1f);
		Assert.Equal(players, Object.FindObjectsOfType<FP_Controller_Base>().Length);
		Do("send Panel-TutorialInstructions Advance");
		Assert.Equal("The receiver runs his new route on that play.", instructions.text);
		Do("send Panel-TutorialInstructions Advance", "wait 1");
		Assert.False(Panel("TutorialInstructions").activeSelf);

		// Picks the play, taps to snap and swipes to throw, then waits long enough for the play to
		// end and its summary to show.
		Do("wait 1", "send Play1 PlayPressed", "wait 1", "tap 960 54", "wait 1", "swipe 960 54 1728 11", "wait 5");
		UIMenuController_GameSummary2 summary = Panel("GameSummary").GetComponent<UIMenuController_GameSummary2>();
		Assert.True(summary.gameObject.activeSelf);
		Assert.Equal("TUTORIAL GAME", summary.levelRoundLabel.text);
		Assert.Equal("0/1", summary.QBPassRow.column1.text);

		Do("send Panel-GameSummary Done", "wait 2");
		// Done records the tutorial as played in the encrypted prefs and leaves the mode: the
		// Characters panel shows and no scene script remains.
		Assert.Equal(1, RCPrefs.GetEncryptedInt("TutorialGamePlayed"));
		Assert.True(Panel("Characters").activeSelf);
		Assert.Null(Object.FindObjectOfType<SceneScript_Base>());
	}

	[Fact]
	public void DoneInTheLessonMenuGoesBackToTheMainMenu()
	{
		BootTutorial();
		// Done in the lesson menu leaves the mode before any lesson starts, unloading the scene
		// script.
		Do("send Panel-TutorialMenu DoneButtonPressed", "wait 1");
		Assert.True(Panel("MainMenu").activeSelf);
		Assert.False(Panel("TutorialMenu").activeSelf);
		Assert.Null(Object.FindObjectOfType<SceneScript_Base>());
	}
}
