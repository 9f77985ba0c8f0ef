using UnityEngine;
using System.Collections;

/// <summary>
/// Career level map: a vertical strip of the 16 levels, scrolled to the level shown. The advance
/// animation scrolls from the previous level up to the new career level.
/// </summary>
public class UIMenuController_LevelMap : MonoBehaviour
{
	public RectTransform mapContent;
	/// <summary>Height of one level on the map.</summary>
	public float levelSpacing = 400f;
	public float advanceTime = 1.5f;

	const int MaxLevel = 16;
	int _currentMapLevel = 1;

	/// <summary>The level the map is scrolled to.</summary>
	public int CurrentMapLevel
	{
		get { return _currentMapLevel; }
	}

	public void ResetLevelMapPosition()
	{
		ScrollToLevel(Career.Instance.CareerLevel);
	}

	/// <summary>Plays once per level: it records LevelAdvanceAnimationShown when done.</summary>
	public void ShowAdvanceAnimation()
	{
		StartCoroutine(ShowAdvanceAnimation_CR());
	}

	IEnumerator ShowAdvanceAnimation_CR()
	{
		int level = Career.Instance.CareerLevel;
		for (float t = 0f; t < advanceTime; t += Time.deltaTime)
		{
			ScrollToLevel(Mathf.Lerp(level - 1, level, t / advanceTime));
			yield return null;
		}
		ScrollToLevel(level);
		Career.Instance.LevelAdvanceAnimationShown = 1;
	}

	void ScrollToLevel(float level)
	{
		level = Mathf.Clamp(level, 1f, MaxLevel);
		_currentMapLevel = Mathf.RoundToInt(level);
		mapContent.anchoredPosition = new Vector2(0f, -(level - 1f) * levelSpacing);
	}
}
