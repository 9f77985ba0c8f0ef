/*
 * Shows a stat as filled images at 0.1 fill per unit, so 7 fills 0.7, and shows the number in the
 * center label. With useHighlightColor the highlight image fills to the value and the sprite image
 * to one unit less, so the top unit shows in the highlight color. A value can be set at once or
 * counted up from 0, one unit per animationStepTime, and a new value stops any count-up in
 * progress.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TMPro;

public class UI_StatsWheel2 : MonoBehaviour {

    public Image spriteMeter;
    public Image highlightMeter;
    public TextMeshProUGUI meterLabel;
    public TextMeshProUGUI centerLabel;
    public bool showMeterLabel = true;
    public bool showCenterLabel = true;
    public bool useHighlightColor = true;

    public float animationStepTime = 0.03f;

    private Coroutine _animateRoutine;


	// Use this for initialization
	void Start () {
	    UpdateLabelDisplay();
	}
	


    public void UpdateLabelDisplay() {
        centerLabel.gameObject.SetActive(showCenterLabel);
        meterLabel.gameObject.SetActive(showMeterLabel);
    }

    public void SetStatsWheelValue(int statsValue, bool animate = true) {

        // When the meter already shows this value and no count-up is running, the label is not
        // updated either.
        if (_animateRoutine == null && !HasChangedValue(statsValue)) {
            return;
        }
        
        centerLabel.text = statsValue.ToString();

        UpdateLabelDisplay();

        // Stops the previous count-up so that it never writes the meters over this value.
        if (_animateRoutine != null) {
            StopCoroutine(_animateRoutine);
            _animateRoutine = null;
        }
        if (animate) {
            // The count starts from 0 even when the meter already showed a lower value.
            _animateRoutine = StartCoroutine(AnimateToValue(statsValue));
        }
        else {
            SetValueAndHighlight(statsValue);
        }
        
    }

    private bool HasChangedValue(int statsValue) {

        // Compares against the fill this value would give, e.g. 7 gives 0.7; equality holds
        // because the same product was stored when the value was set.
        float convertedVal = statsValue * .1f;

        float currVal = useHighlightColor ? highlightMeter.fillAmount : spriteMeter.fillAmount;

        if (convertedVal == currVal) {
            return false;
        }
        else {
            return true;
        }
    }


    IEnumerator AnimateToValue(int statsValue) {

        // The loop includes the target: 5 takes six steps, 0 through 5, about 0.18 seconds at the
        // default 0.03.
        for (int i = 0; i <= statsValue; i++) {

            SetValueAndHighlight(i);
           
            yield return new WaitForSeconds(animationStepTime);
        }
        // Cleared at the end so that a later call with the same value returns early.
        _animateRoutine = null;
    }

    private void SetValueAndHighlight(int value) {

        if (useHighlightColor) {
            highlightMeter.fillAmount = value * .1f;
            // Image.fillAmount clamps to the range 0 to 1, so a value of 0 leaves the sprite fill
            // at 0 rather than -0.1.
            spriteMeter.fillAmount = highlightMeter.fillAmount - .1f;
        }
        else {
            // The highlight image is emptied so that only the sprite image shows the value.
            highlightMeter.fillAmount = 0f;
            spriteMeter.fillAmount= value * .1f;
        }
    }
}
