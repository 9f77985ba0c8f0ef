/*
 * Shows timed on-screen banners for game events, such as touchdowns, first downs, safeties,
 * interceptions, time-outs and the game end, plus floating action text. Each banner sets its text,
 * switches its group on, fires the group's Animator Show trigger and hides the group after a
 * delay. When that delay ends, the whole menu object is switched off too.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class UIMenuController_OnScreenText : UIMenuController_Base
{
  public GameObject timeOutGroup;
  public TextMeshProUGUI timeOutsRemainingLabel;

  public GameObject upperTextGroup;
  public Transform actionTextRoot;
  public GameObject endGameGroup;

  public bool testAnimationWhenOpen;

	// Use this for initialization
	void Start ()
  {
		
	}
	
	// Update is called once per frame
	void Update ()
  {
		
	}

  private void OnEnable()
  {
    // Both enabling and disabling hide the upper and time-out groups, so the menu opens with no
    // banner showing.
    UpperAndTimeOutOff();

    if (Application.isEditor == true && testAnimationWhenOpen == true)
    {
    }
  }

  private void OnDisable()
  {
    UpperAndTimeOutOff();
  }

  #region Show Display Animations
  public void ShowTimeOut()
  {
    timeOutsRemainingLabel.text = "( " + Clocks.Instance.TimeOuts.ToString() + " Remaining )";
    StartCoroutine(ShowTextAnimation(timeOutGroup, 2.50f));
  }

  void UpperAndTimeOutOff()
  {
    upperTextGroup.gameObject.SetActive(false);
    timeOutGroup.gameObject.SetActive(false);
  }

  public void ShowTouchdown()
  {
    // The group is switched on before SetUpperText because GetComponentInChildren skips inactive
    // objects.
    upperTextGroup.gameObject.SetActive(true);
    string message = "TOUCHDOWN!!!";

    // When ConvertMode is Success, the same call shows the conversion message instead.
    if (ScoreKeeper_Base.Instance.ConvertMode == ScoreKeeper_Base.ConvertModes.Success)
      message = "2-POINT Conversion!!!";

    SetUpperText(message);
    StartCoroutine(ShowTextAnimation(upperTextGroup, 2.50f));
  }

  public void ShowSuddenDeath()
  {
    upperTextGroup.gameObject.SetActive(true);
    SetUpperText("SUDDEN DEATH!!!");
    StartCoroutine(ShowTextAnimation(upperTextGroup, 2.50f));
  }

  public void ShowFirstDown()
  {
    upperTextGroup.gameObject.SetActive(true);
    SetUpperText("FIRST DOWN!");
    StartCoroutine(ShowTextAnimation(upperTextGroup, 2.50f));
  }

  public void ShowFailedConversion()
  {
    upperTextGroup.gameObject.SetActive(true);
    SetUpperText("FAILED CONVERSION");
    StartCoroutine(ShowTextAnimation(upperTextGroup, 2.50f));
  }

  public void ShowSafety()
  {
    upperTextGroup.gameObject.SetActive(true);
    SetUpperText("SAFETY???");
    StartCoroutine(ShowTextAnimation(upperTextGroup, 2.50f));
  }

  public void ShowEndGame()
  {
    StartCoroutine(ShowTextAnimation(endGameGroup, 8.5f));
  }

  public void ShowInterception()
  {
    upperTextGroup.gameObject.SetActive(true);
    SetUpperText("INTERCEPTION");
    StartCoroutine(ShowTextAnimation(upperTextGroup, 2.50f));
  }

  public void SetUpperText(string message)
  {
    upperTextGroup.GetComponentInChildren<TextMeshProUGUI>().text = message;
  }

  IEnumerator ShowTextAnimation(GameObject group, float hideDelay)
  {
    group.SetActive(true);
    group.GetComponent<Animator>().SetTrigger("Show");
    yield return new WaitForSeconds(hideDelay);
    group.SetActive(false);

    // Deactivating this menu object also stops its other running coroutines, so the first banner
    // to finish cuts short any other banner still waiting.
    this.gameObject.SetActive(false);
  }

  public void ShowActionText(string message, Vector3 worldPos)
  {
    actionTextRoot.gameObject.SetActive(true);

    Transform actionText = null;
    // The loop keeps overwriting, so the last inactive child is used. With no free child, the text
    // is skipped and logged.
    foreach (Transform child in actionTextRoot)
    {
      if (child.gameObject.activeInHierarchy == false)
        actionText = child;
    }

    if (actionText != null)
    {
      actionText.GetComponent<ActionTextUGUI>().ShowActionText(message, worldPos);
    }
    else
    {
      Debug.Log("ActionText Unavailable");
    }
  }
  #endregion
}
