using UnityEngine;

/// <summary>
/// Asks a winning player for a store review by opening the game's store page.
/// </summary>
public class ReviewApp_Controller
{
	public static void ShowReviewPrompt()
	{
		Application.OpenURL("market://details?id=" + Application.identifier);
	}
}
