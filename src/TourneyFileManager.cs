using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tournaments of the active career: one Tourneys row per level of TourneyLevels and an
/// eight-team bracket of Games rows per unlocked level. Bracket slots 0-3 are round 1, 4-5 round 2
/// and 6 the final; the career team starts as Team1 of slot 0. GameWinner 0 is unplayed, 1 Team1,
/// 2 Team2. Tourney status: 0 hidden, 1 playable, 2 over (lost, or won and open to a replay).
/// </summary>
public class TourneyFileManager
{
	public const int TourneyGameType = 1;
	private const int FinalSlot = 6;

	#region Setup

	/// <summary>
	/// Rebuilds the active career's tournaments: a row per level, level 1 to the career level
	/// playable with a fresh bracket, the rest hidden.
	/// </summary>
	public static void ConfigureCareerTournaments()
	{
		int careerID = Career.Instance.CareerID;
		int careerLevel = Mathf.Max(1, Career.Instance.CareerLevel);

		DB.Execute("DELETE FROM Games WHERE nCareerID = ? AND nGameType = ?", careerID, TourneyGameType);
		DB.Execute("DELETE FROM Tourneys WHERE nCareerID = ?", careerID);

		foreach (int level in DB.QueryInts("SELECT nLevel FROM TourneyLevels ORDER BY nLevel", "nLevel"))
		{
			DB.Execute("INSERT INTO Tourneys (nCareerID, nTourneyLevel, nTimesWon, nTourneyStatus) VALUES (?, ?, 0, 0)", careerID, level);
			if (level <= careerLevel)
			{
				ResetTourney(level);
			}
		}
	}

	/// <summary>
	/// Puts the level's bracket back to an unplayed first round: the round-1 games keep their teams
	/// (a new bracket is drawn when round 1 is incomplete), later rounds are removed. The level is
	/// playable when it is unlocked.
	/// </summary>
	public static void ResetTourney(int tourneyLevel)
	{
		int tourneyID = TourneyID(tourneyLevel);
		if (tourneyID <= 0)
			return;

		int firstRound = DB.QueryInt("SELECT COUNT(*) AS v FROM Games WHERE nTourneyID = ? AND nTourneyBracketSlot < 4", "v", tourneyID);
		if (firstRound == 4)
		{
			DB.Execute("DELETE FROM Games WHERE nTourneyID = ? AND nTourneyBracketSlot >= 4", tourneyID);
			DB.Execute("UPDATE Games SET nGameWinner = 0, nTeam1Score = 0, nTeam2Score = 0, nGameStatus = 0 WHERE nTourneyID = ?", tourneyID);
		}
		else
		{
			DB.Execute("DELETE FROM Games WHERE nTourneyID = ?", tourneyID);
			DrawBracket(tourneyID, tourneyLevel);
		}

		SetTourneyInt("nTourneyStatus", (tourneyLevel <= Career.Instance.CareerLevel) ? 1 : 0, tourneyLevel);
	}

	private static void DrawBracket(int tourneyID, int tourneyLevel)
	{
		SQLiteQuery qry = DB.Query("SELECT * FROM TourneyLevels WHERE nLevel = ?", tourneyLevel);
		qry.Step();
		int minTeamLevel = qry.GetInteger("nMinTeamLevel");
		int maxTeamLevel = qry.GetInteger("nMaxTeamLevel");
		qry.Release();

		int careerTeam = Career.Instance.CareerTeamID;
		for (int slot = 0; slot < 4; slot++)
		{
			int team1 = (slot == 0) ? careerTeam : PlayerFileManagement.GenerateTeam(minTeamLevel, maxTeamLevel, 1);
			int team2 = PlayerFileManagement.GenerateTeam(minTeamLevel, maxTeamLevel, 1);
			AddGame(tourneyID, tourneyLevel, slot, team1, team2);
		}
	}

	private static void AddGame(int tourneyID, int tourneyLevel, int slot, int team1, int team2)
	{
		DB.Execute("INSERT INTO Games (nCareerID, nTourneyID, nGameType, nGameStatus, nGameWinner, nTeam1, nTeam2, nTeam1Score, nTeam2Score, nTourneyBracketSlot, nDifficulty) " +
			"SELECT ?, ?, ?, 0, 0, ?, ?, 0, 0, ?, nDifficulty FROM TourneyLevels WHERE nLevel = ?",
			Career.Instance.CareerID, tourneyID, TourneyGameType, team1, team2, slot, tourneyLevel);
	}

	#endregion

	#region Lookups

	/// <summary>
	/// Tourneys row id of the active career's level, 0 when there is none.
	/// </summary>
	public static int TourneyID(int level)
	{
		return DB.QueryInt("SELECT nTourneyID FROM Tourneys WHERE nCareerID = ? AND nTourneyLevel = ?", "nTourneyID", Career.Instance.CareerID, level);
	}

	public static int GetTourneyLevelFromID(int tourneyID)
	{
		return DB.QueryInt("SELECT nTourneyLevel FROM Tourneys WHERE nTourneyID = ?", "nTourneyLevel", tourneyID);
	}

	/// <summary>
	/// Round of the furthest game drawn so far (1 with no games).
	/// </summary>
	public static int DetermineTourneyRound(int tourneyID)
	{
		int lastSlot = DB.QueryInt("SELECT COALESCE(MAX(nTourneyBracketSlot), 0) AS v FROM Games WHERE nTourneyID = ?", "v", tourneyID);
		return TourneyRoundFromBracketSlot(lastSlot);
	}

	public static int TourneyRoundFromBracketSlot(int bracketSlot)
	{
		if (bracketSlot < 4)
			return 1;
		if (bracketSlot < 6)
			return 2;
		return 3;
	}

	/// <summary>
	/// The level's name, empty when the level is unknown.
	/// </summary>
	public static string GetLevelName(int level)
	{
		return DB.QueryString("SELECT sName FROM TourneyLevels WHERE nLevel = ?", "sName", level);
	}

	/// <summary>
	/// A column of the active career's Tourneys row for the level (0 when there is no row).
	/// </summary>
	public static int GetTourneyInt(string column, int tourneyLevel)
	{
		return DB.QueryInt("SELECT " + DB.Quote(column) + " AS v FROM Tourneys WHERE nCareerID = ? AND nTourneyLevel = ?", "v", Career.Instance.CareerID, tourneyLevel);
	}

	public static void SetTourneyInt(string column, int value, int tourneyLevel)
	{
		DB.Execute("UPDATE Tourneys SET " + DB.Quote(column) + " = ? WHERE nCareerID = ? AND nTourneyLevel = ?", value, Career.Instance.CareerID, tourneyLevel);
	}

	#endregion

	#region Games

	public static int DetermineActiveGame(int tourneyLevel)
	{
		return DetermineActiveGame(tourneyLevel, Career.Instance.CareerID, Career.Instance.CareerTeamID);
	}

	/// <summary>
	/// The team's unplayed game in the career's bracket for the level, -1 when there is none.
	/// </summary>
	public static int DetermineActiveGame(int tourneyLevel, int careerID, int teamID)
	{
		return DB.QueryInt("SELECT COALESCE((SELECT Games.nGameID FROM Games JOIN Tourneys ON Games.nTourneyID = Tourneys.nTourneyID " +
			"WHERE Tourneys.nCareerID = ? AND Tourneys.nTourneyLevel = ? AND Games.nGameWinner = 0 AND ? IN (Games.nTeam1, Games.nTeam2) " +
			"ORDER BY Games.nTourneyBracketSlot LIMIT 1), -1) AS v", "v", careerID, tourneyLevel, teamID);
	}

	/// <summary>
	/// Clears the active flag (GameStatus 1) of every game.
	/// </summary>
	public static void DeactivateAllGames()
	{
		DB.Execute("UPDATE Games SET nGameStatus = 0 WHERE nGameStatus = 1");
	}

	/// <summary>
	/// Plays the team's active game of the level as a win for the team.
	/// </summary>
	public static void SimulatePlayerGame(int tourneyLevel, int teamID)
	{
		int gameID = DetermineActiveGame(tourneyLevel, Career.Instance.CareerID, teamID);
		if (gameID == -1)
			return;

		int team1 = DB.QueryInt("SELECT nTeam1 FROM Games WHERE nGameID = ?", "nTeam1", gameID);
		SimulateGame(gameID, (team1 == teamID) ? 1 : 2);
	}

	private static void SimulateGame(int gameID, int winner)
	{
		int winScore = Random.Range(3, 9) * 7;
		int loseScore = Random.Range(0, winScore / 7) * 7;
		DB.Execute("UPDATE Games SET nGameWinner = ?, nTeam1Score = ?, nTeam2Score = ?, nGameStatus = 0 WHERE nGameID = ?",
			winner, (winner == 1) ? winScore : loseScore, (winner == 1) ? loseScore : winScore, gameID);
	}

	/// <summary>
	/// Brings the level's bracket up to date for the team and sets the status. Once the team has
	/// won its game, the round's other games are simulated and the next round is drawn from the
	/// winners; winning the final counts a win for the level, and winning the career's own level
	/// unlocks the next one.
	/// </summary>
	public static void UpdateTourneyStatus(int tourneyLevel, int careerID, int teamID)
	{
		int tourneyID = DB.QueryInt("SELECT nTourneyID FROM Tourneys WHERE nCareerID = ? AND nTourneyLevel = ?", "nTourneyID", careerID, tourneyLevel);
		if (tourneyID <= 0)
			return;

		int status = 0;
		if (tourneyLevel <= Career.GetCareerInt("nCareerLevel", careerID))
		{
			status = AdvanceBracket(tourneyID, tourneyLevel, careerID, teamID);
		}
		DB.Execute("UPDATE Tourneys SET nTourneyStatus = ? WHERE nTourneyID = ?", status, tourneyID);
	}

	private static int AdvanceBracket(int tourneyID, int tourneyLevel, int careerID, int teamID)
	{
		List<int[]> games = new List<int[]>();
		SQLiteQuery qry = DB.Query("SELECT * FROM Games WHERE nTourneyID = ? ORDER BY nTourneyBracketSlot", tourneyID);
		while (qry.Step())
		{
			games.Add(new int[] { qry.GetInteger("nGameID"), qry.GetInteger("nTourneyBracketSlot"), qry.GetInteger("nGameWinner"), qry.GetInteger("nTeam1"), qry.GetInteger("nTeam2") });
		}
		qry.Release();

		// The team's furthest game decides: unplayed keeps it playable, a loss ends it.
		int[] last = null;
		foreach (int[] game in games)
		{
			if (game[3] == teamID || game[4] == teamID)
				last = game;
		}
		if (last == null || last[2] == 0)
			return 1;
		if (last[(last[2] == 1) ? 3 : 4] != teamID)
			return 2;

		int teamSlot = last[1];
		int lastSlot = -1;
		int[] winners = new int[FinalSlot + 1];
		foreach (int[] game in games)
		{
			int winner = game[2];
			if (winner == 0)
			{
				winner = Random.Range(1, 3);
				SimulateGame(game[0], winner);
			}
			winners[game[1]] = (winner == 1) ? game[3] : game[4];
			lastSlot = Mathf.Max(lastSlot, game[1]);
		}

		if (teamSlot == FinalSlot)
			return WinTourney(tourneyLevel, careerID);

		// Next round: slots 4 and 5 from the pairs of round 1, slot 6 from round 2.
		for (int slot = (lastSlot < 4) ? 0 : 4; slot < lastSlot; slot += 2)
		{
			AddGame(tourneyID, tourneyLevel, 4 + slot / 2, winners[slot], winners[slot + 1]);
		}
		return 1;
	}

	private static int WinTourney(int tourneyLevel, int careerID)
	{
		if (DB.QueryInt("SELECT nTourneyStatus FROM Tourneys WHERE nCareerID = ? AND nTourneyLevel = ?", "nTourneyStatus", careerID, tourneyLevel) != 1)
			return 2;

		DB.Execute("UPDATE Tourneys SET nTimesWon = nTimesWon + 1 WHERE nCareerID = ? AND nTourneyLevel = ?", careerID, tourneyLevel);

		int maxLevel = DB.QueryInt("SELECT COALESCE(MAX(nLevel), 0) AS v FROM TourneyLevels", "v");
		if (careerID == Career.Instance.CareerID && tourneyLevel == Career.Instance.CareerLevel && tourneyLevel < maxLevel)
		{
			Career.Instance.CareerLevel = tourneyLevel + 1;
			Career.Instance.LevelAdvanceAnimationShown = 0;
			ResetTourney(tourneyLevel + 1);
		}
		return 2;
	}

	#endregion
}
