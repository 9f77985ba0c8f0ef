/*
 * Restores an object to the pose, parent and physics state it had at Start. Reparo restores the
 * parent and the rigidbody's kinematic flag, then either snaps the pose back or tweens position,
 * rotation and scale with LeanTween over reparoTime. Every tween gets the same easing from
 * animType, and subclasses can override any step.
 */
using UnityEngine;
using System.Collections;

public class Reparo_Base : MonoBehaviour 
{
    protected Transform _initialParent;
    protected Vector3   _initialPosition;
    protected Vector3   _initialScale;
    protected Quaternion _initialRotation;

    protected bool _initialIsKinematic;

    public GoTweenAnimTypes animType;
    public bool animateReparo = true;
    public float reparoTime = .5f;
    public bool repairPos = true;
    public bool repairRot = true;
    public bool repairScale = true;
    public bool repairMaterial = true;
    public bool repairTransparency = true;

    // Use this for initialization
    void Start () 
    {
        _initialParent = transform.parent;
        _initialPosition = transform.localPosition;
        _initialScale = transform.localScale;
        // Rotation is captured in world space, while position and scale are captured local to the
        // parent.
        _initialRotation = transform.rotation;

        if (GetComponent<Rigidbody>() != null) {
            // Without a Rigidbody the flag stays false and is never applied.
            _initialIsKinematic = GetComponent<Rigidbody>().isKinematic;
        }
    }

    public virtual void Reparo()
    {
        // A disabled component ignores Reparo.
        if (enabled == false) {
            return;
        }
        StartCoroutine(Reparo_CR());
    }

    protected virtual IEnumerator Reparo_CR()
    {
        // The parent is restored before the pose so the local position and scale refer to the
        // original parent.
        transform.parent = _initialParent;

        if (GetComponent<Rigidbody>() != null) {
            GetComponent<Rigidbody>().isKinematic = _initialIsKinematic;
        }

        ReparoAnimate();
        yield return null;
    }

    protected virtual void InstantReparo()
    {
        if (repairPos) {
            transform.localPosition = _initialPosition;
        }

        if (repairRot) {
            transform.rotation = _initialRotation;
        }

        if (repairScale) {
            transform.localScale = _initialScale;
        }

        if (repairMaterial) {
        }

        if (repairTransparency) {
        }
    }

    protected virtual void ReparoAnimate()
    {
        if (animateReparo == false) {
            // Snapping applies only the repair flags that are set, so unselected properties keep
            // their current values.
            InstantReparo();
            return;
        }

        if (repairPos) {
            AnimatePosition();
        }

        if (repairRot) {
            AnimateRotation();
        }

        if (repairScale) {
            AnimateScale();
        }
    }

    protected virtual void AnimatePosition()
    {
        LTDescr tween = LeanTween.moveLocal(gameObject, _initialPosition, reparoTime);
        AddReparoParemeters(tween);
    }

    protected virtual void AnimateRotation()
    {
        LTDescr tween = LeanTween.rotateLocal(gameObject, _initialRotation.eulerAngles, reparoTime);
        AddReparoParemeters(tween);
    }

    protected virtual void AnimateScale()
    {
        LTDescr tween = LeanTween.scale(gameObject, _initialScale, reparoTime);
        AddReparoParemeters(tween);
    }

    protected virtual void AddReparoParemeters(object anim)
    {
        // The argument is cast to LTDescr, so anything else throws InvalidCastException.
        LTDescr lt = (LTDescr)anim;

        lt.setEase(animType);
    }
}
