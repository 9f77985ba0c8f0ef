using UnityEngine;

/// <summary>
/// Asks a winning player for a store review by opening the game's store page, once per install.
/// </summary>
public class ReviewApp_Controller
{
	const string ReviewPromptShownPref = "ReviewPromptShown";

	public static void ShowReviewPrompt()
	{
		if (PlayerPrefs.GetInt(ReviewPromptShownPref) == 1)
		{
			return;
		}
		PlayerPrefs.SetInt(ReviewPromptShownPref, 1);
		Application.OpenURL("market://details?id=" + Application.identifier);
	}
}
