// Stand-in for the Heyzap ads SDK: a fetched placement is available until it is shown; nothing is displayed.
using System.Collections.Generic;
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

	/// <summary>Interstitials by tag: a fetched one is available until it is shown.</summary>
	public static class HZInterstitialAd
	{
		static readonly HashSet<string> s_fetched = new HashSet<string>();
		public static void Fetch(string tag) { s_fetched.Add(tag); }
		public static bool IsAvailable(string tag) { return s_fetched.Contains(tag); }
		public static void Show(string tag) { s_fetched.Remove(tag); }
	}

	/// <summary>Incentivised (rewarded) videos by tag: as interstitials; a shown one is watched to the end and the listener told so.</summary>
	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string state, string tag);
		static readonly HashSet<string> s_fetched = new HashSet<string>();
		static AdDisplayListener s_listener;
		public static void SetDisplayListener(AdDisplayListener listener) { s_listener = listener; }
		public static void Fetch(string tag) { s_fetched.Add(tag); }
		public static bool IsAvailable(string tag) { return s_fetched.Contains(tag); }
		public static void Show(string tag)
		{
			if (s_fetched.Remove(tag) && s_listener != null)
				s_listener("incentivized_result_complete", tag);
		}
	}
}
