using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HostTests : GameTest
{
	class EventProbe : MessengerEnabledBehavior
	{
		public readonly List<string> Seen = new List<string>();

		protected override IEnumerator Snapped(Football football)
		{
			Seen.Add("Snapped");
			yield return base.Snapped(football);
		}

		protected override IEnumerator PlayEnd()
		{
			Seen.Add("PlayEnd");
			yield return base.PlayEnd();
		}
	}

	[Fact]
	public void BootReachesMenuModeWithStoredQualityAndFeaturedPrices()
	{
		RCPrefs.SetEncryptedInt("QualitySettings", 7);
		RCPrefs.SetEncryptedInt("ColinKaepernickCost", 45000);
		Program.Boot("Preloader");
		Program.Execute("wait 3");

		Assert.Equal("GT_Loader", Application.loadedLevelName);
		Assert.Equal(GT_GameModeController.GameModes.Menu, Object.FindObjectOfType<GT_GameModeController>().CurrentGameMode);
		Assert.True(GameObject.Find("Panel-MainMenu").activeSelf);
		Assert.Equal(3, QualitySettings.GetQualityLevel());
		Assert.Equal(45000, PlayerFileManagement.GetFreeAgentInt("nCost", 1));
		Assert.Equal(40000, PlayerFileManagement.GetFreeAgentInt("nCost", 2));
	}

	[Fact]
	public void DebugKeysReportSnapAndPlayEnd()
	{
		Program.Boot("GT_Loader");
		Program.Execute("wait 1");
		EventProbe probe = new GameObject("Probe").AddComponent<EventProbe>();

		Program.Execute("key r");
		Assert.Equal(new[] { "Snapped" }, probe.Seen);
		Program.Execute("key q");
		Assert.Equal(new[] { "Snapped", "PlayEnd" }, probe.Seen);
	}
}
