/*
 * Builds a career stats table inside a UIGrid each time the object is enabled. It destroys the
 * rows it made on the previous pass, waits a frame, then adds a team row and one row per player
 * under the passing, receiving and rushing headers. Player rows come from SQLite queries limited
 * to the current career and team, and each player's figures are loaded through PlayerCareerStats.
 * Every header and row is renamed with a rising three-digit prefix from the shared rowOrder
 * counter, and the grid is repositioned once after all rows exist.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UICareerStats_OLD : MonoBehaviour
{
    public GameObject teamStatsHeader;
    public GameObject passingHeader;
    public GameObject receivingHeader;
    public GameObject rushingHeader;

    public GameObject statsRowPrefab;
 
    /// <summary>
    /// Counter shared by every AddPrefix call in one layout pass; it is reset to 0 before the first
    /// header, so the team header becomes 001.
    /// </summary>
    private int rowOrder;

	/// <summary>
	/// Rows created by GetRow, kept so the next pass can destroy them; the header objects are never
	/// added here, so they survive every pass and are only renamed.
	/// </summary>
	private List<GameObject> dynamicRows;

    public UIGrid grid;

    void Awake()
    {
        // Awake runs before the first OnEnable, so the list exists when OrderSlots first calls
        // ClearDynamicRows.
        dynamicRows = new List<GameObject>();
    }
	
    void Start()
    {
	
	}
	
	void OnEnable()
    {
		// Runs on every enable, so reopening the screen rebuilds the table from current data.
		StartCoroutine("OrderSlots");
	}

    IEnumerator OrderSlots()
    {
		ClearDynamicRows();

		// Destroy only takes effect at the end of the frame, so waiting one frame lets the old
		// rows leave the grid before new rows are added and positioned.
		yield return null;

        rowOrder = 0;
        // The call order fixes the prefixes: team header 001, team row 002, passing header 003,
        // then its player rows, then the receiving header, and so on.
        AddPrefix(teamStatsHeader);  DisplayTeamStats();

        AddPrefix(passingHeader); DisplayPassingStats();
        AddPrefix(receivingHeader); DisplayReceivingStats();
        AddPrefix(rushingHeader); DisplayRushingStats();

        grid.Reposition();
    }

	private void ClearDynamicRows()
    {
		foreach (GameObject row in dynamicRows)
        {
			// A row already destroyed elsewhere compares equal to null in Unity and is skipped.
			if(row != null) Destroy(row);
        }
		dynamicRows.Clear();
    }

	private void DisplayTeamStats()
    {
		GameObject row = GetRow();
        AddPrefix(row);

		GT_Team currentTeam = new GT_Team(Career.Instance.CareerTeamID);

		UI_StatsRow2 qbStatsRow = row.GetComponent<UI_StatsRow2>();
		qbStatsRow.playerColumn.text = string.Empty;
		// Losses are games minus wins, and the rate columns divide by games played, falling back
		// to 0.0 when no games exist; e.g. 2 wins in 3 games shows 2, 1 and "0.7".
		qbStatsRow.column1.text = currentTeam.Wins.ToString();
		qbStatsRow.column2.text = (currentTeam.GamesPlayed - currentTeam.Wins).ToString();
		qbStatsRow.column3.text = 	string.Format("{0:F1}",
									(((currentTeam.GamesPlayed)) > 0)
								  	? (currentTeam.Wins / ((float)currentTeam.GamesPlayed)) 
								  	: 0.0f
								  	);	
		qbStatsRow.column4.text =  	string.Format("{0:F1}",
									(((currentTeam.GamesPlayed)) > 0)
								  	? (currentTeam.PointsTotal / ((float)currentTeam.GamesPlayed)) 
								  	: 0.0f
								  	);		
		qbStatsRow.column5.text =   string.Format("{0:F1}",
									(((currentTeam.GamesPlayed)) > 0)
								  	? (currentTeam.YardTotal / ((float)currentTeam.GamesPlayed)) 
								  	: 0.0f
								  	);	
		qbStatsRow.column6.text = 	currentTeam.TDTotal.ToString();
		qbStatsRow.column7.text = string.Format("{0:F1}",
									(((currentTeam.GamesPlayed)) > 0)
								  	? (currentTeam.TDTotal / ((float)currentTeam.GamesPlayed))
								  	: 0.0f
								  	);	
    }

    void DisplayPassingStats()
    {
		// Lists position 1 players of the current career and team, ordered by status ascending,
		// then by passing yards descending.
		string teamPlayersQuery = "SELECT Players.nPlayerID, sLastName, Players.nPlayerStatsID " +
									"FROM Players " +
								  	"JOIN PlayerStats ON (Players.nPlayerStatsID = PlayerStats.nPlayerStatsID) " +
								  	"WHERE nPosition = 1 " +
									" AND Players.nCareerID = " + Career.Instance.CareerID.ToString() +
									" AND nTeamID = " + Career.Instance.CareerTeamID.ToString() +
									" ORDER by nStatus ASC, rPassingYards DESC";
		SQLiteQuery playerQuery = new SQLiteQuery(DB.Instance.db, teamPlayersQuery);		
		
		List<int> playerIdList = new List<int>();
		List<string> sLastNameList = new List<string>();

		// All rows are read into lists and the query is released before any row is built, so no
		// per-player stats are loaded while the query is open.
		while (playerQuery.Step())
		{
			playerIdList.Add(playerQuery.GetInteger("nPlayerID"));
			sLastNameList.Add(playerQuery.GetString("sLastName"));
		}
		playerQuery.Release();

		foreach (int playerId in playerIdList)
        {
            GameObject row = GetRow();
            AddPrefix(row);

			PlayerCareerStats currentCareerStats = new PlayerCareerStats(playerId);

			UI_StatsRow2 qbStatsRow = row.GetComponent<UI_StatsRow2>();
            // Names are taken from the front in step with the ids, because both lists were filled
            // from the same result rows in order.
            if (sLastNameList.Count > 0)
            {
			qbStatsRow.playerColumn.text = sLastNameList[0];
			sLastNameList.RemoveAt(0);
            }

			qbStatsRow.column1.text = 	currentCareerStats.completions.ToString() + "/" +
										currentCareerStats.attempts.ToString();
			// Percentage of completed passes, e.g. 15 of 20 gives 0.75, then 75.0; zero attempts
			// gives 0.0 and avoids dividing by zero.
			float CP = currentCareerStats.attempts > 0 ? (float)currentCareerStats.completions / (float)currentCareerStats.attempts : 0;
			CP *= 100;
			qbStatsRow.column2.text =  	string.Format("{0:F1}", CP);
			qbStatsRow.column3.text =  	string.Format("{0:F1}", currentCareerStats.passingYards);
			qbStatsRow.column4.text =  	string.Format("{0:F1}", currentCareerStats.PassingYardsPerGame());
			qbStatsRow.column5.text = 	currentCareerStats.passingTDs.ToString();
			qbStatsRow.column6.text = 	currentCareerStats.interceptions.ToString();
			qbStatsRow.column7.text =  	string.Format("{0:F1}",
										StatsTracker.QBRating((float)currentCareerStats.completions, 
										(float)currentCareerStats.attempts, 
										(float)currentCareerStats.passingTDs, 
										(float)currentCareerStats.interceptions, 
										(float)currentCareerStats.passingYards));
		}
    }

    void DisplayReceivingStats()
    {
		// BETWEEN is inclusive, so positions 2, 3 and 4 are listed, ordered by status and then by
		// receiving yards.
		string receiversQuery = "SELECT Players.nPlayerID, sLastName, Players.nPlayerStatsID " +
			"FROM Players " +
				"JOIN PlayerStats ON (Players.nPlayerStatsID = PlayerStats.nPlayerStatsID) " +
				"WHERE nPosition Between 2 AND 4 " +
				" AND Players.nCareerID = " + Career.Instance.CareerID.ToString() +
				" AND nTeamID = " + Career.Instance.CareerTeamID.ToString() +
				" ORDER by nStatus ASC, rReceivingYards DESC";
        SQLiteQuery receiverQuery = new SQLiteQuery(DB.Instance.db, receiversQuery);

		List<int> playerIdList = new List<int>();
		List<string> sLastNameList = new List<string>();

		while (receiverQuery.Step())
        {
			playerIdList.Add(receiverQuery.GetInteger("nPlayerID"));
			sLastNameList.Add(receiverQuery.GetString("sLastName"));
        }
		receiverQuery.Release();

        foreach (int playerId in playerIdList)
        {
            GameObject row = GetRow();
            AddPrefix(row);

			PlayerCareerStats currentCareerStats = new PlayerCareerStats(playerId);

			UI_StatsRow2 qbStatsRow = row.GetComponent<UI_StatsRow2>();
            if (sLastNameList.Count > 0)
            {
			qbStatsRow.playerColumn.text = sLastNameList[0];
            sLastNameList.RemoveAt(0);
            }
			qbStatsRow.column1.text = 	currentCareerStats.receptions.ToString();
			// The int cast shows yards with no decimal places.
			qbStatsRow.column2.text =  	((int)currentCareerStats.receivingYards).ToString();
			qbStatsRow.column3.text =  	string.Format("{0:F1}", currentCareerStats.ReceivingYardsPerGame());
			qbStatsRow.column4.text =  	string.Format("{0:F1}", currentCareerStats.AvgReceivingYards());
			qbStatsRow.column5.text = 	currentCareerStats.receivingTDs.ToString();
			qbStatsRow.column6.text =  	string.Format("{0:F1}", currentCareerStats.yardsAfterCatch);
			qbStatsRow.column7.text =  	string.Format("{0:F1}", currentCareerStats.longestReception);
		}
    }

    void DisplayRushingStats()
    {
		// Uses the same position filter as the passing query but orders the players by rushing
		// yards.
		string qbsQuery = "SELECT Players.nPlayerID, sLastName, Players.nPlayerStatsID " +
			"FROM Players " +
				"JOIN PlayerStats ON (Players.nPlayerStatsID = PlayerStats.nPlayerStatsID) " +
				"WHERE nPosition = 1 " +
				" AND Players.nCareerID = " + Career.Instance.CareerID.ToString() +
				" AND nTeamID = " + Career.Instance.CareerTeamID.ToString() +
				" ORDER by nStatus ASC, rRushingYards DESC";
        SQLiteQuery qbQuery = new SQLiteQuery(DB.Instance.db, qbsQuery);

		List<int> playerIdList = new List<int>();
		List<string> sLastNameList = new List<string>();

		while (qbQuery.Step())
        {
			playerIdList.Add(qbQuery.GetInteger("nPlayerID"));
			sLastNameList.Add(qbQuery.GetString("sLastName"));
        }
		qbQuery.Release();

        foreach (int playerId in playerIdList)
        {
            GameObject row = GetRow();
            AddPrefix(row);

			PlayerCareerStats currentCareerStats = new PlayerCareerStats(playerId);

			UI_StatsRow2 qbStatsRow = row.GetComponent<UI_StatsRow2>();
            if (sLastNameList.Count > 0)
            {
                qbStatsRow.playerColumn.text = sLastNameList[0];
                sLastNameList.RemoveAt(0);
            }
			qbStatsRow.column1.text = 	currentCareerStats.rushingAttempts.ToString();
			qbStatsRow.column2.text =  	((int)currentCareerStats.rushingYards).ToString();
			qbStatsRow.column3.text =  	string.Format("{0:F1}", currentCareerStats.RushingYardsPerGame());
			qbStatsRow.column4.text =  	string.Format("{0:F1}", currentCareerStats.RushingYardsPerCarry());
			qbStatsRow.column5.text = 	currentCareerStats.rushingTDs.ToString();
			qbStatsRow.column6.text =  	string.Format("{0:F1}", currentCareerStats.longestRush);
			// The rushing table uses only six columns, so the seventh is cleared.
			qbStatsRow.column7.text =  	string.Empty;
		}
    }

    GameObject GetRow()
    {
		// Each new row is recorded in dynamicRows right away so the next pass destroys it.
		GameObject newRow = Instantiate(statsRowPrefab);

		dynamicRows.Add(newRow);

		// Assigning transform.parent keeps the world position, so local position and scale are
		// reset to let the grid lay the row out.
		newRow.transform.parent = grid.transform;
		newRow.transform.localPosition = Vector3.zero;
		newRow.transform.localScale = Vector3.one;

        return newRow;
    }

	void AddPrefix(GameObject go)
    {
        // The counter rises before it is formatted, e.g. the seventh call turns "Row" into
        // "007_Row"; zero padding keeps the text order equal to the number order, "009" before
        // "010".
        rowOrder++;
		RemoveOrderNumber(go);
        string prefix = rowOrder.ToString("D3") + "_";
        go.name = prefix + go.name;
    }

	void RemoveOrderNumber(GameObject go)
    {
        // Any name containing "_" loses its first four characters, which strips an earlier "NNN_"
        // prefix so a header renamed on each pass keeps only one prefix.
        if (go.name.Contains("_"))
        {
            go.name = go.name.Remove(0, 4);
        }
    }

}
