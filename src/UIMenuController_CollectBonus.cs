using TMPro;
using UnityEngine;

/// <summary>
/// Panel that offers a bonus to collect.
/// </summary>
public class UIMenuController_CollectBonus : MonoBehaviour
{
	public enum BonusTypes
	{
		Video,
		Daily
	}

	/// <summary>The bonus on offer; set by PanelController2.ShowCollectBonusPanel.</summary>
	public BonusTypes bonusType;

	public TextMeshProUGUI bonusLabel;

	/// <summary>The cash of each bonus type is tunable ("VideoBonus", "DailyBonus").</summary>
	int BonusCash()
	{
		return RCPrefs.GetEncryptedInt(bonusType + "Bonus", 250);
	}

	void OnEnable()
	{
		bonusLabel.text = BonusCash().ToString();
	}

	public void Collect()
	{
		AccountController.Instance.AddCash(BonusCash());
		GetComponent<Panel_Base>().HidePanel();
	}
}
