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

	private static int Count(string sql, params object[] args)
	{
		return DB.QueryInt("SELECT COUNT(*) AS n FROM " + sql, "n", args);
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

	[Fact]
	public void NewCareerIsCreatedOnceRememberedAndRepaired()
	{
		Career.Instance.CheckForAndCreateCareer();
		int careerID = Career.Instance.CareerID;

		Assert.True(careerID > 0);
		Assert.Equal(1, Career.Instance.CareerLevel);
		Assert.Equal(3, PlayerFileManagement.GetTeamActivePlayerIDs().Count);
		Assert.Equal(0, Count("Players WHERE nTeamID = ? AND nPosition = 4", Career.Instance.CareerTeamID));
		Assert.Equal("YOUR TEAM", new GT_Team(Career.Instance.CareerTeamID).TeamName);
		List<int> agents = PlayerFileManagement.GetFreeAgentPlayerIDs();
		Assert.Equal(4, agents.Count);
		Assert.All(agents, id => Assert.InRange(PlayerFileManagement.GetFreeAgentInt("nCost", id), 1, 2950));
		Assert.Equal(4, Count("Milestones WHERE nCareerID = ?", careerID));
		Assert.Equal(16, Count("Tourneys WHERE nCareerID = ?", careerID));
		Assert.Equal(16, Count("CareerEvents WHERE nCareerID = ?", careerID));

		// A restart finds the same career and makes no second one.
		Simulation.Reset();
		Assert.Equal(careerID, Career.Instance.CareerID);
		Career.Instance.CheckForAndCreateCareer();
		Assert.Equal(1, Count("Careers"));

		foreach (string table in new[] { "Tourneys", "FreeAgents", "Milestones", "CareerEvents" })
		{
			DB.Execute("DELETE FROM " + table + " WHERE nCareerID = ?", careerID);
		}
		Career.ValidateAndRepairCareer();
		Assert.Equal(16, Count("Tourneys WHERE nCareerID = ?", careerID));
		Assert.Equal(4, PlayerFileManagement.GetFreeAgentPlayerIDs().Count);
		Assert.Equal(4, Count("Milestones WHERE nCareerID = ?", careerID));
		Assert.Equal(16, Count("CareerEvents WHERE nCareerID = ?", careerID));
	}

	[Fact]
	public void FreeAgentPoolOffersFeaturedAgentsAndRefillsWhenItRunsOut()
	{
		Career.Instance.CreateNewCareer();
		List<int> offered = FreeAgency.RetrieveCombinedFreeAgents();
		Assert.Equal(6, offered.Count);
		Assert.Equal(new[] { 1, 2 }, offered.GetRange(0, 2));

		// A signed featured agent is no longer offered to this career.
		PlayerFileManagement.SetPlayerInt("nFreeAgentID", 1, PlayerFileManagement.GetTeamActivePlayerIDs()[0]);
		Assert.DoesNotContain(1, FreeAgency.RetrieveCombinedFreeAgents());

		// Past their last level the starting agents leave, and one new agent comes for every slot.
		FreeAgency.ProcessFreeAgentAvailability();
		Assert.Equal(4, PlayerFileManagement.GetFreeAgentPlayerIDs().Count);
		Career.Instance.CareerLevel = 3;
		FreeAgency.ProcessFreeAgentAvailability();
		List<int> agents = PlayerFileManagement.GetFreeAgentPlayerIDs();
		Assert.Equal(new[] { 1, 2, 3, 4 }, agents.ConvertAll(id => PlayerFileManagement.GetFreeAgentInt("nPosition", id)));
		Assert.All(agents, id => Assert.Equal(3, PlayerFileManagement.GetFreeAgentInt("nMinAvailForSale", id)));
		Assert.Equal(5, FreeAgency.RetrieveCombinedFreeAgents().Count);
	}

	[Fact]
	public void TournamentWinsAdvanceTheBracketAndTheCareer()
	{
		Career.Instance.CreateNewCareer();
		int careerID = Career.Instance.CareerID;
		int teamID = Career.Instance.CareerTeamID;
		int tourneyID = TourneyFileManager.TourneyID(1);

		int game = TourneyFileManager.DetermineActiveGame(1);
		Assert.Equal(0, new GT_Game(game).TourneyBracketSlot);
		Assert.Equal(1, TourneyFileManager.GetTourneyInt("nTourneyStatus", 1));
		Assert.Equal(-1, TourneyFileManager.DetermineActiveGame(2));

		// What the bracket's advance button does, round by round.
		int[] expectedSlots = { 4, 6 };
		for (int round = 0; round < 2; round++)
		{
			TourneyFileManager.SimulatePlayerGame(1, teamID);
			TourneyFileManager.UpdateTourneyStatus(1, careerID, teamID);
			Assert.Equal(expectedSlots[round], new GT_Game(TourneyFileManager.DetermineActiveGame(1)).TourneyBracketSlot);
			Assert.Equal(round + 2, TourneyFileManager.DetermineTourneyRound(tourneyID));
		}
		Assert.Equal(0, Count("Games WHERE nTourneyID = ? AND nGameWinner = 0 AND nTourneyBracketSlot < 6", tourneyID));

		TourneyFileManager.SimulatePlayerGame(1, teamID);
		TourneyFileManager.UpdateTourneyStatus(1, careerID, teamID);
		Assert.Equal(1, TourneyFileManager.GetTourneyInt("nTimesWon", 1));
		Assert.Equal(2, Career.Instance.CareerLevel);
		Assert.Equal(1, TourneyFileManager.GetTourneyInt("nTourneyStatus", 2));
		Assert.NotEqual(-1, TourneyFileManager.DetermineActiveGame(2));

		// A loss ends the level until it is reset.
		int level2Game = TourneyFileManager.DetermineActiveGame(2);
		int loser = (new GT_Game(level2Game).Team1 == teamID) ? 2 : 1;
		DB.Execute("UPDATE Games SET nGameWinner = ? WHERE nGameID = ?", loser, level2Game);
		TourneyFileManager.UpdateTourneyStatus(2, careerID, teamID);
		Assert.Equal(2, TourneyFileManager.GetTourneyInt("nTourneyStatus", 2));

		TourneyFileManager.ResetTourney(2);
		int level2ID = TourneyFileManager.TourneyID(2);
		Assert.Equal(4, Count("Games WHERE nTourneyID = ? AND nGameWinner = 0", level2ID));
		Assert.Equal(4, Count("Games WHERE nTourneyID = ?", level2ID));
		Assert.Equal(1, TourneyFileManager.GetTourneyInt("nTourneyStatus", 2));
		Assert.Equal(level2Game, TourneyFileManager.DetermineActiveGame(2));
	}

	[Fact]
	public void EnergyIsDrainedByGamesAndRefilled()
	{
		EnergyController energy = EnergyController.Instance;
		Assert.Equal("__MenuControllers", energy.gameObject.name);
		UIMenuController_GameLoading2 loading = new GameObject("GameLoading").AddComponent<UIMenuController_GameLoading2>();

		// Each game launch takes a charge before anything else happens.
		for (int i = 0; i < 5; i++)
		{
			Assert.True(energy.CanPlay());
			loading.LaunchTournament_CR().MoveNext();
		}
		Assert.False(energy.CanPlay());

		// One charge comes back per refill period.
		DB.Execute("UPDATE Energy SET nLastRefill = nLastRefill - nRefillSeconds");
		Assert.True(energy.CanPlay());
		energy.IncrementDrain();
		Assert.False(energy.CanPlay());

		// The unlimited purchase counts once the store reports it paid.
		energy.CheckIfUnlimitedEnergyPurchased();
		Assert.False(energy.CanPlay());
		PlayerPrefs.SetString("SIS_purchased", EnergyController.UnlimitedEnergyProductID); // as a paid purchase records it
		energy.CheckIfUnlimitedEnergyPurchased();
		loading.LaunchTournament_CR().MoveNext();
		Assert.True(energy.CanPlay());
	}
}
