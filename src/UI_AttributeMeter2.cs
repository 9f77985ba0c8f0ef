using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TMPro;

/// <summary>
/// Bar meter of one player attribute (ratings 0-100): the value, the value with its modifier and the
/// potential, each an image fill. Callers set the labels.
/// </summary>
public class UI_AttributeMeter2 : MonoBehaviour
{
	public TextMeshProUGUI meterLabel;
	public TextMeshProUGUI meterValueLabel;
	public Image valueFill;
	public Image modifierFill;
	public Image potentialFill;
	public float animateTime = 0.5f;

	public void SetMeters(float value, float potential, float modifier, bool animate)
	{
		StopAllCoroutines();
		potentialFill.fillAmount = potential / 100f;
		if (animate && gameObject.activeInHierarchy)
		{
			StartCoroutine(FillMeters_CR(value / 100f, (value + modifier) / 100f));
		}
		else
		{
			SetFills(value / 100f, (value + modifier) / 100f, 1f);
		}
	}

	/// <summary>Both bars grow from empty over animateTime.</summary>
	IEnumerator FillMeters_CR(float value, float modified)
	{
		for (float t = 0f; t < animateTime; t += Time.unscaledDeltaTime)
		{
			SetFills(value, modified, t / animateTime);
			yield return null;
		}
		SetFills(value, modified, 1f);
	}

	void SetFills(float value, float modified, float progress)
	{
		valueFill.fillAmount = value * progress;
		modifierFill.fillAmount = modified * progress;
	}
}
