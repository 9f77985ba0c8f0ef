using UnityEngine;

/// <summary>
/// First-time guide: pref names of the guide steps, and the check that points the player at the next
/// step through the guide panel (UIMenuController_Guide, whose children are named after the steps).
/// </summary>
public class GT_Guide2 : MonoBehaviour
{
	public enum GuideModes
	{
		TeamManager
	}

	/// <summary>Pref: 1 once the team has four active players.</summary>
	public static string addReceiverStr = "Guide_AddReceiver";
	/// <summary>Pref: 1 once the uniforms screen has been opened.</summary>
	public static string selectUniform_Step_01Str = "Guide_SelectUniform_Step_01";

	/// <summary>On the team manager: first add a receiver, then pick a uniform, then no guide.</summary>
	public static void GuideCheck(GuideModes mode)
	{
		UIMenuController_Guide guide = FindObjectOfType(typeof(UIMenuController_Guide)) as UIMenuController_Guide;
		if (guide == null)
		{
			return;
		}
		if (RCPrefs.GetEncryptedInt(addReceiverStr) == 0)
		{
			guide.ShowGuideAction(addReceiverStr);
		}
		else if (RCPrefs.GetEncryptedInt(selectUniform_Step_01Str) == 0)
		{
			guide.ShowGuideAction(selectUniform_Step_01Str);
		}
		else
		{
			guide.TurnOffAllGuideActions();
		}
	}
}
