/*
 * Rebuilds the career stats screen each time it is enabled. It destroys the rows from the last
 * build, waits one frame, and then lays out four sections: team totals, passing, receiving and
 * rushing. Each section is a fixed header object followed by rows instantiated from statsRowPrefab
 * under slotRoot. Player rows come from SQLite queries on Players joined with PlayerStats for the
 * current career and team, and their figures come from PlayerCareerStats. AddPrefixAndSetIndex
 * keeps the order by giving each object a running three-digit name prefix and the matching sibling
 * index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UICareerStats : MonoBehaviour {
	public	GameObject					teamStatsHeader;
	public 	GameObject					passingHeader;
	public 	GameObject					receivingHeader;
	public 	GameObject					rushingHeader;
	public	GameObject					statsRowPrefab;
	
	public	Transform					slotRoot;
	
	/// <summary>
	/// Running position shared by headers and rows. It is reset to 0 on each rebuild and
	/// incremented before use, so the first header gets 1.
	/// </summary>
	int 								rowOrder;
	
	/// <summary>
	/// Holds every row made by GetRow so the next rebuild can destroy them; headers are not in it
	/// and are reused.
	/// </summary>
	List<GameObject>					dynamicRows;

	void Awake()
	{
		dynamicRows = new List<GameObject>();
	}

	// Use this for initialization
	void Start () {
	
	}
	
	void OnEnable()
	{
		// Started by name; a full rebuild runs on every enable.
		StartCoroutine("OrderSlots");
	}
	
	IEnumerator OrderSlots()
	{
		ClearDynamicRows();
		
		// Destroy takes effect at the end of the frame, so waiting one frame lets the old rows
		// disappear before the new ones take sibling slots.
		yield return null;
		


		rowOrder 			= 0;
		
		AddPrefixAndSetIndex(teamStatsHeader);
		DisplayTeamStats();	

		AddPrefixAndSetIndex(passingHeader);
		DisplayPassingStats();	
		
		AddPrefixAndSetIndex(receivingHeader);
		DisplayReceivingStats();	
		
		AddPrefixAndSetIndex(rushingHeader);
		DisplayRushingStats();	
	}
	
	void ClearDynamicRows()
	{
		foreach(GameObject go in dynamicRows)
		{
			if(go != null)
				Destroy(go);
		}
		
		dynamicRows.Clear();
	}

	private void DisplayTeamStats()
	{
		GameObject row 					= GetRow();
		AddPrefixAndSetIndex(row);

		GT_Team team						= new GT_Team(Career.Instance.CareerTeamID);

		UI_StatsRow2 statsRow				= row.GetComponent<UI_StatsRow2>();
		statsRow.playerColumn.text			= string.Empty;
		statsRow.column1.text				= team.Wins.ToString();
		statsRow.column2.text				= (team.GamesPlayed - team.Wins).ToString();
		// Win rate as a fraction with two decimals; 7 wins in 10 games gives 0.70. With no wins it
		// shows 0.00, which also avoids computing 0/0.
		statsRow.column3.text				= string.Format("{0:F2}",(team.Wins > 0 ? ((float)team.Wins / (float)team.GamesPlayed) : 0f));
		// Per-game averages fall back to 0 when no games are played, since float division by zero
		// would give NaN.
		statsRow.column4.text				= string.Format("{0:F1}",(team.GamesPlayed > 0 ?  ((float)team.PointsTotal / (float)team.GamesPlayed) : 0f));
		statsRow.column5.text				= string.Format("{0:F1}",(team.GamesPlayed > 0 ? ((float)team.YardTotal / (float)team.GamesPlayed) : 0f));
		statsRow.column6.text				= team.TDTotal.ToString();
		statsRow.column7.text				= string.Format("{0:F1}",(team.GamesPlayed > 0 ? ((float)team.TDTotal / (float)team.GamesPlayed) : 0f));
	}

	private void DisplayPassingStats()
	{
		// Quarterbacks (nPosition 1) of this career and team, ordered by nStatus and then by
		// passing yards, highest first.
		string persistantQBs				= "SELECT Players.nPlayerID, sLastName, Players.nPlayerStatsID " +
												"FROM Players " +
													"JOIN PlayerStats ON (Players.nPlayerStatsID = PlayerStats.nPlayerStatsID) " +
												"WHERE nPosition = 1 " +
											 	" AND Players.nCareerID = " + Career.Instance.CareerID.ToString() + 
												" AND nTeamID = " + Career.Instance.CareerTeamID.ToString() + 
												" ORDER by nStatus ASC, rPassingYards DESC";
	
		SQLiteQuery qb			= new SQLiteQuery(DB.Instance.db,persistantQBs);

		List<int> qbIDs			= new List<int>();
		List<string> qbNames	= new List<string>();

		// All IDs and names are read and the query is released before any PlayerCareerStats is
		// built.
		while(qb.Step())
		{
			qbIDs.Add(qb.GetInteger("nPlayerID"));
			qbNames.Add(qb.GetString("sLastName"));
		}
		qb.Release();

		foreach(int id in qbIDs)
		{
			GameObject row							= GetRow();
			AddPrefixAndSetIndex(row);
			
			PlayerCareerStats qbStats				= new PlayerCareerStats(id);
			UI_StatsRow2 statsRow					= row.GetComponent<UI_StatsRow2>();

			// Names are taken from the front in step with the IDs, so each row shows the name from
			// the same query row.
			if(qbNames.Count > 0)
			{
				statsRow.playerColumn.text			= qbNames[0];
				qbNames.RemoveAt(0);
			}

			statsRow.column1.text					= qbStats.completions.ToString() + 
													"/" + qbStats.attempts.ToString();

			// Completion percentage: 12 of 20 gives 0.6, times 100 is 60.0; zero attempts shows
			// 0.0.
			float compPercent						= qbStats.attempts > 0 ? ((float)qbStats.completions / (float)qbStats.attempts) : 0f;
			compPercent								*= 100;
			statsRow.column2.text					= string.Format("{0:F1}", compPercent);
			statsRow.column3.text					= string.Format("{0:F1}", qbStats.passingYards);
			statsRow.column4.text					= string.Format("{0:F1}",qbStats.PassingYardsPerGame());
			statsRow.column5.text					= qbStats.passingTDs.ToString();
			statsRow.column6.text					= qbStats.interceptions.ToString();
			statsRow.column7.text					= string.Format("{0:F1}",StatsTracker.QBRating(qbStats.completions,qbStats.attempts,qbStats.passingTDs,qbStats.interceptions,qbStats.passingYards));
			
		}

	}



	private void DisplayReceivingStats()
	{
		// Selects players with nPosition 2 through 4 inclusive, ordered by nStatus and then by
		// receiving yards.
		string persistantReceivers				= "SELECT Players.nPlayerID, sLastName, Players.nPlayerStatsID " +
												"FROM Players " +
													"JOIN PlayerStats ON (Players.nPlayerStatsID = PlayerStats.nPlayerStatsID) " +
												"WHERE nPosition Between 2 AND 4 " +
											 	" AND Players.nCareerID = " + Career.Instance.CareerID.ToString() + 
												" AND nTeamID = " + Career.Instance.CareerTeamID.ToString() + 
												" ORDER by nStatus ASC, rReceivingYards DESC";
		
		SQLiteQuery query		= new SQLiteQuery(DB.Instance.db,persistantReceivers);
		
		List<int> receiverIDs			= new List<int>();
		List<string> receiverNames	= new List<string>();
		
		while(query.Step())
		{
			receiverIDs.Add(query.GetInteger("nPlayerID"));
			receiverNames.Add(query.GetString("sLastName"));
		}
		query.Release();
		
		foreach(int id in receiverIDs)
		{
			GameObject row							= GetRow();
			AddPrefixAndSetIndex(row);
			
			PlayerCareerStats receiverStats				= new PlayerCareerStats(id);
			UI_StatsRow2 statsRow					= row.GetComponent<UI_StatsRow2>();
			
			if(receiverNames.Count > 0)
			{
				statsRow.playerColumn.text			= receiverNames[0];
				receiverNames.RemoveAt(0);
			}
			
			statsRow.column1.text					= receiverStats.receptions.ToString();
			
			// The cast truncates yards toward zero, so 45.8 shows as 45.
			statsRow.column2.text					= ((int)receiverStats.receivingYards).ToString();
			statsRow.column3.text					= string.Format("{0:F1}",receiverStats.ReceivingYardsPerGame());
			statsRow.column4.text					= string.Format("{0:F1}",receiverStats.AvgReceivingYards());
			statsRow.column5.text					= receiverStats.receivingTDs.ToString();
			statsRow.column6.text					= string.Format("{0:F1}",receiverStats.yardsAfterCatch);
			statsRow.column7.text					= string.Format("{0:F1}",receiverStats.longestReception);
			
		}
		
	}

	private void DisplayRushingStats()
	{
		// Selects nPosition 1 again, this time ordered by nStatus and then by rushing yards.
		string persistantQBs				= "SELECT Players.nPlayerID, sLastName, Players.nPlayerStatsID " +
												"FROM Players " +
													"JOIN PlayerStats ON (Players.nPlayerStatsID = PlayerStats.nPlayerStatsID) " +
												"WHERE nPosition = 1 " +
											 	" AND Players.nCareerID = " + Career.Instance.CareerID.ToString() + 
												" AND nTeamID = " + Career.Instance.CareerTeamID.ToString() + 
												" ORDER by nStatus ASC, rRushingYards DESC";
		
		SQLiteQuery qb			= new SQLiteQuery(DB.Instance.db,persistantQBs);
		
		List<int> qbIDs			= new List<int>();
		List<string> qbNames	= new List<string>();
		
		while(qb.Step())
		{
			qbIDs.Add(qb.GetInteger("nPlayerID"));
			qbNames.Add(qb.GetString("sLastName"));
		}
		qb.Release();
		
		foreach(int id in qbIDs)
		{
			GameObject row							= GetRow();
			AddPrefixAndSetIndex(row);
			
			PlayerCareerStats qbStats				= new PlayerCareerStats(id);
			UI_StatsRow2 statsRow					= row.GetComponent<UI_StatsRow2>();
			
			if(qbNames.Count > 0)
			{
				statsRow.playerColumn.text			= qbNames[0];
				qbNames.RemoveAt(0);
			}
			
			statsRow.column1.text					= qbStats.rushingAttempts.ToString();
			statsRow.column2.text					= ((int)qbStats.rushingYards).ToString();
			statsRow.column3.text					= string.Format("{0:F1}",qbStats.RushingYardsPerGame());
			statsRow.column4.text					= string.Format("{0:F1}",qbStats.RushingYardsPerCarry());
			statsRow.column5.text					= qbStats.rushingTDs.ToString();
			statsRow.column6.text					= string.Format("{0:F1}",qbStats.longestRush);
			// Rushing fills only six figures, so the seventh column is blanked.
			statsRow.column7.text					= string.Empty;
			
		}
		
	}

	/// <summary>
	/// Instantiates a row and records it for the next cleanup. It parents the row under slotRoot,
	/// resets its local position and scale, and activates it.
	/// </summary>
	GameObject GetRow()
	{
		GameObject go						= Instantiate(statsRowPrefab);
		dynamicRows.Add(go);
		
		go.transform.SetParent(slotRoot);			
		// SetParent keeps the world position by default, so local position and scale are reset
		// afterward to place the row cleanly under slotRoot.
		go.transform.localPosition			= Vector3.zero;
		go.transform.localScale				= Vector3.one;
		go.SetActive(true);
		return go;
	}
	
	void AddPrefixAndSetIndex(GameObject go)
	{
		rowOrder++;
		RemoveOrderNumber(go);
		
		// D3 pads the counter to three digits, so 7 becomes 007_, and the name order matches the
		// sibling order.
		string prefix						= rowOrder.ToString("D3") + "_";
		go.name								= prefix + go.name;
		go.transform.SetSiblingIndex(rowOrder);
	}
	
	void RemoveOrderNumber(GameObject go)
	{
		// Strips the four-character NNN_ prefix from an earlier build so reused headers don't
		// collect prefixes. The test only checks whether an underscore appears anywhere in the
		// name.
		if(go.name.Contains("_"))
			go.name									= go.name.Remove(0,4);
	}
}
