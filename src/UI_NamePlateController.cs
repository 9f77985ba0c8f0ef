using UnityEngine;
using TMPro;

/// <summary>
/// Name plate of one player with his speed, strength and position meter (catch for receivers,
/// throw power for the quarterback).
/// </summary>
public class UI_NamePlateController : MonoBehaviour
{
	public FP_PlayerAttributes player;
	public TextMeshProUGUI nameLabel;
	public UI_AttributeMeter2 speedMeter;
	public UI_AttributeMeter2 strengthMeter;
	public UI_AttributeMeter2 flexMeter;

	void OnEnable()
	{
		RefreshMeters();
	}

	/// <summary>Shows the player's current attributes again, after they were changed.</summary>
	public void RefreshMeters()
	{
		if (player == null)
		{
			return;
		}
		nameLabel.text = player.LastName.ToUpper();
		speedMeter.SetMeters(player.Speed, player.SpeedP, 0f, false);
		strengthMeter.SetMeters(player.Strength, player.StrengthP, 0f, false);
		if (player.Position == FP_PlayerAttributes.Positions.QB)
		{
			flexMeter.SetMeters(player.ThrowPower, player.ThrowPowerP, 0f, false);
		}
		else
		{
			flexMeter.SetMeters(player.Catch, player.CatchP, 0f, false);
		}
	}
}
