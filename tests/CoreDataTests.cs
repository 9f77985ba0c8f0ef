using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs resting on the database: cash (J5), career stats (J14) and player upgrades (J13).
/// </summary>
public class CoreDataTests : GameTest
{
	/// <summary>A career row made active, with a generated team of a quarterback and three receivers.</summary>
	private static void NewCareer()
	{
		DB.Execute("INSERT INTO Careers (nTeamID) VALUES (-1)");
		Career.Instance.CareerID = (int)DB.Instance.db.LastInsertRowId();
		Career.Instance.CareerTeamID = PlayerFileManagement.GenerateTeam(1, 3, 0);
	}

	private static PlayerAttributes StoredAttributes(int playerID)
	{
		SQLiteQuery q = DB.Query("SELECT * FROM Players WHERE nPlayerID = ?", playerID);
		Assert.True(q.Step());
		PlayerAttributes attributes = PlayerAttributes.FromQuery(q);
		q.Release();
		return attributes;
	}

	private static GameObject Child(Transform parent, string name)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent);
		return go;
	}

	/// <summary>The "UI Root" with the Confirm dialogue and the Store panel, both hidden.</summary>
	private static void BuildStoreUI()
	{
		Transform root = new GameObject(Settings.UIRoot).transform;
		foreach (string panelName in new[] { "Panel-Confirm", "Panel-Store" })
		{
			Child(root, panelName).AddComponent<Panel_Base>().gameObject.SetActive(false);
		}
		Transform confirm = root.Find("Panel-Confirm");
		Child(confirm, "Title").AddComponent<TextMeshProUGUI>();
		Child(confirm, "Message").AddComponent<TextMeshProUGUI>();
		foreach (string buttonName in new[] { "ButtonL", "ButtonR" })
		{
			GameObject button = Child(confirm, buttonName);
			button.AddComponent<Button>();
			Child(button.transform, "Label").AddComponent<TextMeshProUGUI>();
		}
	}

	[Fact]
	public void J5_CashIsAddedWithdrawnAndShortfallLeadsToTheStore()
	{
		BuildStoreUI();
		AccountController account = AccountController.Instance;
		Assert.Equal(5000, account.Cash);

		account.AddCash(250);
		Assert.Equal(4750, account.CashWithdrawl(500));
		Assert.True(account.HasEnoughCash(4750));
		GameObject confirm = GameObject.Find(Settings.UIRoot).transform.Find("Panel-Confirm").gameObject;
		Assert.False(confirm.activeSelf);

		Assert.False(account.HasEnoughCash(4751));
		Run(0.5f);
		Assert.True(confirm.activeSelf);
		Assert.Equal("GET CASH", confirm.transform.Find("ButtonR").GetComponentInChildren<TextMeshProUGUI>().text);
		confirm.transform.Find("ButtonR").GetComponent<Button>().onClick.Invoke();
		Run(0.5f);
		Assert.True(GameObject.Find(Settings.UIRoot).transform.Find("Panel-Store").gameObject.activeSelf);
		Assert.Equal(4750, account.Cash);
	}

	[Fact]
	public void J14_GameStatsAddUpToCareerTotals()
	{
		NewCareer();
		int qb = PlayerFileManagement.GetTeamActivePlayerIDs()[0];

		new PlayerCareerStats(qb, new PlayerGameStats { completions = 12, attempts = 20, passingYards = 180.5f, passingTDs = 2, longestRush = 9f });
		new PlayerCareerStats(qb, new PlayerGameStats { completions = 3, attempts = 5, passingYards = 40f, interceptions = 1, longestRush = 4f });

		PlayerCareerStats totals = new PlayerCareerStats(qb);
		Assert.Equal(2, totals.gamesPlayed);
		Assert.Equal(15, totals.completions);
		Assert.Equal(25, totals.attempts);
		Assert.Equal(220.5f, totals.passingYards);
		Assert.Equal(2, totals.passingTDs);
		Assert.Equal(1, totals.interceptions);
		Assert.Equal(9f, totals.longestRush);
	}

	[Fact]
	public void J13_CompletedUpgradeRaisesRatingsUpToPotential()
	{
		NewCareer();
		int receiver = PlayerFileManagement.GetTeamActivePlayerIDs()[1];
		DB.Execute("UPDATE Players SET nSpeed = 60, nSpeedP = 61, nCatch = 50, nCatchP = 70 WHERE nPlayerID = ?", receiver);
		PlayerAttributes before = StoredAttributes(receiver);
		const int gameChanger = 5;
		DB.Execute("UPDATE UpgradeTypes SET nTime = 10 WHERE nID = ?", gameChanger);
		int increment = UpgradesController.GetUpgradeTypesInt(gameChanger, "nSpeedMod");

		new GameObject("Upgrades").AddComponent<UpgradesController>();
		Run(0.1f);
		Messenger.ReportGenericEvent(Messenger.GenericEvents.StartUpgrade, new ArrayList { gameChanger, receiver });
		Run(6f);
		Assert.Equal(60f, StoredAttributes(receiver)._speed);

		Run(8f);
		PlayerAttributes after = StoredAttributes(receiver);
		Assert.Equal(61f, after._speed);
		Assert.Equal(60f + before.GetMaxPossible("speed", increment), after._speed);
		Assert.Equal(50f + before.GetMaxPossible("catch", increment), after._catch);
		Assert.Equal(53f, after._catch);
		Assert.Contains(gameChanger, UpgradesController.GetCompletedUpgradeIDs(receiver).ToArray());
	}
}
