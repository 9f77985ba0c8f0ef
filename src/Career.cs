/*
 * Keeps the active career's id and reads and writes that career's fields as columns of its row in
 * the SQLite Careers table. The id is cached in _careerID and loaded lazily by the CareerID getter
 * from the "nActiveCareer" global setting. When a positive id loads, repair checks for
 * tournaments, free agents, milestones and career events run. CreateNewCareer inserts a Careers
 * row, then builds the team, level, free agents, milestones, tournaments and events in a fixed
 * order. The static repair checks reach the current id through Instance, so they rely on the
 * singleton.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Career : MessengerEnabledBehavior 
{
	private static Career _instance;
	private AccountController _account;
	/// <summary>
	/// Zero means the id has not been loaded yet. CheckForAndCreateCareer treats any value of zero
	/// or below as having no career.
	/// </summary>
	[SerializeField] private int _careerID;
	private int _cash;

	public enum EventTypes
	{
		None = 0,
		Coach,
		Vick,
		Agent,
		Tutorial,
		NewCareer
	}
	
		// Use this for initialization
	IEnumerator Start() 
	{
		// Account stays null until this runs, unless it is set through the property.
		HookUpComponents();
		yield return null;

		yield return new WaitForSeconds(0.2f);
	}
	
	public void CheckForAndCreateCareer()
	{
		// Reads the field directly, so the lazy load in CareerID is skipped. CareerFailSafe
		// creates a career only when the Careers table has no rows at all.
		if(_careerID <= 0)
		{
			print ("-----------CAREER New Career---------------");
			CareerFailSafe();
		}
	}
	
	private void InitVars()
	{
		// A negative stored value stays cached, because the getter reloads only on exactly zero.
		_careerID = DB.GetGlobalSettingInt("nActiveCareer");
		if(_careerID > 0)
		{
			ValidateAndRepairCareer();
		}
	}
	
	private void Awake()
	{
	}
	
	private void HookUpComponents()
	{
		_account = GetComponent<AccountController>();
	}
	
	//Singleton builder/gettter
	public static Career Instance
	{
		get
		{
			// Unity's overloaded bool test treats a destroyed component as missing, so a new one
			// is searched for.
			if (!_instance)
		    {
		        // Takes the first Career that Unity returns, whichever that is.
		        Career[] managers = FindObjectsOfType(typeof(Career)) as Career[];
		        if (managers.Length > 0)
				{
		            _instance = managers[0];
				}
		    }
			
			if (_instance == null)
			{
				// Reuses an existing "__GameData" object or creates one. The added Career's Start
				// runs later, so its Account is null at first.
				GameObject container = GameObject.Find("__GameData");
				if(container == null)
				{
					container = new GameObject();
					container.name = "__GameData";
				}
				
				_instance = container.AddComponent<Career>();
			}
			
			return _instance;
		}
	}

	#region Properties

	public AccountController Account
	{
		get{ return _account; }
		set{ _account = value; }
	}
	
	public int CareerID
	{		
		get
		{
			// Zero means the id is not cached yet, so it is reloaded from the "nActiveCareer"
			// global setting and the career checked and repaired (InitVars).
			if(_careerID == 0)
			{
				InitVars();
			}
			
			return _careerID;
		}
		set
		{ 
			// Persists the id before caching it, so it survives a reload.
			DB.SetGlobalSettingInt("nActiveCareer", value);
			_careerID = value; 
		}
	}
	
	public int CareerLevel
	{		
		// Each get or set runs a query keyed on CareerID. The first access can trigger InitVars
		// and the repair checks.
		get{ return GetCareerInt("nCareerLevel", CareerID); }
		set{ WriteCareerInt("nCareerLevel", value, CareerID); }
	}	
	
	public int CareerTeamID
	{		
		get{ return GetCareerInt("nTeamID", CareerID); }
		set{ WriteCareerInt("nTeamID", value, CareerID); }
	}	

	public int CareerStatus
	{		
		get{ return GetCareerInt("nStatus", CareerID); }
		set{ WriteCareerInt("nStatus", value, CareerID); }
	}	
	
	public int LevelAdvanceAnimationShown
	{		
		get{ return GetCareerInt("nLevelAdvanceAnimationShown", CareerID); }
		set{ WriteCareerInt("nLevelAdvanceAnimationShown", value, CareerID); }
	}
	
	#endregion
	
	
	#region Career Type Definitions
	public void CreateNewCareer()
	{
		CreateNewCareer(1, true);
	}
		
	public void CreateNewCareer(int level)
	{
		CreateNewCareer(level, true);
	}
		
	public void CreateNewCareer(int level, bool limitTo3Receivers)
	{
		// CareerID must be assigned first, because every later write and copy is keyed on it.
		print("Creating New Career");
		// Create a new Career
		CareerID = NewCareerRecord();
		
		// Generate the team
		CareerTeamID = PlayerFileManagement.GenerateTeam(level, level + 2, 0);
		// The team's level range runs from the career level to two above it. For example, level 1
		// gives levels 1 to 3.
		GT_Team team = new GT_Team(CareerTeamID);
		team.Uniform = 1; // set default to black
		team.TeamName = "YOUR TEAM";

		if(limitTo3Receivers)
		{
			// RemoveReceiver3 filters on the _careerID field, which the CareerID assignment above
			// has just set.
			RemoveReceiver3(CareerTeamID, CareerID);
		}
			
		// Init Career Level...this is critical as the team level is keyed off of this
		CareerLevel = level;
		
		CreateInitialCareerFreeAgents();

		// Create the milestones List
		MilestonesController.CopyCareerMilestones(CareerID);
		
		//Instantiate tournaments
		TourneyFileManager.ConfigureCareerTournaments();
		
		// Copy the Career Events to a new list
		EventController.CopyScriptedEventsToCareerEvents(DB.Instance.db, Instance.CareerID);
	}
	
	#endregion
	
	private int NewCareerRecord()
	{
		//Generate the Player Record
		string sql = "INSERT INTO Careers (nTeamID) VALUES (-1)";
		SQLiteQuery qry = new SQLiteQuery(DB.Instance.db, sql);
		qry.Step();
		qry.Release();
		// The new row's id is the row id SQLite reports for the last insert, narrowed to int.
		return (int)DB.Instance.db.LastInsertRowId();
	}
	
	private void RemoveReceiver3(int teamID, int careerID)
	{
		//Record should be available

		string sql = "SELECT nPlayerID FROM Players WHERE nCareerID = " +
			_careerID.ToString() + 
			" AND nTeamID = " + teamID.ToString() +
			" AND nPosition = 4";
		SQLiteQuery qry = new SQLiteQuery(DB._instance.db, sql);
		int nPlayerID = -1;
		if(qry.Step())
		{
			nPlayerID = qry.GetInteger("nPlayerID");
		}
		qry.Release();
		
		if(nPlayerID == -1)
		{ return; }
		
		PlayerFileManagement.DeletePlayerFromDB(nPlayerID);
	}
		
	private void CreateInitialCareerFreeAgents()
	{
		int freeAgentID = 0;
		int cost = 0;
		int nRefillReason = 1;
		// Creates four free agents with nRefillReason values 1 to 4. Each cost is capped at 2950,
		// so a generated 3200 is stored as 2950. Each is marked as available for sale from 1 to 2.
		for(int i = 0; i < 4; i++)
		{
			//gererate free agents with all positions
			freeAgentID = FreeAgency.GenerateRandomFreeAgent(1,2, 5, 3, nRefillReason);
			nRefillReason++;
			cost = PlayerFileManagement.GetFreeAgentInt("nCost", freeAgentID);
			cost = Mathf.Min(cost, 2950);
			PlayerFileManagement.SetFreeAgentInt("nCost", cost, freeAgentID);
			PlayerFileManagement.SetFreeAgentInt("nMinAvailForSale", 1, freeAgentID);
			PlayerFileManagement.SetFreeAgentInt("nMaxAvailForSale", 2, freeAgentID);
		}
	}
	
	private int GenerateBaseCareerTeam()
	{		
		return PlayerFileManagement.GenerateTeam(1, 2, 0);
	}

	private int GenerateBaseCareerTeam(int minLevel, int maxLevel, int teamType)
	{		
		return PlayerFileManagement.GenerateTeam(minLevel, maxLevel, teamType);
	}
	
	
	public void CareerFailSafe()
	{
		//Make sure we have an active career
		string sql = "SELECT * FROM Careers";
		// Only tests whether any row exists. The row content is ignored.
		SQLiteQuery qry = new SQLiteQuery(DB.Instance.db, sql);

		if(!qry.Step())
		{
			//new save create one for the first time
			CreateNewCareer();
		}
		
		qry.Release();		
	}

	// Static var handlers
	public static int GetCareerInt(string field, int nCareerID)
	{
		// The requested column is read by name from the first matching row.
		string sql = "SELECT * FROM Careers Where nCareerID = " +
			nCareerID.ToString();
		SQLiteQuery qry = new SQLiteQuery(DB.Instance.db, sql);
		qry.Step();
		int nReturn = qry.GetInteger(field);
		qry.Release();
		return nReturn;
	}

	public static void WriteCareerInt(string field, int fieldValue, int nCareerID)
	{
		// The field name is put into the SQL text as a column name. The value and id are written
		// as plain integers.
		string sql = "UPDATE Careers SET " + field + " = " + fieldValue.ToString() + 
			" WHERE nCareerID = " + nCareerID.ToString();
		SQLiteQuery qry = new SQLiteQuery(DB.Instance.db, sql);
		qry.Step();
		qry.Release();
	}
	
	// Runs when an existing career is loaded (InitVars)
	public static void ValidateAndRepairCareer()
	{
		// Do a career health check
		// 1. Validate tournaments made it
		// 2. Validate Free Agents were made
		// 3. Validate Milestones loaded
		// 4. Validate Events loaded
		TestAndRepairTournaments();
		// Runs the four checks in order. Each check rebuilds only its own part when that part
		// falls below its threshold.
		TestAndRepairFreeAgents();
		CheckAndRepairMilestones();
		CheckAndRepairCareerEvents();
	}

	public static void TestAndRepairTournaments()
	{
		if(TournamentsAreValid()) return;
		
		// Rebuild Tournaments
		Debug.Log("!!!!Repairing Missing Tournaments!!!!");
		TourneyFileManager.ConfigureCareerTournaments();
	}
	
	public static void TestAndRepairFreeAgents()
	{
		if(InitialFreeAgentsAreValid()) return;
		// Rebuild Free Agents
		Debug.Log("!!!!Repairing Missing Free Agents!!!!");
		Instance.CreateInitialCareerFreeAgents();
	}
	
	public static bool InitialFreeAgentsAreValid()
	{		
		List<int> teamPlayers = PlayerFileManagement.GetTeamActivePlayerIDs();
		
		// Looking for an empty spot
		if(teamPlayers.Count > 3)
			{ return true; }
		
		// Get the free agents
		List<int> freeAgentPlayers = PlayerFileManagement.GetFreeAgentPlayerIDs();
		
		// Should be at least three...1 of each type
		if(freeAgentPlayers.Count < 3)
			{ return false; }
		
		// Default to true
		return true;
	}

	public static bool TournamentsAreValid()
	{
		string sql = "SELECT * FROM Tourneys WHERE nCareerID = " + Instance.CareerID.ToString();
		SQLiteQuery qry = new SQLiteQuery(DB.Instance.db, sql);
		
		int counter = 0;
		
		// Counts the rows by stepping through them. Fewer than 8 tournaments triggers a full
		// reconfigure.
		while(qry.Step())
		{
			counter++;
		}
			
		qry.Release();		

		if(counter < 8)
			{ return false; }
		else
		{ return true; }
	}
	
	
	public static void CheckAndRepairCareerEvents()
	{		
		string sql = "SELECT * FROM CareerEvents WHERE nCareerID = " + Instance.CareerID.ToString();
		SQLiteQuery qry = new SQLiteQuery(DB.Instance.db, sql);
		
		int counter = 0;
		
		while(qry.Step())
		{
			counter++;
		}
			
		qry.Release();		
		
		// Fewer than 15 career events causes the scripted events to be copied again for this
		// career.
		if(counter < 15)
		{
			Debug.Log("Copying the Career Events again");
			EventController.CopyScriptedEventsToCareerEvents(DB.Instance.db, Instance.CareerID);
		}
	}	

	public static void CheckAndRepairMilestones()
	{		
		string sql = "SELECT * FROM Milestones WHERE nCareerID = " + Instance.CareerID.ToString();
		SQLiteQuery qry = new SQLiteQuery(DB.Instance.db, sql);
		
		int counter = 0;
		
		while(qry.Step())
		{
			counter++;
		}
			
		qry.Release();		
		
		// Milestones are recopied only when this career has none at all.
		if(counter < 1)
		{
			Debug.Log("Copying the Milestones Over Again");
			MilestonesController.CopyCareerMilestones(Instance.CareerID);
		}
	}
}
