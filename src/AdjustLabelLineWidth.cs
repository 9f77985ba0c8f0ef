/*
 * On enable, sets the sibling UILabel's lineWidth to 124 on 4:3 devices and to 134 on any other
 * aspect ratio.
 */
using UnityEngine;

public class AdjustLabelLineWidth : MonoBehaviour {

	void OnEnable () {
		if(Settings.Instance.DeviceAspectRatio == UI_AspectRatio_AutoScale.AspectRatios.AR4X3)
		{
			GetComponent<UILabel>().lineWidth = 124;
		}
		else
		{
			GetComponent<UILabel>().lineWidth = 134;
		}
	}
}
