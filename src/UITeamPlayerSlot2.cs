using UnityEngine;
using System.Collections;
using TMPro;

/// <summary>
/// One active-roster slot of the team manager: the player's render, name and level, and a status bar
/// (upgrade now). Pressing the slot opens the swap list for it.
/// </summary>
public class UITeamPlayerSlot2 : MonoBehaviour
{
	public enum SlotPanelModes
	{
		Normal
	}

	public enum StatusBarModes
	{
		None,
		UpgradeNow
	}

	public int slotIndex;
	public int slotPlayerID;
	public UI_PlayerRenderer playerRenderer;
	public TextMeshProUGUI nameLabel;
	public TextMeshProUGUI levelLabel;
	public GameObject upgradeNowBar;

	FP_Controller_Base _player;
	bool _waitingForUniform;

	/// <summary>The player is loaded on the next frame; WaitingForUniformUpdate is true until he is shown.</summary>
	public void SetSlotPlayer(int playerID)
	{
		slotPlayerID = playerID;
		_waitingForUniform = true;
		StartCoroutine(LoadPlayer_CR(playerID));
	}

	IEnumerator LoadPlayer_CR(int playerID)
	{
		yield return null;
		if (_player != null)
		{
			PlayerFileManagement.UnloadPlayer(_player.transform);
		}
		_player = PlayerFileManagement.LoadPlayer(playerID).GetComponent<FP_Controller_Base>();
		FP_PlayerAttributes attr = _player.Attributes;
		nameLabel.text = (attr.FirstName + " " + attr.LastName).ToUpper();
		levelLabel.text = "LVL " + (int)attr.Overall;
		playerRenderer.SetPlayer(_player, true);
		playerRenderer.UpdateUniform(attr.UniformID);
		_waitingForUniform = false;
	}

	public bool WaitingForUniformUpdate()
	{
		return _waitingForUniform;
	}

	public void UpdateStatusBar(object upgrade, StatusBarModes mode)
	{
		upgradeNowBar.SetActive(mode == StatusBarModes.UpgradeNow);
	}

	/// <summary>Button click: the team manager above opens the swap list for this slot.</summary>
	public void SlotPressed()
	{
		SendMessageUpwards("ShowSwapPanel", slotIndex);
	}
}
