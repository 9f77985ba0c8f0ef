using UnityEngine;
using TMPro;

/// <summary>
/// One game of a tournament bracket: the two teams (top and bottom) with helmet, name, score and
/// winner mark, highlighted when it is the game to play next.
/// </summary>
public class UI_TourneySlot2 : MonoBehaviour
{
	public enum SlotTypes
	{
		None,
		Top,
		Bottom
	}

	public GameObject content;
	public GameObject activeGameHighlight;
	public TextMeshProUGUI topName;
	public TextMeshProUGUI bottomName;
	public TextMeshProUGUI topScore;
	public TextMeshProUGUI bottomScore;
	public Helmet2 topHelmet;
	public Helmet2 bottomHelmet;
	public GameObject topWinner;
	public GameObject bottomWinner;

	public void DisplaySlotContent(bool show)
	{
		content.SetActive(show);
	}

	/// <summary>The game to play next: highlighted, no scores, no winner.</summary>
	public void SetActiveGameMode()
	{
		activeGameHighlight.SetActive(true);
		SetScore(SlotTypes.None, 0);
		SetWinner(SlotTypes.None);
	}

	public void SetNormalMode()
	{
		activeGameHighlight.SetActive(false);
	}

	public void SetTeamName(SlotTypes slot, string name)
	{
		(slot == SlotTypes.Top ? topName : bottomName).text = name.ToUpper();
	}

	public void SetHelmetColor(SlotTypes slot, GT_Uniform uniform)
	{
		(slot == SlotTypes.Top ? topHelmet : bottomHelmet).SetHelmetColorsFromUniform(uniform);
	}

	/// <summary>None clears both scores.</summary>
	public void SetScore(SlotTypes slot, int score)
	{
		if (slot == SlotTypes.None)
		{
			topScore.text = string.Empty;
			bottomScore.text = string.Empty;
			return;
		}
		(slot == SlotTypes.Top ? topScore : bottomScore).text = score.ToString();
	}

	/// <summary>None clears both winner marks.</summary>
	public void SetWinner(SlotTypes slot)
	{
		topWinner.SetActive(slot == SlotTypes.Top);
		bottomWinner.SetActive(slot == SlotTypes.Bottom);
	}
}
