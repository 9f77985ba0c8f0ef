/*
 * Shows and hides NGUI panels that sit under Settings.UIRoot. Each panel is looked up by name
 * through GT_Helpers.FindInactiveObject, and its Animation component plays clips chosen by index
 * from an AnimIndex component. Showing a panel as current moves the old current panel into
 * _prevPanel and starts a coroutine that plays its exit clip and deactivates it after
 * _dismissTime. Clip index 0 is used when showing, 1 when dismissing, 2 when showing backwards and
 * 3 when dismissing backwards. One instance is reached through Instance and survives scene loads;
 * it also overrides the game-event coroutines of MessengerEnabledBehavior, mostly deferring to the
 * base versions.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
public class PanelController : MessengerEnabledBehavior
{
    /// <summary>
    /// The panel most recently shown with makeCurrentPanel set; each such show replaces it and
    /// sends it out as the previous panel.
    /// </summary>
    UIPanel _currentPanel;

    /// <summary>
    /// The panel that was current before the last switch; the show methods start its dismissal
    /// unless it is the same panel that just became current.
    /// </summary>
    UIPanel _prevPanel;

    //Singleton variable
    static PanelController _instance = null;
   
    /// <summary>
    /// Seconds a dismissal coroutine waits after starting the exit clip before deactivating the
    /// panel; any part of a clip longer than this is cut off when the object turns off.
    /// </summary>
    float _dismissTime = .5f;
    
    /// NGUI Panels Control
    
    void Start ()
    {
        GT_Helpers.AttachToRootController(gameObject);
        // Keeping the controller across scene loads means _currentPanel and _prevPanel outlive the
        // scene that set them.
        DontDestroyOnLoad(this);

        if (Application.loadedLevelName.Contains("GT_MainMenu"))
			{}

        IntializePanels();
        
    }
    
    public void IntializePanels()
    {

    }

    /// <summary>
    /// Reverse-direction counterpart of DismissPanel: starts clip 3 at once, waits _dismissTime,
    /// then deactivates the panel.
    /// </summary>
    IEnumerator DismissPanelBackwards(UIPanel panelToDismiss)
    {
        if (panelToDismiss != null)
        {
            PlayClipNameFromIndex(panelToDismiss, 3);
        }
        yield return new WaitForSeconds(_dismissTime);
        // Checked again after the wait because the panel can be destroyed during it, and a
        // destroyed Unity object compares equal to null.
        if (panelToDismiss != null)
        {
            panelToDismiss.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Starts the exit clip (index 1) immediately and deactivates the panel _dismissTime seconds
    /// later, so the animation is seen before the object turns off.
    /// </summary>
    IEnumerator DismissPanel(UIPanel panelToDismiss)
    {
        if (panelToDismiss != null)
        {
            if (panelToDismiss.GetComponent<Animation>() != null)
            {
            }
            PlayClipNameFromIndex(panelToDismiss, 1);
        }
        yield return new WaitForSeconds(_dismissTime);
        if (panelToDismiss != null)
        {
            panelToDismiss.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// _currentPanel is cleared right away while the coroutine keeps its own reference, so a later
    /// show call does not start a second dismissal of this panel.
    /// </summary>
    void DismissCurrentPanel()
    {
        if (_currentPanel != null)
        {
            StartCoroutine(DismissPanel(_currentPanel));
        }
        _currentPanel = null;
    }

    public void DismissPanelBackwards(string panelNameToDismiss)
    {
    }

    public void DismissPanel(string panelNameToDismiss)
    {
        DismissPanel(panelNameToDismiss, false);
    }
    /// <summary>
    /// Animates the named panel out; a missing name or missing UIPanel component is ignored.
    /// ClearCurrent resets _currentPanel whether or not the panel was found and without checking
    /// that it was the current one.
    /// </summary>
    public void DismissPanel(string panelNameToDismiss, bool ClearCurrent)
    {
        GameObject target = GT_Helpers.FindInactiveObject(Settings.UIRoot, panelNameToDismiss);
        if (target != null)
        {
            UIPanel panel = target.GetComponent<UIPanel>();
            if (panel != null)
            {
                StartCoroutine(DismissPanel(panel));
            }
        }

        if (ClearCurrent)
            _currentPanel = null;
    }

    /// <summary>
    /// Turns the named panel off immediately, with no clip and no change to _currentPanel.
    /// </summary>
    public void DismissPanelNoAnimation(string panelNameToDismiss)
    {
        UIPanel panel = GT_Helpers.FindInactiveObject(Settings.UIRoot, panelNameToDismiss).GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.gameObject.SetActive(false);
        }
    }

     public void ShowPanel(string panelName)
    {
        ShowPanel(panelName, true);
     }

     /// <summary>
     /// With makeCurrentPanel the panel becomes current and the old current panel is dismissed;
     /// without it the panel just plays clip 0 and the current/previous pair is untouched. Returns
     /// null and logs an error when no object has that name.
     /// </summary>
     public UIPanel ShowPanel(string panelName, bool makeCurrentPanel)
     {
        GameObject thisPanel = GT_Helpers.FindInactiveObject(Settings.UIRoot, panelName);
        if (thisPanel == null)
        {
            Debug.LogError("Hey, we are missing Panel: " + panelName);
            return null;
        }
        
        // Activated before reading the UIPanel so the object is live when its clip starts.
        thisPanel.SetActive(true);

        UIPanel panel = thisPanel.GetComponent<UIPanel>();

        if (panel != null)
        {
            if (makeCurrentPanel)
            {
                _prevPanel = _currentPanel;
                _currentPanel = panel;

                
                // Showing the panel that is already current leaves it alone; without this check
                // its own dismissal coroutine would deactivate it half a second after it was
                // shown.
                if (_prevPanel != null && !_prevPanel.Equals(_currentPanel))
                {
                    StartCoroutine(DismissPanel(_prevPanel));
                }

                PlayClipNameFromIndex(_currentPanel, 0);
            }
            else
            {
                PlayClipNameFromIndex(panel, 0);
            }

        }

        return panel;
     }

     /// <summary>
     /// Defaults makeCurrentPanel to true, so the shown panel replaces the current one.
     /// </summary>
     public UIPanel ShowPanelNoAnimation(string panelName, bool overRidePos, Vector3 pos)
     {
         return ShowPanelNoAnimation(panelName, overRidePos, pos, true);
     }
    /// <summary>
    /// Same current/previous bookkeeping as ShowPanel but the shown panel plays no clip;
    /// overRidePos first moves it to pos in its parent's local space. The replaced panel still gets
    /// its animated dismissal.
    /// </summary>
    public UIPanel ShowPanelNoAnimation(string panelName, bool overRidePos, Vector3 pos, bool makeCurrentPanel)
     {
         UIPanel panel = GT_Helpers.FindInactiveObject(Settings.UIRoot, panelName).GetComponent<UIPanel>();
         panel.gameObject.SetActive(true);
         if (overRidePos)
         {
             panel.transform.localPosition = pos;
         }
         if (makeCurrentPanel)
         {
             _prevPanel = _currentPanel;
             _currentPanel = panel;
             if (_prevPanel != null && !_prevPanel.Equals(_currentPanel))
             {
                 StartCoroutine(DismissPanel(_prevPanel));
             }
         }
         return panel;

     }

     public void ShowPanelBackwards(string panelName)
     {
         ShowPanelBackwards(panelName, true);
     }

     /// <summary>
     /// Makes the panel current and plays its clip 2, then sends the old current panel out through
     /// DismissPanelBackwards, which uses clip 3.
     /// </summary>
     public void ShowPanelBackwards(string panelName, bool makeCurrent)
     {
         UIPanel panel = GT_Helpers.FindInactiveObject(Settings.UIRoot, panelName).GetComponent<UIPanel>();
         panel.gameObject.SetActive(true);
         if (panel != null)
         {
             _prevPanel = _currentPanel;
             _currentPanel = panel;
             PlayClipNameFromIndex(_currentPanel, 2); //play backwards

             if (_prevPanel != null && !_prevPanel.Equals(_currentPanel))
                StartCoroutine(DismissPanelBackwards(_prevPanel));
         }
     }
     /// <summary>
     /// Turns off every direct child of the Anchor object under the UI root's camera.
     /// GameObject.Find returns only active objects, so if that path is inactive or missing nothing
     /// happens.
     /// </summary>
     public void AllPanelsOff()
     {

         var PanelContainer = GameObject.Find(Settings.UIRoot + "/UICamera/Anchor");
         if (PanelContainer == null) return;

		 for (int i = 0; i < PanelContainer.transform.childCount; i++ )
         {
             PanelContainer.transform.GetChild(i).gameObject.SetActive(false);
         }
     }

     /// <summary>
     /// Turns everything under the anchor off, then switches on only the listed panels; neither
     /// step touches _currentPanel or plays a clip.
     /// </summary>
     public void ShowMainMenuPanels()
     {
         AllPanelsOff();

         var toToggle = new[] {
             "Panel-MainMenu"
         };

         TogglePanels(toToggle, true);
     }



     public void ShowGameIntroStart()
     {
         AllPanelsOff();

         var toToggle = new[] {
             "Panel-PauseButton"
         };

         TogglePanels(toToggle, true);

     }

    /// <summary>
    /// Same layout as ShowGameIntroStart: only the pause button panel is left on.
    /// </summary>
    public void ShowGamePlayStart()
    {
        AllPanelsOff();

        var toToggle = new[] {
            "Panel-PauseButton"
        };

        TogglePanels(toToggle, true);
    }


	/// <summary>
	/// Plays clip 0 from its end back to its start to close the bench scroller; the panel object
	/// itself stays active.
	/// </summary>
	public void DismissBenchPanel()
	{
		 GameObject target = GT_Helpers.FindInactiveObject(Settings.UIRoot, "Panel-BenchPlayerScroller");

		 PlayClipNameFromIndex(target.GetComponent<UIPanel>(), 0, true);
	}

	/// <summary>
	/// Reverses clip 0, then turns the panel off 0.6 seconds later through DelayDisablePanel.
	/// </summary>
	public void DismissCustomizePanel()
	{
		 GameObject target = GT_Helpers.FindInactiveObject(Settings.UIRoot, "Panel-Customize");

		 PlayClipNameFromIndex(target.GetComponent<UIPanel>(), 0, true);
		 StartCoroutine(DelayDisablePanel(target));
	}

	public void DismissCareerStatsPanel()
	{
		 GameObject target = GT_Helpers.FindInactiveObject(Settings.UIRoot, "Panel-CareerStats");

		 PlayClipNameFromIndex(target.GetComponent<UIPanel>(), 0, true);
		 StartCoroutine(DelayDisablePanel(target));
	}

	/// <summary>
	/// Uses a fixed 0.6-second delay, separate from _dismissTime.
	/// </summary>
	IEnumerator DelayDisablePanel(GameObject panelObject)
	{
		yield return new WaitForSeconds(.6f);
		panelObject.SetActive(false);
	}

	/// <summary>
	/// Activates the active-player scroller, plays its clip 1 in reverse and plays the
	/// "UIScreenTransition" sound; current/previous tracking is not changed.
	/// </summary>
	public void ShowActivePlayerPanelBackwards()
	{
		GameObject target = GT_Helpers.FindInactiveObject(Settings.UIRoot, "Panel-ActivePlayerScroller");
        target.SetActive(true);
		PlayClipNameFromIndex(target.GetComponent<UIPanel>(), 1, true);
 		AudioController.Play("UIScreenTransition");
	}

	/// <summary>
	/// Same as ShowActivePlayerPanelBackwards but plays clip 2 forward.
	/// </summary>
	public void ShowActivePlayerPanelSideways()
	{
		GameObject target = GT_Helpers.FindInactiveObject(Settings.UIRoot, "Panel-ActivePlayerScroller");
		target.SetActive(true);
		PlayClipNameFromIndex(target.GetComponent<UIPanel>(), 2, false);
		AudioController.Play("UIScreenTransition");
	}

	/// <summary>
	/// Uses the Anchor object under Settings.UIRoot as the root for the names.
	/// </summary>
	public void TogglePanels(string[] panelsToToggle, bool visibility)
	{
         GameObject PanelContainer = GameObject.Find(Settings.UIRoot + "/UICamera/Anchor");
         TogglePanels(PanelContainer, panelsToToggle, visibility);
     }

     /// <summary>
     /// Each name is resolved with Transform.Find relative to root, so a name may be a child path
     /// and inactive children are found. Names that do not resolve are logged as warnings and
     /// skipped, and the rest are still set.
     /// </summary>
     public void TogglePanels(GameObject root, string[] panelsToToggle, bool visibility)
     {
         Transform panel = null;
         foreach (var item in panelsToToggle)
         {
             panel = root.transform.Find(item);
             if (panel != null)
             {
                 panel.gameObject.SetActive(visibility);
             }
             else
                 Debug.LogWarning("Couldn't find: " + item);
         }
     }


     public void DisplayTurboPanel(bool visible)
     {
        GameObject root = GT_Helpers.FindInactiveObject(Settings.UIRoot, "Panel-TurboMeter");
        if (root != null)
        {
            root.SetActive(visible);
        }
     }
     /// <summary>
     /// Gives the turbo meter and HUD panels, both looked up under "UI Root", the same visibility.
     /// </summary>
     public void SetHUDVisible(bool visibility)
     {
         string[] panelNames = {"Panel-TurboMeter", "Panel-HUD"};
         GameObject panel = null;
         foreach (var item in panelNames)
         {
             panel = GT_Helpers.FindInactiveObject("UI Root", item);
             panel.SetActive(visibility);
         }
     }

     public void SetMenuBarVisible(bool visibility)
     {
     }

     public void ShowConfirmDialogue(GameObject confirmRecipient, string headerText, string messageText)
     {
         ShowConfirmDialogue(confirmRecipient, headerText, messageText, string.Empty, string.Empty);
     }
     
     public void ShowConfirmDialogue(GameObject confirmRecipient, string headerText, string messageText, string cancelButtonText, string confirmButtonText)
     {
    }

     public void ShowPauseDialogue(GameObject messageRecipient)
     {
         // Shown at the origin without becoming current, so the panel beneath stays current and is
         // not dismissed.
         ShowPanelNoAnimation("Panel-Pause", true, Vector3.zero, false);
     }

    public void ShowOKDialogue(GameObject confirmRecipient, string headerText, string messageText)
    {
    }

    /// <summary>
    /// Places the cash panel at the origin and turns it on without changing the current panel.
    /// </summary>
    public void ShowCashPanel()
    {
        ShowPanelNoAnimation("Panel-Cash", true, Vector3.zero, false);

        GameObject panel = GT_Helpers.FindInactiveObject(Settings.UIRoot, "Panel-Cash");

        panel.SetActive(true);
    }

	/// <summary>
	/// Shows the characters panel at the origin without making it current, then hands the dialogue
	/// type, texts, callback name and target to its UIMenuController_Characters2.
	/// </summary>
	public void ShowCharacterPanel(UIMenuController_Characters2.DialogueType dialogueType, string headerText, string bodyText, string buttonTextL, string buttonTextR, string functionName, GameObject functionTarget)
	{
		GameObject dialoguePanel = GT_Helpers.FindInactiveObject("UI Root", "Panel-Characters");
		ShowPanelNoAnimation("Panel-Characters", true, Vector3.zero, false);
		
		UIMenuController_Characters2 controller = dialoguePanel.GetComponent<UIMenuController_Characters2>();
		controller.SetCharacterDialogue(dialogueType, headerText, bodyText, buttonTextL, buttonTextR, functionName, 0, functionTarget);
	}



    /// <summary>
    /// The label text is set before the panel is shown; ShowPanel then makes it current, so
    /// whatever panel was current is animated out.
    /// </summary>
    public void ShowTutorialInstructionsPanel(UITutorialInstructions.DialogueType dType, string instructions)
    {
        GameObject dialoguePanel = GT_Helpers.FindInactiveObject(Settings.UIRoot, "Panel-TutorialInstructions");
        UITutorialInstructions controller = dialoguePanel.GetComponent<UITutorialInstructions>();
        controller.instructionsLabel.text = instructions;

        ShowPanel("Panel-TutorialInstructions", true);
    }

    private void PlayClipNameFromIndex(UIPanel panel, int index)
    {
        PlayClipNameFromIndex(panel, index, false);
    }

    /// <summary>
    /// Plays the clip named by the given index of the panel's AnimIndex, stopping every other clip
    /// on its Animation. Forward play starts at time 0 with speed 1; reverse starts at the clip's
    /// length with speed -1, so it runs from end to start. A panel without an AnimIndex is skipped
    /// silently; the panel must also hold an Animation with that clip.
    /// </summary>
    private void PlayClipNameFromIndex(UIPanel panel, int index, bool reverse)
    {
        
        AnimIndex animIndex = panel.GetComponent<AnimIndex>();
        if (animIndex == null)
        {
            return;
        }
        
        string clipName = animIndex.ClipByIndex(index);
        if (animIndex != null)
        {
            // Time and speed are set after Play on the clip's AnimationState, so they apply to the
            // playback just started.
            panel.GetComponent<Animation>().Play(clipName, PlayMode.StopAll);
            panel.GetComponent<Animation>()[clipName].time = 0;
            panel.GetComponent<Animation>()[clipName].speed = 1;
            if (reverse)
            {
                panel.GetComponent<Animation>()[clipName].time = panel.GetComponent<Animation>()[clipName].length;
                panel.GetComponent<Animation>()[clipName].speed = -1;
            }
        }
        else
        {
        }
    }

    /// <summary>
    /// Activates the named panel and plays its clip 0 without touching the current or previous
    /// panel.
    /// </summary>
    public void ShowSubPanel(string panelName)
    {
        UIPanel panel = GT_Helpers.FindInactiveObject(Settings.UIRoot, panelName).GetComponent<UIPanel>();
        panel.gameObject.SetActive(true);
        if (panel != null)
        {

            PlayClipNameFromIndex(panel, 0);

        }

    }

    /// <summary>
    /// true shows the blocker panel at the origin without making it current; false turns it off
    /// immediately.
    /// </summary>
    public void DisableAllInteractivity(bool isDisabled)
    {
        if (isDisabled)
        {
            ShowPanelNoAnimation("Panel-InteractivityBlocker", true, Vector3.zero, false);
        }
        else
        {
            DismissPanelNoAnimation("Panel-InteractivityBlocker");
        }
    }

  
    /// <summary>
    /// Flips the summary panel's active state; when turning it on, it is first placed at local
    /// position (0, 0, -200).
    /// </summary>
    public void ToggleGameSummary()
    {
        UIPanel panel = GT_Helpers.FindInactiveObject(Settings.UIRoot, "Panel-GameSummary").GetComponent<UIPanel>();
        if (panel.gameObject.activeSelf)
        {
            panel.gameObject.SetActive(false);
        }
        else
        {
            panel.transform.localPosition = new Vector3(0, 0, -200);
            panel.gameObject.SetActive(true);
        }


    }

    /// <summary>
    /// Flips the balance panel's active state with no clip.
    /// </summary>
    public void ToggleBalancePanel()
    {
        UIPanel panel = GT_Helpers.FindInactiveObject(Settings.UIRoot, "Panel-Balance").GetComponent<UIPanel>();

        if (panel.gameObject.activeSelf)
        {
            panel.gameObject.SetActive(false);
        }
        else
        {
            panel.gameObject.SetActive(true);
        }
    }


    public virtual void IntroTeamPanel(bool visible, bool isOffense)
    {
        Debug.LogError("Need to put in the intro graphic again");
    }

    /// <summary>
    /// Tints the VColor and HColor sprites under introPanel with the team's uniform color while
    /// keeping each sprite's own alpha; for example, a sprite at alpha 0.5 given a red uniform
    /// becomes (1, 0, 0, 0.5). If either child is missing, neither is changed.
    /// </summary>
    public virtual void SetIntroColors(GameObject introPanel, int teamID)
    {
        GT_Team team = new GT_Team(teamID);
        int uniformColor = team.UniformColor;
        Color uColor = GT_Colors.GTGetUniformColor((GT_Colors.UniformColors)uniformColor);

        Transform vBar = introPanel.transform.Find("VColor");
        Transform hBar = introPanel.transform.Find("HColor");
        if (vBar == null || hBar == null)
        {
            return;
        }

        Color vColor = vBar.GetComponent<UISprite>().color;
        Color hColor = hBar.GetComponent<UISprite>().color;

        vBar.GetComponent<UISprite>().color = new Color(uColor.r, uColor.g, uColor.b, vColor.a);
        hBar.GetComponent<UISprite>().color = new Color(uColor.r, uColor.g, uColor.b, hColor.a);
    }

    //---------------------------------------------------------------
    //---------------------------------------------------------------
    //-----------  Instances and Events  ------------------------/
    //---------------------------------------------------------------
    //---------------------------------------------------------------
    
    
    protected override IEnumerator PlaySelection()
    {
        
        {
            // Runs the base handler to completion before this coroutine ends; no panel work is
            // done here.
            yield return base.PlaySelection();

        }
    }

    /// <summary>
    /// Waits one frame and does nothing else before the snap.
    /// </summary>
    protected override IEnumerator PreSnapStart()
    {
        yield return null;

    }

    /// <summary>
    /// Yields one frame without calling the base version.
    /// </summary>
    protected override IEnumerator Snapped(Football football)
    {

        {
            yield return null;

        }
    }

    /// <summary>
    /// Like PlaySelection, Catch, PlayEnd and KickOffStarted, this only waits on the base
    /// coroutine.
    /// </summary>
    protected override IEnumerator PlayStart()
    {

        {
            yield return base.PlayStart();

        }
    }

    protected override IEnumerator Catch(FP_Controller_Base ballCarrier)
    {
        {
            yield return base.Catch(ballCarrier);

        }
    }

    protected override IEnumerator PlayEnd()
    {

        {
            yield return base.PlayEnd();

        }
    }

    protected override IEnumerator KickOffStarted()
    {
        {
            
            yield return base.KickOffStarted();
        }
    }

    

    //Singleton
    public static PanelController Instance
    {
        // Returns the cached instance, else the first PanelController found in the loaded scene,
        // else a new one on a fresh object named "__MenuControllers". The !_instance test uses
        // Unity object truthiness, so a destroyed instance is looked up again.
        get
        {
            if (!_instance)
            {
                // check if an PanelController is already available in the scene graph
                var controllers = FindObjectsOfType(typeof(PanelController)) as PanelController[];
                if (controllers.Length>0) //only set it if there's actually one
                    _instance = controllers[0];
            }
            // nope, create a new one
            if (_instance == null)
            {
                var go = new GameObject();
                _instance = go.AddComponent<PanelController>();
                go.name = "__MenuControllers";
            }
            return _instance;
        }
    }

   
    /// <summary>
    /// Assigning CurrentPanel directly plays no clip and dismisses nothing.
    /// </summary>
    public UIPanel CurrentPanel
    {
        get { return _currentPanel; }
        set { _currentPanel = value; }
    }

    public UIPanel PrevPanel 
    {
        get { return _prevPanel; }
        set { _prevPanel = value; }
    }
}
