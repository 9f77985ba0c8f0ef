/*
 * Checks data that lives in the database: the cash account, career stats summed from game stats,
 * and timed player upgrades. BootWithCareer leaves a career in place with the main menu showing
 * again, and StoredAttributes and StoredElapsedTime read Players and Upgrades rows straight from
 * the database, so the asserts see what was saved. Upgrade timing is checked by running simulated
 * seconds on either side of an upgrade's duration, including across a restart under comma
 * decimals.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// What rests on the database: cash, career stats and player upgrades, in the host's scene.
/// </summary>
public class CoreDataTests : GameTest
{
	/// <summary>Boots the scene and opens the team manager, which creates the career on first run.</summary>
	static void BootWithCareer()
	{
		Boot();
		Do("send Panel-MainMenu HideAndShowRight TeamManager", "wait 2", "send Panel-TeamManager HideAndShowRight MainMenu", "wait 1");
	}

	static PlayerAttributes StoredAttributes(int playerID)
	{
		SQLiteQuery q = DB.Query("SELECT * FROM Players WHERE nPlayerID = ?", playerID);
		// Step is expected to find the player's row; the query is released once PlayerAttributes
		// has read it.
		Assert.True(q.Step());
		PlayerAttributes attributes = PlayerAttributes.FromQuery(q);
		q.Release();
		return attributes;
	}

	[Fact]
	public void CashIsAddedWithdrawnAndShortfallLeadsToTheStore()
	{
		Boot();
		AccountController account = Object.FindObjectOfType<AccountController>();
		Assert.Equal(5000, account.Cash);

		account.AddCash(250);
		// 5000 + 250 - 500 leaves 4750, which CashWithdrawl returns, and HasEnoughCash accepts an
		// amount equal to the balance.
		Assert.Equal(4750, account.CashWithdrawl(500));
		Assert.True(account.HasEnoughCash(4750));
		GameObject confirm = PanelController2.Instance.FetchPanelGameObject("Confirm");
		Assert.False(confirm.activeSelf);

		// One more than the balance fails and, after half a second of running, opens the Confirm
		// panel; its GET CASH button leads to the Store without changing cash.
		Assert.False(account.HasEnoughCash(4751));
		Run(0.5f);
		Assert.True(confirm.activeSelf);
		Assert.Equal("GET CASH", confirm.transform.Find("ButtonR").GetComponentInChildren<TextMeshProUGUI>().text);
		confirm.transform.Find("ButtonR").GetComponent<Button>().onClick.Invoke();
		Run(0.5f);
		Assert.True(PanelController2.Instance.FetchPanelGameObject("Store").activeSelf);
		Assert.Equal(4750, account.Cash);
	}

	[Fact]
	public void GameStatsAddUpToTheCareerStatsScreen()
	{
		BootWithCareer();
		int qb = PlayerFileManagement.GetTeamActivePlayerIDs()[0];
		// Each PlayerCareerStats built with game stats records one game; the two here sum to 15/25
		// completions (60.0 percent), 220.5 yards, 2 TDs and 4 interceptions, and the longest rush
		// is the larger of 9 and 4.
		new PlayerCareerStats(qb, new PlayerGameStats { completions = 12, attempts = 20, passingYards = 180.5f, passingTDs = 2, longestRush = 9f });
		new PlayerCareerStats(qb, new PlayerGameStats { completions = 3, attempts = 5, passingYards = 40f, interceptions = 4, longestRush = 4f });
		Assert.Equal(2, new PlayerCareerStats(qb).gamesPlayed);

		Do("send Panel-MainMenu HideAndShowRight CareerStats", "wait 1");
		UI_StatsRow2[] rows = PanelController2.Instance.FetchPanelGameObject("CareerStats").GetComponentsInChildren<UI_StatsRow2>();
		Assert.Contains(rows, r => r.column1.text == "15/25" && r.column2.text == "60.0" && r.column3.text == "220.5" && r.column5.text == "2" && r.column6.text == "4" && r.column7.text == "75.9");
		Assert.Contains(rows, r => r.column6.text == "9.0" && r.column7.text == string.Empty);
	}

	[Fact]
	public void CareerStatsBeforeAnyCareerShowAnEmptyTeamRecord()
	{
		Boot();
		Do("send Panel-MainMenu HideAndShowRight CareerStats", "wait 1");
		UI_StatsRow2[] rows = PanelController2.Instance.FetchPanelGameObject("CareerStats").GetComponentsInChildren<UI_StatsRow2>();
		// With no career, the team record row shows zeros.
		Assert.Contains(rows, r => r.column1.text == "0" && r.column3.text == "0.00");
	}

	[Fact]
	public void CompletedUpgradeRaisesRatingsUpToPotential()
	{
		BootWithCareer();
		Assert.NotNull(Object.FindObjectOfType<UpgradesController>());
		int receiver = PlayerFileManagement.GetTeamActivePlayerIDs()[1];
		DB.Execute("UPDATE Players SET nSpeed = 60, nSpeedP = 61, nCatch = 50, nCatchP = 70 WHERE nPlayerID = ?", receiver);
		// Seed Game Changer (5): +3 speed and catch at most, up to potential; 180 s x 1.3 = 234 s.
		const int gameChanger = 5;

		Messenger.ReportGenericEvent(Messenger.GenericEvents.StartUpgrade, new ArrayList { gameChanger, receiver });
		// 230 s is short of the 234 s the upgrade takes, so speed is still 60 and nothing is
		// completed; 6 s more reaches 236 s, where speed 60 + 3 is capped at its potential 61
		// while catch rises to 53.
		Run(230f);
		Assert.Equal(60f, StoredAttributes(receiver)._speed);
		Assert.Empty(UpgradesController.GetCompletedUpgradeIDs(receiver));

		Run(6f);
		PlayerAttributes after = StoredAttributes(receiver);
		Assert.Equal(61f, after._speed);
		Assert.Equal(53f, after._catch);
		Assert.Contains(gameChanger, UpgradesController.GetCompletedUpgradeIDs(receiver).ToArray());
	}

	static float StoredElapsedTime(int typeID, int playerID)
	{
		// Rows are told apart by upgrade type and player.
		SQLiteQuery q = DB.Query("SELECT fElapsedTime FROM Upgrades WHERE nTypeID = ? AND nPlayer = ?", typeID, playerID);
		Assert.True(q.Step());
		float elapsed = (float)q.GetDouble("fElapsedTime");
		q.Release();
		return elapsed;
	}

	[Fact]
	public void RunningUpgradesAreSavedAndResumedEachForItsOwnCareerPlayerAndType()
	{
		BootWithCareer();
		WithCommaDecimals(() =>
		{
			// Seed Speed (1) and Strength (2): +5 at most, up to potential; 60 s x 1.3 = 78 s.
			Messenger.ReportGenericEvent(Messenger.GenericEvents.StartUpgrade, new ArrayList { 1, PlayerFileManagement.GetTeamActivePlayerIDs()[1] });
			Run(3f);
			int firstCareer = Career.Instance.CareerID;
			// A new career leaves the upgrade started 3 s earlier behind in the first career.
			Career.Instance.CreateNewCareer(1, false);
			int receiver = PlayerFileManagement.GetTeamActivePlayerIDs()[1], other = PlayerFileManagement.GetTeamActivePlayerIDs()[2];
			DB.Execute("UPDATE Players SET nSpeed = 60, nSpeedP = 70, nStrength = 60, nStrengthP = 70 WHERE nPlayerID IN (?, ?)", receiver, other);
			Messenger.ReportGenericEvent(Messenger.GenericEvents.StartUpgrade, new ArrayList { 1, receiver });
			Run(20f);
			Messenger.ReportGenericEvent(Messenger.GenericEvents.StartUpgrade, new ArrayList { 1, other });
			Messenger.ReportGenericEvent(Messenger.GenericEvents.StartUpgrade, new ArrayList { 2, receiver });
			Run(3f);
			// Each upgrade's time is saved in its own row, on a device with comma decimals too.
			Assert.InRange(StoredElapsedTime(1, receiver), 20f, 24f);
			Assert.InRange(StoredElapsedTime(2, receiver), 0.1f, 4f);

			// The first career was left ten minutes ago; a restart resumes this one's upgrades with their own rows.
			DB.Execute("UPDATE Upgrades SET sTimestamp = datetime('now', '-600 seconds') WHERE nCareerID = ?", firstCareer);
			Simulation.Reset();
			Boot();
			Run(56f);
			Assert.Equal(65f, StoredAttributes(receiver)._speed);
			Assert.Equal(60f, StoredAttributes(receiver)._strength);
			Assert.Equal(60f, StoredAttributes(other)._speed);
			// 20 s more brings both to 79 s, so they reach 65 as well.
			Run(20f);
			Assert.Equal(65f, StoredAttributes(other)._speed);
			Assert.Equal(65f, StoredAttributes(receiver)._strength);
		});
	}

	[Fact]
	public void AnUpgradesRewardIsGivenTheFirstTimeItIsCompletedOnly()
	{
		BootWithCareer();
		int rewards = 0;
		Messenger.GenericEvent countRewards = (genericEvent, objs) => rewards += genericEvent == Messenger.GenericEvents.PlayerReward ? 1 : 0;
		Messenger.GenericEventOccurred += countRewards;
		for (int i = 0; i < 2; i++)
		{
			// Seed New Play (12), rewarded with play 3, sped up to its end.
			Messenger.ReportGenericEvent(Messenger.GenericEvents.StartPlayUpgrade, new ArrayList { 3 });
			Run(0.5f);
			// Upgrade 12 is force-completed on both passes, yet the reward must come only once.
			Messenger.ReportGenericEvent(Messenger.GenericEvents.ForceCompleteUpgrade, new ArrayList { 12, 0 });
			Run(0.5f);
		}
		// The handler is removed because the event is static and would keep counting afterwards.
		Messenger.GenericEventOccurred -= countRewards;
		Assert.Equal(1, rewards);
	}
}
