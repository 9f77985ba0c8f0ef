using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using GooglePlayGames;
using Prime31;
using SIS;
using UnityEngine;
using Xunit;

public class ServicesTests : GameTest, System.IDisposable
{
	readonly List<string> _notices = new List<string>();

	public ServicesTests()
	{
		Messenger.GenericEventOccurred += RecordNotice;
	}

	public new void Dispose()
	{
		Messenger.GenericEventOccurred -= RecordNotice;
		base.Dispose();
	}

	void RecordNotice(Messenger.GenericEvents genericEvent, ArrayList objs)
	{
		if (genericEvent == Messenger.GenericEvents.Notification)
			_notices.Add((string)objs[0]);
	}

	[Fact]
	public void J17_StoreAnswersUnpaidAndFulfilsPurchasesMarkedPaid()
	{
		Boot();
		IAPListener listener = GameObject.Find("IAPManager").GetComponent<IAPListener>();
		int cash = AccountController.Instance.Cash;

		InAppPurchaseController.PurchaseProduct("gt2_pro_cash");
		Assert.Contains(_notices, n => n.Contains("gt2_pro_cash") && n.Contains("failed"));
		Assert.Equal(cash, AccountController.Instance.Cash);
		Assert.False(InAppPurchaseController.HasBeenPurchased("gt2_unlimited_energy"));

		// The billing stand-in never pays: the test marks products paid and reports them as the billing would.
		RCPrefs.SetEncryptedInt("gt2_pro_cash_value", 12500);
		foreach (string id in new[] { "gt2_pro_cash", "gt2_playbook_all", "gt2_unlimited_energy" })
		{
			PlayerPrefs.SetString("SIS_purchased", PlayerPrefs.GetString("SIS_purchased") + "\n" + id); // as a paid purchase records it
			listener.HandleSuccessfulPurchase(id);
		}

		Assert.Equal(cash + 12500, AccountController.Instance.Cash);
		Assert.Contains("12,500 Salary Cap Cash Purchased", _notices);
		Assert.Equal(0, DB.QueryInt("SELECT COUNT(*) AS n FROM Playbook WHERE nPlayStatus <> 2", "n"));
		for (int i = 0; i < 10; i++)
			EnergyController.Instance.IncrementDrain();
		Assert.True(EnergyController.Instance.CanPlay());
		Assert.True(InAppPurchaseController.HasBeenPurchased("gt2_unlimited_energy"));
	}

	[Fact]
	public void J18_SmsInviteRewardIsPaidOncePerNumber()
	{
		Boot();
		Career.Instance.CheckForAndCreateCareer(); // as opening the team manager does
		SMSController sms = GameObject.Find("SMSController").GetComponent<SMSController>();
		int cash = AccountController.Instance.Cash;
		int reward = SMSController.SMSRewardAmount();
		Assert.True(reward > 0);

		sms.StartSMSReward();
		sms.SendMessage("OnApplicationPause", false);
		Run(1f);
		sms.SendMessage("OnApplicationPause", false);
		Run(1f);

		Assert.Equal(cash + reward, AccountController.Instance.Cash);
		Assert.True(SMSController.CheckIfNumberAlreadySent("9999999999"));
		Assert.Equal(1, SMSController.GetSentSMSCount());
		Assert.True(SMSController.HasSMSBeenUsedThisLaunch());

		sms.HandleSelectContactInfo("9999999999");
		Run(1f);
		Assert.Contains(_notices, n => n.StartsWith("That number has already been used"));
		Assert.Equal(cash + reward, AccountController.Instance.Cash);
		Assert.Equal(1, SMSController.GetSentSMSCount());
	}
	[Fact]
	public void J21_ScheduledNotificationIdsAreKeptInPrefsAndCancelledAfterARestart()
	{
		Boot();
		GT_NotificationsWrapper.ScheduleLocalNotification(3600, "Your energy is full", "Play");
		NotificationsController.TestNotifications();
		string[] ids = PlayerPrefs.GetString("PendingNotificationIDs").Split(',');
		Assert.Equal(2, ids.Length);
		Assert.All(ids, id => Assert.Contains(EtceteraAndroid.notifications, n => n.id.ToString() == id));

		Simulation.Reset();
		Boot();
		GT_NotificationsWrapper.CancelAllLocalNotifications();

		Assert.Equal("", PlayerPrefs.GetString("PendingNotificationIDs"));
		Assert.DoesNotContain(EtceteraAndroid.notifications, n => ids.Contains(n.id.ToString()));
	}

	/// <summary>Serves "png &lt;path&gt;" for any GET under http://127.0.0.1:&lt;port&gt;/ads/ until disposed.</summary>
	static HttpListener StartAdServer(out string directory)
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		directory = "http://127.0.0.1:" + port + "/ads/";
		HttpListener server = new HttpListener();
		server.Prefixes.Add(directory);
		server.Start();
		Task.Run(() =>
		{
			while (true)
			{
				HttpListenerContext context;
				try { context = server.GetContext(); }
				catch (System.Exception) { return; }
				byte[] body = Encoding.ASCII.GetBytes("png " + context.Request.Url.AbsolutePath);
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		});
		return server;
	}

	[Fact]
	public void J20_HouseAdsAreDownloadedToTheDataFolderAndTheVersionRecorded()
	{
		using (HttpListener server = StartAdServer(out string directory))
		{
			PlayerPrefs.SetString("HouseAdsServerDirectory", directory);
			PlayerPrefs.SetInt(GT_HouseAdsDownloader.HouseAdCountPref, 2);
			PlayerPrefs.SetInt(GT_HouseAdsDownloader.RemoteAdVersionPref, 3);
			Boot();

			Stopwatch clock = Stopwatch.StartNew();
			while (PlayerPrefs.GetInt(GT_HouseAdsDownloader.CurrentAdVersionPref) != 3 && clock.Elapsed.TotalSeconds < 10)
				Simulation.Frame();
		}

		Assert.Equal("png /ads/GT2_HouseAd_1.png", File.ReadAllText(Path.Combine(DataPath, "GT2_HouseAd_1.png")));
		Assert.Equal("png /ads/GT2_HouseAd_2.png", File.ReadAllText(Path.Combine(DataPath, "GT2_HouseAd_2.png")));
		Assert.False(File.Exists(Path.Combine(DataPath, "GT2_HouseAd_3.png")));
		Assert.Equal(3, PlayerPrefs.GetInt(GT_HouseAdsDownloader.CurrentAdVersionPref));
		Assert.Equal(1, PlayerPrefs.GetInt(UIMenuController_HouseAds.AnyHouseAdAvailablePref));
	}

	class TestSceneScript : SceneScript_Base { }

	/// <summary>Gives each unset public GameObject and widget field of the screen an object of its own.</summary>
	static void Wire(Component screen)
	{
		foreach (FieldInfo f in screen.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.FieldType == typeof(GameObject))
				f.SetValue(screen, new GameObject(f.Name));
			else if (typeof(MonoBehaviour).IsAssignableFrom(f.FieldType) && f.GetValue(screen) == null)
			{
				Component widget = new GameObject(f.Name).AddComponent(f.FieldType);
				if (widget is UI_StatsRow2)
					Wire(widget);
				f.SetValue(screen, widget);
			}
		}
	}

	/// <summary>A career's tournament game of the level in the bracket slot, with its four players' stats.</summary>
	static StatsTracker PlayedGame(int level, int bracketSlot, float passingYards)
	{
		Career.Instance.CheckForAndCreateCareer();
		int tourneyID = TourneyFileManager.TourneyID(level);
		DB.Execute("INSERT INTO Games (nCareerID, nGameType, nTourneyID, nTourneyBracketSlot) VALUES (?, 1, ?, ?)", Career.Instance.CareerID, tourneyID, bracketSlot);
		GT_Game game = new GT_Game(DB.QueryInt("SELECT MAX(nGameID) AS n FROM Games", "n"));
		if (!SceneScript_Base.DoesExist())
		{
			AudioController.Instance.gameObject.AddComponent<FP_ManageListeners>();
			new GameObject("__SceneScriptController").AddComponent<TestSceneScript>();
			new GameObject("__GameplayControllers").AddComponent<ScoreKeeper_StandardGame>();
			Team_Offense.Instance.TeamName = "Tigers";
			Team_Defense.Instance.TeamName = "Bears";
		}
		SceneScript_Base.Instance.ActiveGame = game;
		StatsTracker stats = StatsTracker.Instance;
		stats.StatsGameID = game.GameID;
		stats.QB = new PlayerGameStats { passingYards = passingYards, completions = 9, attempts = 12, passingTDs = 2 };
		stats.xWR = new PlayerGameStats { receptions = 9, receivingYards = passingYards, receivingTDs = 2 };
		stats.yWR = new PlayerGameStats();
		stats.zWR = new PlayerGameStats();
		foreach (PlayerGameStats player in new[] { stats.QB, stats.xWR, stats.yWR, stats.zWR })
			player.player = Object.Instantiate(Resources.Load<FP_Controller_Base>(player == stats.QB ? "Players/QB" : "Players/WR"));
		return stats;
	}

	static UIMenuController_GameSummary2 ShowGameSummary()
	{
		UIMenuController_GameSummary2 summary = new GameObject("Panel-GameSummary").AddComponent<UIMenuController_GameSummary2>();
		Wire(summary);
		summary.EveryplayButton.SetActive(true);
		summary.earnCashButton.SetActive(true);
		Run(0.1f);
		return summary;
	}

	[Fact]
	public void J19_EndOfGameStatsReportAchievementsAndRoundThreeOnScoresTheLeaderboard()
	{
		GT_Achievements.SignIn();
		StatsTracker stats = PlayedGame(2, 4, 250f);
		Messenger.ReportSceneEvent(Messenger.SceneEvents.GameEndedFromSS);
		Run(2f);

		PlayGamesPlatform games = PlayGamesPlatform.Instance;
		Assert.Equal(1000, games.GetSteps("gt2_ac_qb_rookie"));
		Assert.Equal(250, games.GetSteps("gt2_ac_qb_pro"));
		Assert.True(games.IsUnlocked("gt2_ac_passing_200"));
		Assert.False(games.IsUnlocked("gt2_ac_passing_300"));
		Assert.Equal(2, games.GetSteps("gt2_ac_scorer_rookie"));

		UIMenuController_GameSummary2 summary = ShowGameSummary();
		Assert.Empty(games.GetScores("gt2_lb_02"));

		summary.gameObject.SetActive(false);
		stats.StatsGameID = PlayedGame(2, 6, 250f).StatsGameID;
		summary.gameObject.SetActive(true);
		Run(0.1f);
		Assert.Equal(new long[] { GamePrizes.Instance.TotalBonus() }, games.GetScores("gt2_lb_02"));
	}

	[Fact]
	public void J22_WithEveryplayUnsupportedNothingIsRecordedAndTheReplayButtonStaysHidden()
	{
		GT_EveryplayController replays = GT_EveryplayController.Instance;
		PlayedGame(1, 0, 40f);
		Run(0.1f);
		Messenger.ReportGameplayEvent(Messenger.GameplayEvents.PreSnapStart);
		Run(0.5f);
		Messenger.ReportGameplayEvent(Messenger.GameplayEvents.PlayEnd);
		Run(0.5f);

		Assert.False(GT_EveryplayController.IsEveryplayActive());
		Assert.False(replays.IsReplayAvailable);
		UIMenuController_GameSummary2 summary = ShowGameSummary();
		Assert.False(summary.EveryplayButton.activeSelf);
		Assert.False(summary.earnCashButton.activeSelf);
	}
}
