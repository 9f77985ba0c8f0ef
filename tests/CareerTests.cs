/*
 * Drives the booted game through GameTest's helpers and checks both the UI objects and the
 * database rows behind them. Each test boots the scene, usually makes the career with
 * CheckForAndCreateCareer, then sends Messenger events, bracket calls or host commands, and runs
 * simulated seconds so frame-driven reactions happen before the asserts. A restart is
 * Simulation.Reset followed by Boot within one test, so the second boot must find the first one's
 * data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CareerTests : GameTest
{
	/// <summary>
	/// The argument is spliced after FROM, so it is a table name with an optional WHERE clause
	/// whose ? marks take args; Count("Careers") runs SELECT COUNT(*) AS n FROM Careers and returns
	/// column n.
	/// </summary>
	private static int Count(string sql, params object[] args)
	{
		return DB.QueryInt("SELECT COUNT(*) AS n FROM " + sql, "n", args);
	}

	[Fact]
	public void MessengerEventsReachTheHooksOfEnabledComponentsOnly()
	{
		Boot();
		UIMenuController_TopMenuBar2 menuBar = Controller<UIMenuController_TopMenuBar2>("TopMenuBar");
		Messenger.ReportGenericEvent(Messenger.GenericEvents.CashPanelOpen);
		// The test expects the first item, 12, to become ActivePlayerID.
		Messenger.ReportGenericEvent(Messenger.GenericEvents.UISelectPlayer, new ArrayList { 12, 3 });
		Run(0.1f);
		Assert.True(menuBar.closeCash.activeSelf);
		Assert.False(menuBar.addCash.activeSelf);
		Assert.Equal(12, MenuScriptsController.Instance.ActivePlayerID);

		// A hidden menu bar hears nothing.
		PanelController2.Instance.SetMenuBarVisible(false);
		// Time runs before CashPanelClosed is sent, so the bar is already hidden; buttons still in
		// the CashPanelOpen state show the event was not handled.
		Run(1f);
		Messenger.ReportGenericEvent(Messenger.GenericEvents.CashPanelClosed);
		Run(0.1f);
		Assert.True(menuBar.closeCash.activeSelf);
		Assert.False(menuBar.addCash.activeSelf);
	}

	[Fact]
	public void NewCareerIsCreatedOnceRememberedAndRepaired()
	{
		Boot();
		Career.Instance.CheckForAndCreateCareer(); // as opening the team manager does
		int careerID = Career.Instance.CareerID;

		Assert.True(careerID > 0);
		Assert.Equal(1, Career.Instance.CareerLevel);
		Assert.Equal(3, PlayerFileManagement.GetTeamActivePlayerIDs().Count);
		// The starting roster holds three active players and none at position 4.
		Assert.Equal(0, Count("Players WHERE nTeamID = ? AND nPosition = 4", Career.Instance.CareerTeamID));
		Assert.Equal("YOUR TEAM", new GT_Team(Career.Instance.CareerTeamID).TeamName);
		List<int> agents = PlayerFileManagement.GetFreeAgentPlayerIDs();
		Assert.Equal(4, agents.Count);
		Assert.All(agents, id => Assert.InRange(PlayerFileManagement.GetFreeAgentInt("nCost", id), 1, 2950));
		Assert.Equal(4, Count("Milestones WHERE nCareerID = ?", careerID));
		Assert.Equal(16, Count("Tourneys WHERE nCareerID = ?", careerID));
		Assert.Equal(16, Count("CareerEvents WHERE nCareerID = ?", careerID));

		// A restart finds the same career, makes no second one and repairs what it misses.
		foreach (string table in new[] { "Tourneys", "FreeAgents", "Milestones", "CareerEvents" })
		{
			// Only the career's dependent rows are deleted and its Careers row is kept, so the
			// next check must rebuild them rather than make a new career.
			DB.Execute("DELETE FROM " + table + " WHERE nCareerID = ?", careerID);
		}
		Simulation.Reset();
		Boot();
		Assert.Equal(careerID, Career.Instance.CareerID);
		Career.Instance.CheckForAndCreateCareer();
		Assert.Equal(1, Count("Careers"));
		Assert.Equal(16, Count("Tourneys WHERE nCareerID = ?", careerID));
		Assert.Equal(4, PlayerFileManagement.GetFreeAgentPlayerIDs().Count);
		Assert.Equal(4, Count("Milestones WHERE nCareerID = ?", careerID));
		Assert.Equal(16, Count("CareerEvents WHERE nCareerID = ?", careerID));
	}

	[Fact]
	public void FreeAgentPoolOffersFeaturedAgentsAndRefillsWhenItRunsOut()
	{
		Boot();
		Career.Instance.CheckForAndCreateCareer();
		List<int> offered = FreeAgency.RetrieveCombinedFreeAgents();
		// Six offers are the four pool agents plus featured agents 1 and 2, which come first.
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
		// Four refilled agents plus the still unsigned featured agent 2 make five offers.
		Assert.Equal(5, FreeAgency.RetrieveCombinedFreeAgents().Count);
	}

	[Fact]
	public void TournamentWinsAdvanceTheBracketAndTheCareer()
	{
		Boot();
		Career.Instance.CheckForAndCreateCareer(); // as opening the team manager first does
		int careerID = Career.Instance.CareerID;
		int teamID = Career.Instance.CareerTeamID;
		Do("send Panel-MainMenu HideAndShowRight GameModes", "wait 1");
		UIMenuController_GameModes2 gameModes = Controller<UIMenuController_GameModes2>("GameModes");
		UIMenuController_Tourney2 bracket = gameModes.tourneyController;
		UI_TourneySlot2[] slots = bracket.GetComponentsInChildren<UI_TourneySlot2>();
		// At career level 1 only the level 1 bracket has a game: its first slot is highlighted,
		// later-round slot 4 is still empty, and level 2 gives -1.
		gameModes.ChangeBracket(1);
		Assert.True(slots[0].activeGameHighlight.activeSelf);
		Assert.False(slots[1].activeGameHighlight.activeSelf);
		Assert.False(slots[4].content.activeSelf);
		Assert.Equal(-1, TourneyFileManager.DetermineActiveGame(2));

		// The bracket's advance button, round by round.
		int[] activeSlots = { 4, 6 };
		for (int round = 0; round < 2; round++)
		{
			bracket.AdvanceRound();
			Assert.True(slots[activeSlots[round]].activeGameHighlight.activeSelf);
			Assert.Single(slots, slot => slot.activeGameHighlight.activeSelf);
			Assert.Equal("Level 1/Round " + (round + 2), bracket.tourneyLevelAndRound.text);
		}
		Assert.Equal(0, Count("Games WHERE nTourneyID = ? AND nGameWinner = 0 AND nTourneyBracketSlot < 6", TourneyFileManager.TourneyID(1)));

		// The third advance wins the final: one win is counted, the career reaches level 2 and its
		// bracket gets an active game.
		bracket.AdvanceRound();
		Assert.Equal(1, TourneyFileManager.GetTourneyInt("nTimesWon", 1));
		Assert.Equal(2, Career.Instance.CareerLevel);
		Assert.Equal("$0", bracket.RoundValueLabel_1.text);
		Assert.NotEqual(-1, TourneyFileManager.DetermineActiveGame(2));

		// A loss ends the level until the bracket's TRY AGAIN resets it.
		int level2Game = TourneyFileManager.DetermineActiveGame(2);
		// nGameWinner gets the opponent's side, 2 when the career team is Team1, so the career
		// team loses.
		int loser = (new GT_Game(level2Game).Team1 == teamID) ? 2 : 1;
		DB.Execute("UPDATE Games SET nGameWinner = ? WHERE nGameID = ?", loser, level2Game);
		TourneyFileManager.UpdateTourneyStatus(2, careerID, teamID);
		gameModes.ChangeBracket(2);
		Assert.Equal("TRY AGAIN!", bracket.startButton.GetComponentInChildren<TMPro.TextMeshProUGUI>().text);

		bracket.LaunchTournament();
		Run(0.5f);
		int level2ID = TourneyFileManager.TourneyID(2);
		// TRY AGAIN resets the level's four games to undecided instead of adding new ones, and the
		// same game becomes active again.
		Assert.Equal(4, Count("Games WHERE nTourneyID = ? AND nGameWinner = 0", level2ID));
		Assert.Equal(4, Count("Games WHERE nTourneyID = ?", level2ID));
		Assert.Equal("PLAY NOW!", bracket.startButton.GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
		Assert.Equal(level2Game, TourneyFileManager.DetermineActiveGame(2));
		Assert.Single(slots, slot => slot.activeGameHighlight.activeSelf);
	}

	[Fact]
	public void EnergyIsDrainedByGamesAndRefilled()
	{
		Boot();
		EnergyController energy = EnergyController.Instance;
		for (int i = 0; i < 5; i++)
		{
			Assert.True(energy.CanPlay());
			energy.IncrementDrain(); // what each game launch does first
		}
		Assert.False(energy.CanPlay());

		// One charge comes back per refill period.
		DB.Execute("UPDATE Energy SET nLastRefill = nLastRefill - nRefillSeconds");
		Assert.True(energy.CanPlay());
		energy.IncrementDrain();
		Assert.False(energy.CanPlay());
	}
}
