using UnityEngine;
using System.Collections;

public class HeyZapTests : MonoBehaviour {

	// Use this for initialization
	IEnumerator Start () {

		Heyzap.HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", 0);
		yield return new WaitForSeconds(1f);
		Debug.Log ("SHould be showing the test suite!!!!");
		Heyzap.HeyzapAds.ShowMediationTestSuite();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
