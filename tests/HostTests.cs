/*
 * Checks what the host's boot leaves behind: encrypted prefs written before the preloader runs
 * must reach the quality level and the free-agent costs once the loader scene is in menu mode, and
 * the r and q debug keys must report a snap, then a play end.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HostTests : GameTest
{
	[Fact]
	public void BootReachesMenuModeWithStoredQualityAndFeaturedPrices()
	{
		RCPrefs.SetEncryptedInt("QualitySettings", 2);
		RCPrefs.SetEncryptedInt("ColinKaepernickCost", 45000);
		RCPrefs.SetEncryptedInt("DezBryantCost", 47000);
		Program.Boot("Preloader");
		Program.Execute("wait 3");

		Assert.Equal("GT_Loader", Application.loadedLevelName);
		Assert.Equal(GT_GameModeController.GameModes.Menu, Object.FindObjectOfType<GT_GameModeController>().CurrentGameMode);
		Assert.True(GameObject.Find("Panel-MainMenu").activeSelf);
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		Assert.Equal(45000, PlayerFileManagement.GetFreeAgentInt("nCost", 1));
		Assert.Equal(47000, PlayerFileManagement.GetFreeAgentInt("nCost", 2));
	}

	[Fact]
	public void DebugKeysReportSnapAndPlayEnd()
	{
		// Both handlers are attached before Boot, so the exact-list asserts also show that booting
		// itself reports no such event.
		List<string> seen = new List<string>();
		Messenger.BallEventOccurred += (ballEvent, football) => seen.Add(ballEvent.ToString());
		Messenger.GameplayEventOccurred += gameplayEvent => seen.Add(gameplayEvent.ToString());
		Boot();

		Program.Execute("key r");
		Assert.Equal(new[] { "Snapped" }, seen);
		Program.Execute("key q");
		Assert.Equal(new[] { "Snapped", "PlayEnd" }, seen);
	}
}
