// Stand-in for the Heyzap ads SDK: there are no ads; calls are logged.
using UnityEngine;

namespace Heyzap
{
	public class HeyzapAds : MonoBehaviour
	{
		public static void Start(string publisherId, int options)
		{
			Debug.Log("HeyzapAds.Start: no ads in this build.");
		}

		public static void ShowMediationTestSuite()
		{
			Debug.Log("HeyzapAds.ShowMediationTestSuite: no ads in this build.");
		}
	}

	/// <summary>Interstitials by tag: a fetch finds no ad, so none is ever available to show.</summary>
	public static class HZInterstitialAd
	{
		public static void Fetch(string tag) { Debug.Log("HZInterstitialAd.Fetch(" + tag + "): no ad to fetch."); }
		public static bool IsAvailable(string tag) { return false; }
		public static void Show(string tag) { Debug.Log("HZInterstitialAd.Show(" + tag + "): no ad to show."); }
	}

	/// <summary>Incentivised (rewarded) videos by tag: as interstitials, never available.</summary>
	public static class HZIncentivizedAd
	{
		public static void Fetch(string tag) { Debug.Log("HZIncentivizedAd.Fetch(" + tag + "): no ad to fetch."); }
		public static bool IsAvailable(string tag) { return false; }
		public static void Show(string tag) { Debug.Log("HZIncentivizedAd.Show(" + tag + "): no ad to show."); }
	}
}
