/*
 * Controls the top menu bar, keeping its title label and its add and close cash buttons in step
 * with the cash panel state. Static helpers let other screens set or read the title by finding the
 * bar by name, and do nothing when the bar is absent. Closing the currency manager dismisses its
 * related panels and, during running gameplay, hides the menu bar.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class UIMenuController_TopMenuBar2 : UIMenuController_Base
{
  public TextMeshProUGUI menuBarTitleLabel;
  public GameObject addCash;
  public GameObject closeCash;

  /// <summary>
  /// Runs the base coroutine to completion before flipping the add and close cash buttons.
  /// </summary>
  protected override IEnumerator CashPanelStatus (bool isOpen)
  {
    yield return base.CashPanelStatus (isOpen);
    addCash.SetActive (!isOpen);
    closeCash.SetActive (isOpen);
  }

  public void SetMenuBarTitle (string menuTitle)
  {
    if (menuBarTitleLabel != null) {
      menuBarTitleLabel.text = menuTitle;
    }
  }

  public string GetMenuBarTitle ()
  {
    if (menuBarTitleLabel != null) {
      return menuBarTitleLabel.text;
    }
    return string.Empty;
  }

  /// <summary>
  /// Finds the bar by object name on each call; if no bar is in the scene, nothing changes.
  /// </summary>
  public static void FindAndSetMenuBarTitle (string menuTitle)
  {
    GameObject go = GameObject.Find ("Panel-TopMenuBar");
    if (go != null) {
      go.GetComponent<UIMenuController_TopMenuBar2> ().SetMenuBarTitle (menuTitle);
    }
  }

  public static string FindAndGetMenuBarTitle ()
  {
    GameObject go = GameObject.Find ("Panel-TopMenuBar");
    if (go != null) {
      return go.GetComponent<UIMenuController_TopMenuBar2> ().GetMenuBarTitle ();
    }
    return string.Empty;
  }

  public void OpenStore ()
  {
    PanelController2.Instance.ShowPanel ("Store");
  }


  /// <summary>
  /// Waits one frame, then dismisses each named panel only if it is found in the scene.
  /// </summary>
  public IEnumerator CloseCurrencyManagerPanel ()
  {
    yield return null;
    DismissPanel ("Panel-CurrencyManager");
    DismissPanel ("Panel-Cash");
    DismissPanel ("Panel-Confirmation");

    addCash.gameObject.SetActive (true);
    closeCash.gameObject.SetActive (false);

    //we're in the game and want to show the action buttons
    if (Application.loadedLevelName.Equals (Settings.GameplayScene) && SceneScript_Base.Instance.CurrentState == SceneScript_Base.SceneStates.GameRunning) {
      PanelController.Instance.SetMenuBarVisible (false);
    }
  }

  void DismissPanel (string panel)
  {
    GameObject go = GameObject.Find (panel);
    if (go != null) {
      PanelController.Instance.DismissPanelNoAnimation (panel);
    }
  }
}
