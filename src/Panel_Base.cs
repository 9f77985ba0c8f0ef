using UnityEngine;
using System.Collections;

/// <summary>
/// One uGUI menu panel (an object named "Panel-&lt;name&gt;" under the UI root). Shows and hides itself,
/// sliding in and out of the screen when animated, and hands over to another panel with a slide.
/// </summary>
public class Panel_Base : MonoBehaviour
{
	/// <summary>
	/// Bars and pop-ups (menu bar, HUD, dialogues, store) show over the current panel instead of
	/// replacing it.
	/// </summary>
	public bool overlay;
	public float slideTime = 0.3f;

	/// <summary>Distance past the screen edge where sliding panels start and end.</summary>
	const float OffScreen = 3000f;

	#region Show and hide
	/// <summary>Animated, the panel slides up from below the screen.</summary>
	public void ShowPanel(bool animate)
	{
		SlideIn(animate ? Vector2.down : Vector2.zero);
	}

	/// <summary>Animated, the panel slides down off the screen and is then deactivated.</summary>
	public void HidePanel(bool animate = true)
	{
		SlideOut(animate ? Vector2.down : Vector2.zero);
	}

	/// <summary>Hides this panel and shows the named one coming in from the left.</summary>
	public void HideAndShowLeft(string panelName)
	{
		HideAndShow(panelName, Vector2.left);
	}

	/// <summary>Hides this panel and shows the named one coming in from the right.</summary>
	public void HideAndShowRight(string panelName)
	{
		HideAndShow(panelName, Vector2.right);
	}

	/// <summary>Hides this panel and shows the named one coming in from the top.</summary>
	public void HideAndShowTop(string panelName)
	{
		HideAndShow(panelName, Vector2.up);
	}

	/// <summary>An overlay shows over this panel, which then stays.</summary>
	void HideAndShow(string panelName, Vector2 from)
	{
		Panel_Base panel = PanelController2.Instance.FetchPanelByName(panelName);
		if (panel == null || !panel.overlay)
		{
			SlideOut(-from);
		}
		PanelController2.Instance.ShowPanel(panelName, from);
	}
	#endregion

	#region Sliding
	/// <summary>Activates the panel and slides it from the given side (zero: at once) to the centre.</summary>
	internal void SlideIn(Vector2 from)
	{
		gameObject.SetActive(true);
		Slide(from * OffScreen, Vector2.zero, true);
	}

	/// <summary>Slides the panel from the centre off to the given side (zero: at once), then deactivates it.</summary>
	internal void SlideOut(Vector2 to)
	{
		if (gameObject.activeInHierarchy)
		{
			Slide(Vector2.zero, to * OffScreen, false);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	void Slide(Vector2 from, Vector2 to, bool staysActive)
	{
		StopAllCoroutines();
		RectTransform rect = GetComponent<RectTransform>();
		if (from == to)
		{
			rect.anchoredPosition = to;
			gameObject.SetActive(staysActive);
			return;
		}
		StartCoroutine(Slide_CR(rect, from, to, staysActive));
	}

	/// <summary>Runs on unscaled time, so panels still move while the game is paused.</summary>
	IEnumerator Slide_CR(RectTransform rect, Vector2 from, Vector2 to, bool staysActive)
	{
		for (float t = 0f; t < slideTime; t += Time.unscaledDeltaTime)
		{
			rect.anchoredPosition = Vector2.Lerp(from, to, t / slideTime);
			yield return null;
		}
		rect.anchoredPosition = to;
		gameObject.SetActive(staysActive);
	}
	#endregion
}
