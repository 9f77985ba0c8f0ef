/*
 * Static helpers that show and hide a busy indicator. The indicator can be the device activity
 * spinner, an Android progress dialog through EtceteraAndroid, or, in the editor, a UI panel named
 * Panel-ActivityView shown through PanelController. HideActivityView stops the spinner and the
 * dialog. In the editor it first dismisses the panel, and it returns early without stopping either
 * one if that panel cannot be found.
 */
using UnityEngine;
using Prime31;

public class GT_ActivityView : MonoBehaviour {

	public static void ShowActivityView()
	{
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
		Handheld.StartActivityIndicator();
	}

	public static void ShowBezelActivityViewWithLabel(string labelText)
	{
		EtceteraAndroid.showProgressDialog(string.Empty, labelText);
	}

	public static void HideActivityView()
	{
		if(Application.isEditor)
		{
			GameObject activityPanel = GT_Helpers.FindInactiveObject(Settings.UIRoot, "Panel-ActivityView");
			// In the editor, a missing panel ends the call here, so the spinner and dialog are
			// left as they are.
			if(activityPanel == null)
				return;
			
			PanelController.Instance.DismissPanelNoAnimation("Panel-ActivityView");
		}

		Handheld.StopActivityIndicator();
		EtceteraAndroid.hideProgressDialog();
	}

	public static void ShowEditorActivityView(string labelText)
	{
		// Does nothing while any scene whose name contains Preloader is loaded.
		if(Application.loadedLevelName.Contains("Preloader"))
			return;

		if(Application.isEditor)
		{
			// The panel is shown first and then looked up, including inactive objects, to set its
			// label; null or empty text clears the label.
			PanelController.Instance.ShowPanelNoAnimation("Panel-ActivityView", true, Vector3.zero, false);
			GameObject activityPanel = GT_Helpers.FindInactiveObject(Settings.UIRoot, "Panel-ActivityView");
			if(activityPanel == null)
				return;

			if(!string.IsNullOrEmpty(labelText))
			{
				activityPanel.GetComponentInChildren<UILabel>().text = labelText;
			}
			else
			{
				activityPanel.GetComponentInChildren<UILabel>().text = string.Empty;
			}
		}
	}
	public static void ShowBezelActivityViewWithImage(string labelText, string imagePath)
	{
		Debug.LogError("Hey, this function hasn't really beend defined becasue I didn't think we would ever use it");
	}
}
