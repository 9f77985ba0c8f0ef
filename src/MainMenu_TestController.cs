/*
 * Button handlers for a main menu test scene. They open Heyzap's mediation test suite and ask
 * GT_AdController to fetch or show the default interstitial and incentivized ads. Other handlers
 * pass the directoryName field's text to achievement, leaderboard and directory tests, or call DB
 * and GT_Achievements helpers.
 */
using UnityEngine;
using System.IO;
using Heyzap;
using Prime31;

/// <summary>
/// used for testing stuff in the main menu scene
/// </summary>
public class MainMenu_TestController : MonoBehaviour 
{
	public UnityEngine.UI.InputField directoryName;
	
	void Start ()
	{
	}

	public void ShowHeyZapSuite()
	{
		HeyzapAds.ShowMediationTestSuite();
	}

	public void Fetchinterstitial()
	{
		GT_AdController.RequestInterstitial("default");
	}

	public void DisplayInterstitial()
	{
		GT_AdController.ShowInterstitial("default");
	}

	public void FetchIncentivizedAd()
	{
		GT_AdController.RequestIncentivizedAd("default");
	}

	public void DisplayIncentivizedAd()
	{
		GT_AdController.ShowIncentivisedAd("default");
	}

	/// <summary>
	/// Tests the achievement.
	/// </summary>
	public void TestAchievement()
	{
		float convertedFloat = 0f;
		// The field text must parse as a float; otherwise only a log line is written and no
		// achievement call is made.
		if(float.TryParse(directoryName.text, out convertedFloat))
		{
			Debug.Log("Converted Float = " + convertedFloat.ToString());
			GT_Achievements.TestAchievements(convertedFloat);
		}
		else
		{
			Debug.Log("Could Not Convert Float!!!"); 
		}
	}

	/// <summary>
	/// Tests the leaderboard.
	/// </summary>
	public void TestLeaderboard()
	{
		int convertedInt = 0;
		// Integer input only; text such as 3.5 fails to parse and just logs.
		if(int.TryParse(directoryName.text, out convertedInt))
		{
			GT_Achievements.TestLeaderboards(convertedInt);
		}
		else
		{
			Debug.Log("Could Not Convert INt"); 
		}
	}

	public void TestCreateDirectory()
	{
		string dirName = directoryName.text;
		// Builds persistentDataPath/<text>/ and logs whether it exists before creating it;
		// CreateDirectory leaves an existing directory unchanged, so repeating the call with the
		// same name changes nothing.
		string destPath = Application.persistentDataPath + "/" + dirName + "/";
		if(Directory.Exists(destPath))
		{
			Debug.Log("HEYA THE DIRECTORY IS HERE!!! - " + destPath);
		}
		else
		{
			Debug.Log("Directory is Missing!!!!");
		}
		
		Directory.CreateDirectory(destPath);
	}

	public void ShowGameCenterViewController()
	{
		Debug.Log("Attempting to Show the GameCenterViewController");
	}

	public void TestCOpyAndroidDB()
	{
		DB.AndroidCopyTests();
	}

	public void SignOutOfGoolgePla()
	{
		GT_Achievements.SignOut();
	}

	public void GoToGooglePlayScene()
	{
		// LoadLevel by name requires that scene to be included in the build settings.
		Application.LoadLevel("PlayGameServicesDemoScene");
	}
}
