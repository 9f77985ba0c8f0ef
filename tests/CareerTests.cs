using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CareerTests : GameTest
{
	/// <summary>Records which Messenger hooks ran, with their arguments.</summary>
	public class HookRecorder : MessengerEnabledBehavior
	{
		public List<string> Calls = new List<string>();

		protected override IEnumerator KickOffStarted() { Calls.Add("KickOffStarted"); return base.KickOffStarted(); }
		protected override IEnumerator Snapped(Football football) { Calls.Add("Snapped"); return base.Snapped(football); }
		protected override IEnumerator GameQuit() { Calls.Add("GameQuit"); return base.GameQuit(); }
		protected override IEnumerator SelectPlayer(int playerID, int upgradeType) { Calls.Add("SelectPlayer " + playerID + " " + upgradeType); return base.SelectPlayer(playerID, upgradeType); }
		protected override IEnumerator CashPanelStatus(bool isOpen) { Calls.Add("CashPanelStatus " + isOpen); return base.CashPanelStatus(isOpen); }
		protected override IEnumerator PlayerReward(int player, string sType, int nRewardRef) { Calls.Add("PlayerReward " + player + " " + sType + " " + nRewardRef); return base.PlayerReward(player, sType, nRewardRef); }
	}

	[Fact]
	public void MessengerEventsReachTheHooksOfEnabledComponentsOnly()
	{
		HookRecorder on = new GameObject("on").AddComponent<HookRecorder>();
		HookRecorder off = new GameObject("off").AddComponent<HookRecorder>();
		off.enabled = false;

		Messenger.ReportGameplayEvent(Messenger.GameplayEvents.KickOff);
		Messenger.ReportBallEvent(Messenger.BallEvents.Snapped, null);
		Messenger.ReportSceneEvent(Messenger.SceneEvents.GameQuit);
		Messenger.ReportGenericEvent(Messenger.GenericEvents.UISelectPlayer, new ArrayList { 12, 3 });
		Messenger.ReportGenericEvent(Messenger.GenericEvents.CashPanelClosed);
		Messenger.ReportGenericEvent(Messenger.GenericEvents.PlayerReward, new ArrayList { 7, "PLAY", 3 });
		Messenger.ReportGameplayEvent(Messenger.GameplayEvents.TurnOverOnDowns);

		Assert.Equal(new[] { "KickOffStarted", "Snapped", "GameQuit", "SelectPlayer 12 3", "CashPanelStatus False", "PlayerReward 7 PLAY 3" }, on.Calls);
		Assert.Empty(off.Calls);

		Object.Destroy(on.gameObject);
		Run(0.1f);
		Messenger.ReportGameplayEvent(Messenger.GameplayEvents.KickOff);
		Assert.Equal(6, on.Calls.Count);
	}
}
