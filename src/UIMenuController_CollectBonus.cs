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
}
