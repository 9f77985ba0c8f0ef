using UnityEngine;

/// <summary>
/// House-ads panel.
/// </summary>
public class UIMenuController_HouseAds : MonoBehaviour
{
	/// <summary>Pref set to 1 once a downloaded house ad is ready to show.</summary>
	public static string AnyHouseAdAvailablePref = "AnyHouseAdAvailable";
}
