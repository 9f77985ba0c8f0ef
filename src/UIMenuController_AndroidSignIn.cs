/*
 * Shows either the sign-in or the sign-out button on enable, depending on whether GT_Achievements
 * is initialized; both actions call GT_Achievements and then hide this panel through its
 * Panel_Base.
 */
using UnityEngine;

public class UIMenuController_AndroidSignIn : MonoBehaviour
{
    public GameObject signInButton;
    public GameObject signOutButton;

    // Use this for initialization
    void Start()
    {
	
	}

    void OnEnable()
    {
        if (GT_Achievements.IsInitialized())
        {
            signInButton.SetActive(false);
            signOutButton.SetActive(true);
        }
        else
        {
            signInButton.SetActive(true);
            signOutButton.SetActive(false);
        }
    }

    public void AndroidSignIn()
    {
        GT_Achievements.SignIn();
        CloseAndroidPanel();
    }

    public void AndroidSignOut()
    {
        GT_Achievements.SignOut();
        CloseAndroidPanel();
    }

    void CloseAndroidPanel()
    {
        // Passes false to HidePanel.
        this.GetComponent<Panel_Base>().HidePanel(false);
    }

}
