/// <summary>
/// Keeps one player's career statistics. It loads them from the PlayerStats row whose
/// nPlayerStatsID is stored for that player, adds a game's PlayerGameStats into the totals and
/// writes the whole row back. Per-game and per-attempt averages are derived from the loaded totals.
/// </summary>
public class PlayerCareerStats
{

	public int playerID;
	public int statsID;
	public int gamesPlayed;
	public int completions;
	public int attempts;
	public int interceptions;
	public float passingYards;
	public int passingTDs;
	public int receptions;
	public float receivingYards;
	public int receivingTDs;
	public float longestReception;
	public float yardsAfterCatch;
	public int rushingAttempts;
	public float longestRush;
	public float rushingYards;
	public float rushingTDs;

	public PlayerCareerStats() { }

	/// <summary>
	/// Loads at once; statsID stays 0 when the player has no stats record, and then AddGameStats
	/// and SavePlayerCareerStats log and stop.
	/// </summary>
	public PlayerCareerStats (int nPlayerID){
		playerID = nPlayerID;
		LoadPlayerCareerStats ();
	}

	/// <summary>
	/// Loading must come first because AddGameStats needs the statsID it sets; AddGameStats then
	/// saves the updated row straight away.
	/// </summary>
	public PlayerCareerStats (int nPlayerID, PlayerGameStats gs){
		playerID = nPlayerID;
		LoadPlayerCareerStats ();
		AddGameStats (gs);

	}

	/// <summary>
	/// Example: 45 rushing yards on 10 attempts gives 4.5; with no attempts it returns 0 rather
	/// than dividing.
	/// </summary>
	public float YPC
	{
		get {
			if(rushingAttempts < 1)
				return 0;
			return (rushingYards / rushingAttempts);
		}
	}

	public void LoadPlayerCareerStats() {

		if(playerID == 0){
			UnityEngine.Debug.LogError("Player Not Here");
			return;
		}

		statsID = PlayerFileManagement.GetPlayerInt ("nPlayerStatsID", playerID);
		if (statsID == 0) {
			UnityEngine.Debug.LogError ("Stats Record Not Here");
			return;
		}
		var sqlString = "Select * FROM PlayerStats WHERE nPlayerStatsID = " + statsID;
		SQLiteQuery qr = new SQLiteQuery(DB.Instance.db, sqlString);
		// If no row matches, every total keeps its default while statsID keeps the value read
		// above.
		if( qr.Step() ){

			gamesPlayed = qr.GetInteger("nGamesPlayed");
			completions = qr.GetInteger("nCompletions");
			attempts = qr.GetInteger("nAttempts");
			interceptions = qr.GetInteger("nInterceptions");
			passingYards = (float)qr.GetDouble("rPassingYards");
			passingTDs = qr.GetInteger("nPassingTDs");
			receptions = qr.GetInteger("nReceptions");
			receivingYards = (float)qr.GetDouble("rReceivingYards");
			receivingTDs = qr.GetInteger("nReceivingTDs");
			longestReception = (float)qr.GetDouble("rLongestReception");
			yardsAfterCatch = (float)qr.GetDouble("rYardsAfterCatch");
			rushingAttempts = qr.GetInteger("nRushingAttempts");
			longestRush = (float)qr.GetDouble("rLongestRush");
			rushingYards = (float)qr.GetDouble("rRushingYards");
			rushingTDs = qr.GetInteger("nRushingTDs");
		}
		qr.Release();

	}
	/// <summary>
	/// Writes every total back in one UPDATE. Each BuildStrNum call adds "column = value, ", so the
	/// last column is appended by hand with no trailing comma before WHERE, giving text like "...
	/// nRushingTDs = 2 WHERE nPlayerStatsID = 7".
	/// </summary>
	public void SavePlayerCareerStats() {

		if(statsID <= 0){
			UnityEngine.Debug.LogError("No Stats Record");
			return; 
		}
		var sqlString = "UPDATE PlayerStats SET ";
		sqlString += BuildStrNum(gamesPlayed, "nGamesPlayed");
		sqlString += BuildStrNum(completions, "nCompletions");
		sqlString += BuildStrNum(attempts, "nAttempts");
		sqlString += BuildStrNum(interceptions, "nInterceptions");
		sqlString += BuildStrNum(passingYards, "rPassingYards");
		sqlString += BuildStrNum(passingTDs, "nPassingTDs");
		sqlString += BuildStrNum(receptions, "nReceptions");
		sqlString += BuildStrNum(receivingYards, "rReceivingYards");
		sqlString += BuildStrNum(receivingTDs, "nReceivingTDs");
		sqlString += BuildStrNum(longestReception, "rLongestReception");
		sqlString += BuildStrNum(yardsAfterCatch, "rYardsAfterCatch");
		sqlString += BuildStrNum(rushingAttempts, "nRushingAttempts");
		sqlString += BuildStrNum(longestRush, "rLongestRush");
		sqlString += BuildStrNum(rushingYards, "rRushingYards");
		sqlString += "nRushingTDs = " + rushingTDs;
		sqlString += " WHERE nPlayerStatsID = " + statsID;
		SQLiteQuery qrSaveTrans = new SQLiteQuery(DB.Instance.db, sqlString);
		qrSaveTrans.Step();
		qrSaveTrans.Release();

	}

	/// <summary>
	/// Counts, yards and touchdowns are summed and gamesPlayed grows by one, while the two
	/// longest-play fields keep the larger value; a career long of 40 and a game long of 52 become
	/// 52. The row is saved immediately.
	/// </summary>
	public void AddGameStats(PlayerGameStats gs) {

		if (statsID <= 0) {
			UnityEngine.Debug.LogError ("No Stats Record");
			return;
		}

		gamesPlayed++;
		completions += gs.completions;
		attempts += gs.attempts;
		interceptions += gs.interceptions;
		passingYards += gs.passingYards;
		passingTDs += gs.passingTDs;
		receptions += gs.receptions;
		receivingYards += gs.receivingYards;
		receivingTDs += gs.receivingTDs;
		longestReception = (gs.longestReception > longestReception)? gs.longestReception : longestReception;
		yardsAfterCatch += gs.yardsAfterCatch;
		rushingAttempts += gs.rushingAttempts;
		longestRush = (gs.longestRush > longestRush)? gs.longestRush : longestRush;
		rushingYards += gs.rushingYards;
		rushingTDs += gs.rushingTDs;

		SavePlayerCareerStats ();

	}

	/// <summary>
	/// Float division by the int game count, e.g. 600 yards over 4 games is 150; 0 over 0 gives
	/// NaN, which is returned as 0, and the other averages below follow the same pattern.
	/// </summary>
	public float PassingYardsPerGame(){
		float ypg = passingYards / gamesPlayed;
		if(float.IsNaN(ypg))
			return 0;
		return ypg;
	}
	public float ReceivingYardsPerGame(){
		float ypg = receivingYards / gamesPlayed;
		if(float.IsNaN(ypg))
			return 0;
		return ypg;
	}
	public float RushingYardsPerGame(){
		float ypg = rushingYards / gamesPlayed;
		if(float.IsNaN(ypg))
			return 0;
		return ypg;
	}
	public float RushingYardsPerCarry(){
		float ypc = rushingYards / rushingAttempts;
		if(float.IsNaN(ypc))
			return 0;
		return ypc;
	}
	public float AvgReceivingYards(){
		float apc = receivingYards / receptions;
		if(float.IsNaN(apc))
			return 0;
		return apc;
	}

	/// <summary>
	/// InvariantCulture keeps a period as the decimal separator, so 12.5 is written as "12.5" on
	/// every locale, as the SQL text needs; int totals arrive here converted to float.
	/// </summary>
	public static string BuildStrNum(float fieldValue, string field){
		return (field + " = " + fieldValue.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", ");
	}
}
