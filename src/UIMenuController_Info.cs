/*
 * Scrolls the credits panel upward at speed units per second while animateCredits is set. Manual
 * scrolling pauses it, and it resumes two seconds after scrolling stops; enabling the object also
 * resumes it.
 */
using UnityEngine;
using System.Collections;

public class UIMenuController_Info : UIMenuController_Base
{
    public UIPanel creditsPanel;
    public float speed = 6;

	private bool animateCredits;

	// Use this for initialization
	void Start()
    {
	}

	public override void OnEnable()
	{
		base.OnEnable();
		animateCredits = true;
	}

	public void CloseInfoPanel()
    {
        GetComponent<Panel_Base>().HideAndShowLeft("MainMenu");
    }

    public void ManualScrollingStarted()
    {
        animateCredits = false;
    }

    public void ManualScrollingStopped()
    {
        StartCoroutine("DelayContinueScrolling");
    }

    IEnumerator DelayContinueScrolling()
    {
        yield return new WaitForSeconds(2);
        animateCredits = true;
    }

    void Update()
    {
    
        if (!animateCredits)
            return;

        // Past y 2810 the panel jumps back to y -163, so the credits loop.
        if (creditsPanel.transform.localPosition.y > 2810)        // HARD CODED, KIND OF UGLY = BEWARE
        {
            creditsPanel.transform.localPosition = new Vector3(creditsPanel.transform.localPosition.x, -163, creditsPanel.transform.localPosition.z);
        }
		
		Vector3 adjustment = new Vector3(0, speed * Time.deltaTime, 0);
		creditsPanel.transform.localPosition += adjustment;
		// The clip offset follows the negated position, so the visible window stays fixed while
		// the content moves beneath it.
		creditsPanel.clipRange = new Vector4(0, -creditsPanel.transform.localPosition.y, creditsPanel.clipRange.z, creditsPanel.clipRange.w);
    }

}
