/*
 * Once at start, multiplies the attached LayoutElement's minHeight by 16:9 divided by the screen
 * aspect, so a 4:3 screen raises it by a third.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class minHeightAspectAdjuster : MonoBehaviour
{
    IEnumerator Start()
    {
        LayoutElement le = this.gameObject.GetComponent<LayoutElement>();

        float baseAspect = 16.0f / 9.0f;
        float currentAspect = (float)Screen.width / (float)Screen.height;

        float modifiedRatio = baseAspect / currentAspect;

        le.minHeight = le.minHeight * modifiedRatio;

        yield return null;
    }
}
