/*
 * Stretches or narrows a UI object's horizontal scale to suit the screen, and offers static
 * helpers that classify the aspect ratio and compute a horizontal stretch factor. Awake records
 * the starting scale and OnEnable caches the aspect ratio from Settings. One frame after Start,
 * the x scale is multiplied by Settings.Instance.HorizontalUIMultiplier, or divided by it when
 * inVerseStretch is set.
 */
using UnityEngine;
using System.Collections;

public class UI_AspectRatio_AutoScale : MonoBehaviour
{
    public enum AspectRatios
    {
        Auto,
        AR4X3,
        AR16X9,
        AR3X2,
        AR5X3,
        AR16X10
    }

    static float baseHeight = 640;
    static float baseWidth = 960;

    Vector3 _initialScale;
    protected float _horizontalMultiplier;
    public bool inVerseStretch;

    protected AspectRatios _currentAspectRatio;

    public bool scaleFor_AR16x9 = true;
    public bool scaleFor_AR4x3 = true;
    public bool scaleFor_AR3x2 = true;

    // Use this for initialization
    [ExecuteInEditMode]
    void Awake()
    {
        // Captured once, so repeated FixAspecRatioScale calls start from the original scale and
        // never compound.
        _initialScale = transform.localScale;
    }

    void OnEnable()
    {
        _currentAspectRatio = Settings.Instance.DeviceAspectRatio;
    }

    IEnumerator Start()
    {
        yield return null;
        FixAspecRatioScale();
    }

    public virtual void FixAspecRatioScale()
    {
        Vector3 newScale = _initialScale;
        if (!inVerseStretch)
        {
            newScale.x *= Settings.Instance.HorizontalUIMultiplier;
        }
        else
        {
            newScale.x /= Settings.Instance.HorizontalUIMultiplier;
        }
        transform.localScale = newScale;
    }

    public static AspectRatios DetermineAspectRatio()
    {
        float aspectRatio = (float)Screen.width / (float)Screen.height;

        // Bands are based on width over height, e.g. 1024x768 gives 1.333 and AR4X3, and 1136x640
        // gives 1.775 and AR16X9; portrait ratios below 1 fall through to AR3X2.
        if (aspectRatio >= 1 && aspectRatio < 1.36f)
        {
            return AspectRatios.AR4X3;
        }
        else if (aspectRatio >= 1.36f && aspectRatio < 1.55f)
        {
            return AspectRatios.AR3X2;
        }
        else if (aspectRatio >= 1.55f && aspectRatio < 1.63f)
        {
            return AspectRatios.AR16X10;
        }
        else if (aspectRatio >= 1.63f && aspectRatio < 1.73f)
        {
            return AspectRatios.AR5X3;
        }
        else if (aspectRatio >= 1.73f)
        {
            return AspectRatios.AR16X9;
        }
        return AspectRatios.AR3X2;
    }

    public static float DetermineHorizontalUIMultiplier()
    {
        float verticalMultiplier = (float)Screen.height / baseHeight;

        // Width over height times height cancels to width, so the result, after adding 1, is
        // (width/height)/1.5; e.g. 1136x640 gives 1.775/1.5 ≈ 1.183.
        float horizontalMultiplier = (((float)Screen.width / (float)Screen.height * (float)Screen.height) / verticalMultiplier - baseWidth) / baseWidth;

        horizontalMultiplier = horizontalMultiplier + 1;
        return horizontalMultiplier;
    }

    public static AspectRatios DetermineAspectRatioOld()
    {
        float aspectRatio = (float)Screen.height / (float)Screen.width;
        //standard phone is like .6
        if (aspectRatio <= .6f)
        {
            return AspectRatios.AR16X9;
        }
        //ipad is .75
        if (aspectRatio >= .7f)
        {
            return AspectRatios.AR4X3;
        }

        return AspectRatios.AR3X2;
    }

}
