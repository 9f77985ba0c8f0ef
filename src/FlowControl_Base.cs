/*
 * Plays inspector-assigned lists of tween controllers for four phases: introduction, engage,
 * disengage and levoduction. Engage and Disengage can first broadcast "Stop" to this GameObject's
 * components, so running tweens halt before the new list starts. Levoduction chains a default
 * Disengage, which does stop animations, before its own list. Each phase returns silently when its
 * list is null.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlowControl_Base : MonoBehaviour {

    public float introDuration;

    public List<GoTweenController_Base> introductionAnims;
    public List<GoTweenController_Base> engageAnims;
    public List<GoTweenController_Base> disengageAnims;
    public List<GoTweenController_Base> levoductionAnims;

    public void Engage()
    {
        // The parameterless Engage does not stop running animations, while the parameterless
        // Disengage does.
        Engage(false);
    }

    public void Engage(bool stopAnimations)
    {
        if (engageAnims == null) {
            return;
        }

        if(stopAnimations) {
            // SendMessage invokes a method named Stop on every component of this GameObject that
            // has one.
            gameObject.SendMessage("Stop"); 
        }
        foreach (GoTweenController_Base gt in engageAnims) {
            // Engage skips null entries; the other three phases call every entry directly.
            if (gt != null) {
                gt.StartAnimationSequence();
            }
        }
    }

    public void Disengage()
    {
        Disengage(true);
    }

    public void Disengage(bool stopAnimations)
    {
        if (disengageAnims == null) {
            return;
        }

        if(stopAnimations) {
            gameObject.SendMessage("Stop"); 
        }
        foreach (GoTweenController_Base gt in disengageAnims) {
            gt.StartAnimationSequence();
        }
    }

    public void Introduction()
    {
        if (introductionAnims == null) {
            return;
        }
        foreach (GoTweenController_Base gt in introductionAnims) {
            gt.StartAnimationSequence();
        }
    }

    public void Levoduction()
    {
        // A null levoduction list returns before Disengage, so nothing disengages either.
        if (levoductionAnims == null) {
            return;
        }
        Disengage();
        foreach (GoTweenController_Base gt in levoductionAnims) {
            gt.StartAnimationSequence();
        }
    }
}
