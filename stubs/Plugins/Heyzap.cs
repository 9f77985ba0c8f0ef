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
}
