/*
 * Checks the game's outside services through their wrappers: store purchases and fulfilment, SMS
 * invite rewards, scheduled local notifications, house-ad downloads, sign-in, achievements,
 * leaderboards, replay sharing and rewarded video. Notices are collected from Messenger's generic
 * events for the life of each test, so tests can assert on text shown to the player. StartAdServer
 * serves files from a loopback port. PlayToSummary ends a running standard game with an incomplete
 * pass.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using GooglePlayGames;
using SIS;
using UnityEngine;
using Xunit;

public class ServicesTests : GameTest, System.IDisposable
{
	/// <summary>
	/// Notification texts in arrival order; filled by RecordNotice and read by the store and SMS
	/// tests.
	/// </summary>
	readonly List<string> _notices = new List<string>();

	public ServicesTests()
	{
		// Subscribed per test instance; Dispose removes it so a finished test stops recording.
		Messenger.GenericEventOccurred += RecordNotice;
	}

	public new void Dispose()
	{
		Messenger.GenericEventOccurred -= RecordNotice;
		base.Dispose();
	}

	void RecordNotice(Messenger.GenericEvents genericEvent, ArrayList objs)
	{
		// Only Notification events count, and their first argument is taken as the text.
		if (genericEvent == Messenger.GenericEvents.Notification)
			_notices.Add((string)objs[0]);
	}

	[Fact]
	public void StoreAnswersUnpaidAndFulfilsPurchasesMarkedPaid()
	{
		Boot();
		IAPListener listener = GameObject.Find("IAPManager").GetComponent<IAPListener>();
		int cash = AccountController.Instance.Cash;
		int notices = _notices.Count;

		// With billing unavailable the buy is refused: a notice goes up, and neither the cash nor
		// any product changes.
		InAppPurchaseController.PurchaseProduct("gt2_pro_cash");
		Assert.True(_notices.Count > notices); // the failure is shown (once per listener that earlier tests left subscribed)
		Assert.Equal(cash, AccountController.Instance.Cash);
		Assert.False(InAppPurchaseController.HasBeenPurchased("gt2_unlimited_energy"));

		// The billing stand-in never pays: the test marks products paid and reports them as the billing would.
		RCPrefs.SetEncryptedInt("gt2_pro_cash_value", 12500);
		foreach (string id in new[] { "gt2_pro_cash", "gt2_playbook_all", "gt2_unlimited_energy" })
		{
			// Each id goes onto the newline-separated SIS_purchased list before its success
			// handler runs, so HasBeenPurchased sees it.
			PlayerPrefs.SetString("SIS_purchased", PlayerPrefs.GetString("SIS_purchased") + "\n" + id); // as a paid purchase records it
			listener.HandleSuccessfulPurchase(id);
		}

		Assert.Equal(cash + 12500, AccountController.Instance.Cash);
		Assert.Contains("12,500 Salary Cap Cash Purchased", _notices);
		Assert.Equal(0, DB.QueryInt("SELECT COUNT(*) AS n FROM Playbook WHERE nPlayStatus <> 2", "n"));
		// Ten drains still leave play allowed once unlimited energy is owned.
		for (int i = 0; i < 10; i++)
			EnergyController.Instance.IncrementDrain();
		Assert.True(EnergyController.Instance.CanPlay());
		Assert.True(InAppPurchaseController.HasBeenPurchased("gt2_unlimited_energy"));
	}

	/// <summary>The scene's notice label.</summary>
	static string Notice()
	{
		return GameObject.Find("Notifications/Notice").GetComponent<TMPro.TextMeshProUGUI>().text;
	}

	[Fact]
	public void TheStoreShowsEachProductWithItsPriceAndABuyAnsweredUnpaid()
	{
		Boot();
		Career.Instance.CheckForAndCreateCareer(); // as opening the team manager first does
		int cash = AccountController.Instance.Cash;
		Do("send Panel-TopMenuBar OpenStore", "wait 1");
		IAPItem[] items = GameObject.Find("Panel-Store").GetComponentsInChildren<IAPItem>();
		// All 20 store items must show a dollar price.
		Assert.Equal(20, items.Length);
		Assert.All(items, item => Assert.StartsWith("$", item.price[0].text));

		Do("send Panel-Store/gt2_pro_cash Purchase");
		Assert.Equal("Purchase of 'gt2_pro_cash' failed: billing is not available.", Notice());
		Assert.Equal(cash, AccountController.Instance.Cash);

		Do("send Panel-MainMenu HideAndShowRight Uniforms", "wait 1");
		Assert.Equal("$4.99", Controller<UIMenuController_Uniforms>("Uniforms").unlockAllPrice.text);
	}

	[Fact]
	public void SmsInviteRewardIsPaidOncePerNumber()
	{
		Boot();
		Career.Instance.CheckForAndCreateCareer(); // as opening the team manager does
		SMSController sms = GameObject.Find("SMSController").GetComponent<SMSController>();
		int cash = AccountController.Instance.Cash;
		int reward = SMSController.SMSRewardAmount();
		Assert.True(reward > 0);

		sms.StartSMSReward();
		// Two resume messages after StartSMSReward must pay the reward only once and record one
		// sent number.
		sms.SendMessage("OnApplicationPause", false);
		Run(1f);
		sms.SendMessage("OnApplicationPause", false);
		Run(1f);

		Assert.Equal(cash + reward, AccountController.Instance.Cash);
		Assert.True(SMSController.CheckIfNumberAlreadySent("9999999999"));
		Assert.Equal(1, SMSController.GetSentSMSCount());
		Assert.True(SMSController.HasSMSBeenUsedThisLaunch());

		// Selecting the same number again is refused with a notice and changes neither the cash
		// nor the sent count.
		sms.HandleSelectContactInfo("9999999999");
		Run(1f);
		Assert.Contains(_notices, n => n.StartsWith("That number has already been used"));
		Assert.Equal(cash + reward, AccountController.Instance.Cash);
		Assert.Equal(1, SMSController.GetSentSMSCount());
	}
	[Fact]
	public void ScheduledNotificationIdsAreKeptInPrefsAndCancelledAfterARestart()
	{
		Boot();
		GT_NotificationsWrapper.ScheduleLocalNotification(3600, "Your energy is full", "Play");
		// One scheduled notification plus those TestNotifications adds make the two
		// comma-separated IDs kept in prefs.
		NotificationsController.TestNotifications();
		string[] ids = PlayerPrefs.GetString("PendingNotificationIDs").Split(',');
		Assert.Equal(2, ids.Length);

		// After a reset and a fresh boot the same IDs are still in prefs, so cancelling can reach
		// notifications from the earlier run.
		Simulation.Reset();
		Boot();
		Assert.Equal(ids, PlayerPrefs.GetString("PendingNotificationIDs").Split(','));
		GT_NotificationsWrapper.CancelAllLocalNotifications();

		Assert.Equal("", PlayerPrefs.GetString("PendingNotificationIDs"));
	}

	[Fact]
	public void ANoticeIsShownOnScreen()
	{
		// Seeds Unity's random state before boot so the free-agency run repeats.
		UnityEngine.Random.InitState(5);
		Boot();
		Do("send Panel-MainMenu HideAndShowRight TeamManager", "wait 2", "send Panel-TeamManager FreeAgencyButtonPressed", "wait 3",
			"send Slot(Clone)-4 PlayerButtonSelected", "send Panel-FreeAgency BuyPlayer", "click Panel-Confirm/ButtonR");
		Assert.EndsWith(" ADDED TO YOUR ACTIVE ROSTER", Notice());
	}

	/// <summary>Serves "png &lt;path&gt;" for any GET under http://127.0.0.1:&lt;port&gt;/ads/ until disposed.</summary>
	static HttpListener StartAdServer(out string directory)
	{
		// Binding to port 0 lets the OS pick a free port; the probe is stopped so the HttpListener
		// can take that port.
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
				// GetContext throws once the using block closes the listener, which ends the
				// serving task.
				try { context = server.GetContext(); }
				catch (System.Exception) { return; }
				// The body is the request path, so each saved file shows which URL it was fetched
				// from.
				byte[] body = Encoding.ASCII.GetBytes("png " + context.Request.Url.AbsolutePath);
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		});
		return server;
	}

	[Fact]
	public void HouseAdsAreDownloadedToTheDataFolderAndTheVersionRecorded()
	{
		using (HttpListener server = StartAdServer(out string directory))
		{
			PlayerPrefs.SetString("HouseAdsServerDirectory", directory);
			// Two ads are announced at remote version 3. The downloader is expected to fetch only
			// files 1 and 2 and then record version 3.
			PlayerPrefs.SetInt(GT_HouseAdsDownloader.HouseAdCountPref, 2);
			PlayerPrefs.SetInt(GT_HouseAdsDownloader.RemoteAdVersionPref, 3);
			Boot();

			Stopwatch clock = Stopwatch.StartNew();
			// The download runs over real sockets, so this waits up to 10 real seconds, stepping
			// frames, rather than simulated time.
			while (PlayerPrefs.GetInt(GT_HouseAdsDownloader.CurrentAdVersionPref) != 3 && clock.Elapsed.TotalSeconds < 10)
				Simulation.Frame();
		}

		Assert.Equal("png /ads/GT2_HouseAd_1.png", File.ReadAllText(Path.Combine(DataPath, "GT2_HouseAd_1.png")));
		Assert.Equal("png /ads/GT2_HouseAd_2.png", File.ReadAllText(Path.Combine(DataPath, "GT2_HouseAd_2.png")));
		Assert.False(File.Exists(Path.Combine(DataPath, "GT2_HouseAd_3.png")));
		Assert.Equal(3, PlayerPrefs.GetInt(GT_HouseAdsDownloader.CurrentAdVersionPref));
		Assert.Equal(1, PlayerPrefs.GetInt(UIMenuController_HouseAds.AnyHouseAdAvailablePref));
	}

	/// <summary>Runs out the clock of the game being played (snapping its last play unless it runs) with an incomplete pass, to its summary.</summary>
	static UIMenuController_GameSummary2 PlayToSummary()
	{
		// From play selection the clock is set to 0.3 seconds and a play is snapped, so this play
		// is the game's last; the swipe then throws it away.
		if (GameplayController_Base.Instance.CurrentState == GameplayController_Base.GameplayStates.PlaySelection)
		{
			Clocks.Instance.GameTime = 0.3f;
			PickPlayAndSnap();
			Run(0.5f);
		}
		Input.Swipe(new Vector2(1800f, 100f), new Vector2(600f, 140f), 0.45f);
		RunUntil(() => SceneScript_Base.Instance.CurrentState == SceneScript_Base.SceneStates.GameSummary, 15f);
		Run(0.5f);
		return Controller<UIMenuController_GameSummary2>("GameSummary");
	}

	[Fact]
	public void SignInOpensOverTheMainMenuWhichStaysWhenItCloses()
	{
		Boot();
		Do("send Panel-MainMenu HideAndShowRight AndroidSignIn", "wait 1");
		Assert.True(GameObject.Find("Panel-MainMenu").activeInHierarchy);
		Do("send Panel-AndroidSignIn AndroidSignIn", "wait 1");
		Assert.True(GT_Achievements.IsInitialized());
		Assert.True(GameObject.Find("Panel-MainMenu").activeInHierarchy);
		Assert.Null(GameObject.Find("Panel-AndroidSignIn"));
	}

	[Fact]
	public void EndOfGameStatsReportAchievementsAndRoundThreeOnScoresTheLeaderboard()
	{
		// Signing in before the game lets the end-of-game stats reach the achievements.
		GT_Achievements.SignIn();
		StartStandardGame(5, 3);
		StatsTracker stats = StatsTracker.Instance;
		// These values feed the checks below: 250 steps on the pro achievement, the 200-yard one
		// unlocked but not the 300, and 2 scorer steps.
		stats.QB.passingYards = stats.xWR.receivingYards = 250f;
		stats.QB.passingTDs = 2;
		ScoreKeeper_Base.Instance.CurrentScore = 14;
		UIMenuController_GameSummary2 summary = PlayToSummary();

		PlayGamesPlatform games = PlayGamesPlatform.Instance;
		Assert.Equal(1000, games.GetSteps("gt2_ac_qb_rookie"));
		Assert.Equal(250, games.GetSteps("gt2_ac_qb_pro"));
		Assert.True(games.IsUnlocked("gt2_ac_passing_200"));
		Assert.False(games.IsUnlocked("gt2_ac_passing_300"));
		Assert.Equal(2, games.GetSteps("gt2_ac_scorer_rookie"));
		Assert.Equal("LEVEL 1 ROUND 3", summary.levelRoundLabel.text);
		Assert.Equal(new long[] { GamePrizes.Instance.TotalBonus() }, games.GetScores("gt2_lb_01"));
	}

	[Fact]
	public void AGamesPlaysAreRecordedAndTheSummaryOffersTheReplayAndAShareThatCloses()
	{
		StartStandardGame();
		PickPlayAndSnap();
		Run(0.5f);
		// Recording is on once the snapped play runs, and a replay exists once it ends.
		Assert.True(Everyplay.IsRecording());
		Input.Swipe(new Vector2(1800f, 100f), new Vector2(600f, 140f), 0.45f);
		RunUntil(() => GameplayController_Base.Instance.CurrentState == GameplayController_Base.GameplayStates.PlaySelection, 10f);
		Assert.True(GT_EveryplayController.Instance.IsReplayAvailable);
		UIMenuController_GameSummary2 summary = PlayToSummary();

		Assert.True(summary.EveryplayButton.activeSelf);
		// The first SharePressed opens the share panel and the second closes it.
		Do("send Panel-GameSummary SharePressed", "wait 1", "send Panel-GameSummary SharePressed", "wait 1");
		Assert.False(summary.sharePanel.activeSelf);
	}

	[Fact]
	public void TheSummaryOffersTheRewardedVideoFetchedAtStartAndItsBonusWhenWatched()
	{
		StartStandardGame();
		UIMenuController_GameSummary2 summary = PlayToSummary();
		Assert.True(summary.earnCashButton.activeSelf);

		Do("send Panel-GameSummary EarnCashButtonPressed");
		UIMenuController_CollectBonus bonus = Controller<UIMenuController_CollectBonus>("CollectBonus");
		Assert.True(bonus.gameObject.activeSelf);
		Assert.Equal(UIMenuController_CollectBonus.BonusTypes.Video, bonus.bonusType);
		int cash = AccountController.Instance.Cash;
		Do("send Panel-CollectBonus Collect", "wait 1");
		// Collecting the video bonus pays 250, closes the panel and leaves another rewarded ad
		// available.
		Assert.Equal(cash + 250, AccountController.Instance.Cash);
		Assert.False(bonus.gameObject.activeSelf);
		Assert.True(GT_AdController.IsIncentivisedAdAvailable(GT_AdController.bonusCash));
	}
}
