using UnityEngine;
using SIS;

public class SISDBEncryptChanger : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		// GetInt returns 0 for a missing key, so ClearAll runs on every Start while VERSION_KEY is
		// unset or 0.
		if(PlayerPrefs.GetInt(VERSION_KEY)==0)
            DBManager.ClearAll();

		// The store's purchase listener sits on this IAPManager object and is started once, here
		// (Init subscribes with +=).
		GetComponent<IAPListener>().Init();
	}
	
	string VERSION_KEY = "GT_1_0_3";
}
