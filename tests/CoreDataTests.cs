using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs resting on the database: cash (J5), career stats (J14) and player upgrades (J13), in the host's scene.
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
		Assert.True(q.Step());
		PlayerAttributes attributes = PlayerAttributes.FromQuery(q);
		q.Release();
		return attributes;
	}

	[Fact]
	public void J5_CashIsAddedWithdrawnAndShortfallLeadsToTheStore()
	{
		Boot();
		AccountController account = Object.FindObjectOfType<AccountController>();
		Assert.Equal(5000, account.Cash);

		account.AddCash(250);
		Assert.Equal(4750, account.CashWithdrawl(500));
		Assert.True(account.HasEnoughCash(4750));
		GameObject confirm = PanelController2.Instance.FetchPanelGameObject("Confirm");
		Assert.False(confirm.activeSelf);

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
	public void J14_GameStatsAddUpToTheCareerStatsScreen()
	{
		BootWithCareer();
		int qb = PlayerFileManagement.GetTeamActivePlayerIDs()[0];
		new PlayerCareerStats(qb, new PlayerGameStats { completions = 12, attempts = 20, passingYards = 180.5f, passingTDs = 2, longestRush = 9f });
		new PlayerCareerStats(qb, new PlayerGameStats { completions = 3, attempts = 5, passingYards = 40f, interceptions = 4, longestRush = 4f });
		Assert.Equal(2, new PlayerCareerStats(qb).gamesPlayed);

		Do("send Panel-MainMenu HideAndShowRight CareerStats", "wait 1");
		UI_StatsRow2[] rows = PanelController2.Instance.FetchPanelGameObject("CareerStats").GetComponentsInChildren<UI_StatsRow2>();
		Assert.Contains(rows, r => r.column1.text == "15/25" && r.column2.text == "60.0" && r.column3.text == "220.5" && r.column5.text == "2" && r.column6.text == "4" && r.column7.text == "75.9");
		Assert.Contains(rows, r => r.column6.text == "9.0" && r.column7.text == string.Empty);
	}

	[Fact]
	public void J14_CareerStatsBeforeAnyCareerShowAnEmptyTeamRecord()
	{
		Boot();
		Do("send Panel-MainMenu HideAndShowRight CareerStats", "wait 1");
		UI_StatsRow2[] rows = PanelController2.Instance.FetchPanelGameObject("CareerStats").GetComponentsInChildren<UI_StatsRow2>();
		Assert.Contains(rows, r => r.column1.text == "0" && r.column3.text == "0.00");
	}

	[Fact]
	public void J13_CompletedUpgradeRaisesRatingsUpToPotential()
	{
		BootWithCareer();
		Assert.NotNull(Object.FindObjectOfType<UpgradesController>());
		int receiver = PlayerFileManagement.GetTeamActivePlayerIDs()[1];
		DB.Execute("UPDATE Players SET nSpeed = 60, nSpeedP = 61, nCatch = 50, nCatchP = 70 WHERE nPlayerID = ?", receiver);
		// Seed Game Changer (5): +3 speed and catch at most, up to potential; 180 s x 1.3 = 234 s.
		const int gameChanger = 5;

		Messenger.ReportGenericEvent(Messenger.GenericEvents.StartUpgrade, new ArrayList { gameChanger, receiver });
		Run(230f);
		Assert.Equal(60f, StoredAttributes(receiver)._speed);
		Assert.Empty(UpgradesController.GetCompletedUpgradeIDs(receiver));

		Run(6f);
		PlayerAttributes after = StoredAttributes(receiver);
		Assert.Equal(61f, after._speed);
		Assert.Equal(53f, after._catch);
		Assert.Contains(gameChanger, UpgradesController.GetCompletedUpgradeIDs(receiver).ToArray());
	}
}
