using UnityEngine;
using System.Collections;
using TMPro;

/// <summary>
/// A short text ("TIPPED!", "DROPPED!") shown on the canvas over a world position; it rises and
/// deactivates itself after showTime, ready to be used again.
/// </summary>
public class ActionTextUGUI : MonoBehaviour
{
	public TextMeshProUGUI label;
	public float showTime = 1.2f;
	public float riseSpeed = 80f;

	public void ShowActionText(string message, Vector3 worldPos)
	{
		gameObject.SetActive(true);
		label.text = message;
		RectTransform rect = GetComponent<RectTransform>();
		rect.anchoredPosition = GetComponentInParent<Canvas>().WorldToCanvas(worldPos, Camera.main);
		StopAllCoroutines();
		StartCoroutine(Rise_CR(rect));
	}

	IEnumerator Rise_CR(RectTransform rect)
	{
		for (float t = 0f; t < showTime; t += Time.deltaTime)
		{
			rect.anchoredPosition += Vector2.up * riseSpeed * Time.deltaTime;
			yield return null;
		}
		gameObject.SetActive(false);
	}
}
