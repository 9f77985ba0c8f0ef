/*
 * Shows the remote SMS reward amount on a label with thousands separators.
 */
using UnityEngine;

public class SMSButtonScript : MonoBehaviour {
	
	public UILabel coinsLabel;
	
	// Use this for initialization
	void Start () {
		
        int numToReward = DB.GetGlobalSettingInt("nSMSRewardValue_Remote");

        coinsLabel.text = string.Format("{0:#,0} {1:#,0}", null, numToReward);
	}

}
