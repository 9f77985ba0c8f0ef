/*
 * Drives the blast-ball and cluster-ball buttons from gameplay events. The buttons are shown at
 * game start and hidden at game end. They become pressable once a pass is thrown and are locked
 * again at pre-snap, on an incompletion and on a target hit. Pressing a button asks
 * InputController to engage the matching special football.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MiniGame_BoostButtonsUI : MessengerEnabledBehavior 
{
    public Button BlastBallButton;
    public Button ClusterBallButton;

    public override void OnEnable()
    {
        // The base call runs first, then the buttons start locked on every enable.
        base.OnEnable();
        SetButtonsInteractability(false);
    }

    /// <summary>
    /// Engaging the cluster ball locks both buttons.
    /// </summary>
    public void EngageClusterBall()
    {
        InputController.Instance.EngageSpecial(Football.FootballType.ClusterBall);
        SetButtonsInteractability(false);
    }

    public void EngageBlastBall()
    {
        // Engaging the blast ball locks only the cluster button and leaves the blast button's
        // state unchanged.
        SetButtonInteractability(false, ClusterBallButton);
        InputController.Instance.EngageSpecial(Football.FootballType.BlastBall);
    }


    public void SetButtonsActive(bool active)
    {
        BlastBallButton.gameObject.SetActive(active);
        ClusterBallButton.gameObject.SetActive(active);
    }

    public void SetButtonsInteractability(bool isInteractable)
    {
        SetButtonInteractability(isInteractable, BlastBallButton);
        SetButtonInteractability(isInteractable, ClusterBallButton);

    }

    public void SetButtonInteractability(bool isInteractable, Button button)
    {
        // Interactability changes even when the button has no child Text.
        button.interactable = isInteractable;
        
        Text text = button.GetComponentInChildren<Text>();
        if (text == null) {
            return;
        }
        
        // Color is a struct, so the value is copied, its alpha set, then written back. The alpha
        // is 1 when interactable and 0.5 when not.
        Color textColor = button.GetComponentInChildren<Text>().color;
        
        if (isInteractable) {
            textColor.a = 1f;
        } else {
            textColor.a = .5f;
        }
        
        button.GetComponentInChildren<Text>().color = textColor;
    }

    protected override IEnumerator GameStartedFromSS()
    {
        SetButtonsActive(true);
        yield return null;
    }
    
    protected override IEnumerator GameEndedFromSS()
    {
        SetButtonsActive(false);
        yield return null;
    }

    protected override IEnumerator Passed(Football football)
    {
        SetButtonsInteractability(true);
        yield return null;
    }

    protected override IEnumerator PreSnapStart()
    {
        SetButtonsInteractability(false);
        yield return null;
    }

    protected override IEnumerator Incomplete(Football football)
    {
        SetButtonsInteractability(false);
        yield return null;
    }
    
    protected override IEnumerator TargetHit(Football football)
    {
        SetButtonsInteractability(false);
        yield return null;
    }
}
