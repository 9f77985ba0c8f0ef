using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Players, free agents and teams in the database, and the player objects built from them. Team lists are of the
/// active career's team (the career of the "nActiveCareer" global setting, which Career keeps). Loaded players
/// are copies of the prefab Resources "Players/QB", "Players/WR", "Players/DB" or "Players/LB" for their position.
/// </summary>
public class PlayerFileManagement
{
	private static readonly string[] _teamNames = { "Hawks", "Bulldogs", "Mustangs", "Titans", "Wolves", "Sharks", "Knights", "Rockets" };

	#region Player Objects

	public static GameObject LoadPlayer(int playerID)
	{
		SQLiteQuery q = DB.Query("SELECT * FROM Players WHERE nPlayerID = ?", playerID);
		PlayerAttributes attributes = q.Step() ? PlayerAttributes.FromQuery(q) : null;
		int teamID = (attributes != null) ? q.GetInteger("nTeamID") : 0;
		q.Release();

		GameObject player = Spawn(attributes, playerID);
		if (player != null && teamID > 0)
		{
			player.GetComponent<FP_PlayerAttributes>().UniformID = new GT_Team(teamID).Uniform;
		}
		return player;
	}

	public static GameObject LoadFreeAgent(int freeAgentID)
	{
		SQLiteQuery q = DB.Query("SELECT * FROM FreeAgents WHERE nFreeAgentID = ?", freeAgentID);
		PlayerAttributes attributes = q.Step() ? PlayerAttributes.FromQuery(q) : null;
		q.Release();
		return Spawn(attributes, freeAgentID);
	}

	/// <summary>
	/// The team's active player in that position, or null when there is none.
	/// </summary>
	public static GameObject LoadPositionFromTeam(FP_PlayerAttributes.Positions position, int teamID)
	{
		int playerID = DB.QueryInt("SELECT nPlayerID FROM Players WHERE nTeamID = ? AND nPosition = ? AND nStatus = 1",
			"nPlayerID", teamID, (int)position);
		return (playerID > 0) ? LoadPlayer(playerID) : null;
	}

	public static void UnloadPlayer(Transform player)
	{
		if (player != null)
		{
			Object.Destroy(player.gameObject);
		}
	}

	private static GameObject Spawn(PlayerAttributes attributes, int id)
	{
		if (attributes == null)
		{
			Debug.LogError("No player " + id);
			return null;
		}

		int position = attributes._position;
		string prefabName = (position == (int)FP_PlayerAttributes.Positions.QB) ? "QB" : (position <= (int)FP_PlayerAttributes.Positions.Receiver3 ? "WR" : (position == (int)FP_PlayerAttributes.Positions.LB ? "LB" : "DB"));
		GameObject prefab = Resources.Load("Players/" + prefabName) as GameObject;
		if (prefab == null)
		{
			Debug.LogError("Missing player prefab Players/" + prefabName);
			return null;
		}

		GameObject player = Object.Instantiate(prefab) as GameObject;
		FP_PlayerAttributes attr = player.GetComponent<FP_PlayerAttributes>();
		if (attr == null)
		{
			attr = player.AddComponent<FP_PlayerAttributes>();
		}
		attr._attributes = attributes;
		attr.PlayerID = id;
		return player;
	}

	#endregion

	#region Generation

	/// <summary>
	/// A new team of the active career with players between the two levels. Team type 0 is the career's own team
	/// (a quarterback and three receivers, black uniform); any other type is an opponent (three DBs and a
	/// linebacker, named and dressed at random). Returns the team id.
	/// </summary>
	public static int GenerateTeam(int minLevel, int maxLevel, int teamType)
	{
		bool ownTeam = (teamType == 0);
		List<int> uniforms = DB.QueryInts("SELECT nUniformID FROM Uniforms WHERE nUniformID > 1", "nUniformID");
		string name = ownTeam ? "YOUR TEAM" : _teamNames[Random.Range(0, _teamNames.Length)];
		int uniform = (ownTeam || uniforms.Count == 0) ? 1 : uniforms[Random.Range(0, uniforms.Count)];

		DB.Execute("INSERT INTO Teams (nCareerID, nTeamType, sTeamName, nUniform) VALUES (?, ?, ?, ?)",
			ActiveCareerID(), teamType, name, uniform);
		int teamID = (int)DB.Instance.db.LastInsertRowId();

		int first = ownTeam ? (int)FP_PlayerAttributes.Positions.QB : (int)FP_PlayerAttributes.Positions.DB1;
		for (int position = first; position < first + 4; position++)
		{
			PlayerAttributes attributes = PlayerAttributes.Generate(position, minLevel, maxLevel, 3);
			attributes._status = 1;
			int playerID = SaveNewPlayerData(attributes);
			DB.Execute("UPDATE Players SET nCareerID = ?, nTeamID = ? WHERE nPlayerID = ?", ActiveCareerID(), teamID, playerID);
		}
		return teamID;
	}

	/// <summary>
	/// A new quarterback between the two levels whose potential reaches up to potentialLevels higher, on no team.
	/// Returns the player id.
	/// </summary>
	public static int RandomQB(int minLevel, int maxLevel, int potentialLevels)
	{
		return SaveNewPlayerData(PlayerAttributes.Generate((int)FP_PlayerAttributes.Positions.QB, minLevel, maxLevel, potentialLevels));
	}

	/// <summary>
	/// As RandomQB, for a receiver.
	/// </summary>
	public static int RandomReceiver(int minLevel, int maxLevel, int potentialLevels)
	{
		return SaveNewPlayerData(PlayerAttributes.Generate((int)FP_PlayerAttributes.Positions.Receiver1, minLevel, maxLevel, potentialLevels));
	}

	#endregion

	#region Player Rows

	/// <summary>
	/// Stores the record as a new Players row with its own career stats row. Returns the player id.
	/// </summary>
	public static int SaveNewPlayerData(PlayerAttributes attributes)
	{
		DB.Execute("INSERT INTO PlayerStats DEFAULT VALUES");
		int statsID = (int)DB.Instance.db.LastInsertRowId();

		string columns = "nPlayerStatsID, nOverall";
		string values = "?, ?";
		List<object> args = new List<object> { statsID, (int)attributes.Level(false) };
		foreach (System.Reflection.FieldInfo f in PlayerAttributes.Fields)
		{
			columns += ", " + PlayerAttributes.Column(f);
			values += ", ?";
			args.Add(f.GetValue(attributes));
		}
		DB.Execute("INSERT INTO Players (" + columns + ") VALUES (" + values + ")", args.ToArray());
		return (int)DB.Instance.db.LastInsertRowId();
	}

	public static void DeletePlayerFromDB(int playerID)
	{
		DB.Execute("DELETE FROM PlayerStats WHERE nPlayerStatsID = (SELECT nPlayerStatsID FROM Players WHERE nPlayerID = ?)", playerID);
		DB.Execute("DELETE FROM Players WHERE nPlayerID = ?", playerID);
	}

	public static int GetPlayerInt(string column, int playerID)
	{
		return DB.QueryInt("SELECT " + DB.Quote(column) + " FROM Players WHERE nPlayerID = ?", column, playerID);
	}

	public static void SetPlayerInt(string column, int value, int playerID)
	{
		DB.Execute("UPDATE Players SET " + DB.Quote(column) + " = ? WHERE nPlayerID = ?", value, playerID);
	}

	public static int GetFreeAgentInt(string column, int freeAgentID)
	{
		return DB.QueryInt("SELECT " + DB.Quote(column) + " FROM FreeAgents WHERE nFreeAgentID = ?", column, freeAgentID);
	}

	public static void SetFreeAgentInt(string column, int value, int freeAgentID)
	{
		DB.Execute("UPDATE FreeAgents SET " + DB.Quote(column) + " = ? WHERE nFreeAgentID = ?", value, freeAgentID);
	}

	/// <summary>
	/// The biography of a free agent; lines are separated by "|".
	/// </summary>
	public static string GetBiography(int freeAgentID)
	{
		return DB.QueryString("SELECT sBiography FROM FreeAgents WHERE nFreeAgentID = ?", "sBiography", freeAgentID);
	}

	#endregion

	#region Rosters

	/// <summary>
	/// The active career's own free agents (not the shared ones of career 0).
	/// </summary>
	public static List<int> GetFreeAgentPlayerIDs()
	{
		return DB.QueryInts("SELECT nFreeAgentID FROM FreeAgents WHERE nCareerID = ?", "nFreeAgentID", ActiveCareerID());
	}

	/// <summary>
	/// The whole roster: active players, then the bench, each by position.
	/// </summary>
	public static List<int> GetTeamPlayerIDs()
	{
		List<int> ids = GetTeamActivePlayerIDs();
		ids.AddRange(GetTeamBenchPlayerIDs());
		return ids;
	}

	/// <summary>
	/// Active (or bench) players of the roster, quarterbacks and/or receivers, ordered by a Players column.
	/// </summary>
	public static List<int> GetTeamPlayerIDs(bool active, bool quarterbacks, bool receivers, string orderBy, bool ascending)
	{
		int firstPosition = quarterbacks ? (int)FP_PlayerAttributes.Positions.QB : (int)FP_PlayerAttributes.Positions.Receiver1;
		int lastPosition = receivers ? (int)FP_PlayerAttributes.Positions.Receiver3 : (int)FP_PlayerAttributes.Positions.QB;
		return DB.QueryInts("SELECT nPlayerID FROM Players WHERE nCareerID = ? AND nTeamID = ? AND nStatus = ? AND nPosition BETWEEN ? AND ?" +
			" ORDER BY " + DB.Quote(orderBy) + (ascending ? " ASC" : " DESC") + ", nPlayerID", "nPlayerID",
			ActiveCareerID(), DB.QueryInt("SELECT nTeamID FROM Careers WHERE nCareerID = ?", "nTeamID", ActiveCareerID()),
			active ? 1 : 2, firstPosition, lastPosition);
	}

	public static List<int> GetTeamActivePlayerIDs()
	{
		return GetTeamPlayerIDs(true, true, true, "nPosition", true);
	}

	public static List<int> GetTeamBenchPlayerIDs()
	{
		return GetTeamPlayerIDs(false, true, true, "nPosition", true);
	}

	public static List<int> GetTeamBenchQBIDs()
	{
		return GetTeamPlayerIDs(false, true, false, "nOverall", false);
	}

	#endregion

	private static int ActiveCareerID()
	{
		return DB.GetGlobalSettingInt("nActiveCareer");
	}
}
