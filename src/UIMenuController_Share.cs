/*
 * Opens a share panel in timed steps: it hides the Facebook button, shows the watermark for two
 * frames, then hides the watermark and turns on the interactivity blocker, and one frame later
 * plays the slide-in animation. Every share button only starts the hide sequence, which plays the
 * slide-out animation and deactivates the object after half a second; deactivation releases the
 * blocker through OnDisable.
 */
using UnityEngine;
using System.Collections;

public class UIMenuController_Share : UIMenuController_Base
{
    public GameObject FBShareScreenButton;
    public GameObject TwitterShareScreenButton;
    public GameObject EmailShareScreenButton;
    public GameObject InteractivityBlocker;
    public GameObject WatermarkObject;
	public GameObject zDepthAnimator;

	public enum ShareStates { None, Stats, GameSummary }

	private ShareStates shareState;

// --------------------------------------------------------------------------------------------------------

    public override void OnEnable()
    {
		base.OnEnable();
       StartCoroutine("ShowSharePanel");
    }

	public override void OnDisable ()
	{
		base.OnDisable();
		InteractivityBlocker.SetActive(false);
	}

	void RefreshButtons()
	{

	}
	
	IEnumerator ShowSharePanel()
	{
	
		FBShareScreenButton.SetActive(false);
		WatermarkObject.SetActive(true);
		
		yield return null;
		yield return null;
		
		WatermarkObject.SetActive(false);
		InteractivityBlocker.SetActive(true);
		
		yield return null;

		zDepthAnimator.GetComponent<Animation>().Play("Share Panel-In Up ");
	}
	
	public void HideSharePanel()
	{
		StartCoroutine("HideSharePanelCR");
	}
	
	IEnumerator HideSharePanelCR()
	{
	
		zDepthAnimator.GetComponent<Animation>().Play("Panel-Out Down");
		yield return new WaitForSeconds(0.5f);
		// Deactivation triggers OnDisable, which turns the interactivity blocker off.
		gameObject.SetActive(false);
	}	

    private void UpdateButtons()
    {

    }

    public void FacebookShareScreen()
    {
        HideSharePanel();
    }

    public void TwitterScreenshot()
    {
        HideSharePanel();
    }

    public void EmailScreenshot()
    {
        HideSharePanel();
    }

}
