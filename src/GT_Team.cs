/// <summary>
/// A row of the Teams table. Only TeamID is held: every other property reads or writes its column at once, so
/// assigning TeamID switches the team that the properties refer to, and "team.Wins++" is saved as it happens.
/// </summary>
public class GT_Team
{
	public int TeamID;

	public GT_Team()
	{
	}

	public GT_Team(int teamID)
	{
		TeamID = teamID;
	}

	#region Properties

	public string TeamName
	{
		get { return DB.QueryString("SELECT sTeamName FROM Teams WHERE nTeamID = ?", "sTeamName", TeamID); }
		set { Write("sTeamName", value); }
	}

	/// <summary>
	/// 0 is a career's own team, anything else an opponent.
	/// </summary>
	public int TeamType
	{
		get { return Read("nTeamType"); }
	}

	public int Uniform
	{
		get { return Read("nUniform"); }
		set { Write("nUniform", value); }
	}

	/// <summary>
	/// The colour id (GT_Colors.UniformColors) of the team's uniform.
	/// </summary>
	public int UniformColor
	{
		get { return DB.QueryInt("SELECT nColorID FROM Uniforms WHERE nUniformID = ?", "nColorID", Uniform); }
	}

	public int Wins
	{
		get { return Read("nWins"); }
		set { Write("nWins", value); }
	}

	public int GamesPlayed
	{
		get { return Read("nGamesPlayed"); }
		set { Write("nGamesPlayed", value); }
	}

	public int PointsTotal
	{
		get { return Read("nPointsTotal"); }
		set { Write("nPointsTotal", value); }
	}

	public int YardTotal
	{
		get { return Read("nYardTotal"); }
		set { Write("nYardTotal", value); }
	}

	public int TDTotal
	{
		get { return Read("nTDTotal"); }
		set { Write("nTDTotal", value); }
	}

	#endregion

	/// <summary>
	/// The mean level (Overall) of the team's active players, truncated; 0 for a team without players.
	/// </summary>
	public static int TeamOverall(int teamID)
	{
		return DB.QueryInt("SELECT CAST(IFNULL(AVG(nOverall), 0) AS INTEGER) AS nTeamOverall FROM Players WHERE nTeamID = ? AND nStatus = 1",
			"nTeamOverall", teamID);
	}

	private int Read(string column)
	{
		return DB.QueryInt("SELECT " + column + " FROM Teams WHERE nTeamID = ?", column, TeamID);
	}

	private void Write(string column, object value)
	{
		DB.Execute("UPDATE Teams SET " + column + " = ? WHERE nTeamID = ?", value, TeamID);
	}
}
