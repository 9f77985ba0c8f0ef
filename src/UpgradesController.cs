/*
 * Tracks timed player upgrades for the current career, loading the running ones from SQLite,
 * advancing their elapsed time every frame and writing progress back. Start reads the Upgrades
 * rows, adds offline time for rows saved as active, builds Upgrade and Reward records, then
 * launches SyncDBLoop, which calls UpdateDB every syncWait seconds. While bUpgrading is set,
 * Update drives ProcessUpgrades, which raises progress events and hands finished upgrades to
 * UpgradeCompleted. UpgradeCompleted applies capped stat bonuses, appends the id to the player's
 * sUpgrades list, deletes the Upgrades row and may grant a reward once per career. Messenger
 * handlers start upgrades, force-complete them, or pause timing around games.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UpgradesController : MessengerEnabledBehavior 
{
	/// <summary>
	/// MIN and MAX share values with SPEED and PLAY, and TRAINING_MIN and TRAINING_MAX share values
	/// with T_SPEED and T_JUMP, so each pair brackets a contiguous range; a member added outside a
	/// range needs its bound moved as well.
	/// </summary>
	public enum UpgradeClass
	{
		MIN				= 1,	// Note that this is NOT derived from the table independently for performance reasons, so make sure to update the table's max/min if you change the enum here
		SPEED			= 1, //Tier 1 Upgrade Categories
		STRENGTH		= 2,
		CATCH			= 3,
		THROW			= 4,
		GAMECHANGER		= 5,
		TRAINING_MIN	= 6, //This is the training category:
		T_SPEED = 6,
		T_ACCELERATION = 7,
		T_AGILITY = 8,
		T_AWARENESS = 9,
		T_TACKLE = 10,
		T_JUMP = 11,
		TRAINING_MAX = 11, //End Training Section
		PLAY			= 12,
		MAX				= 12,	// Note that this is NOT derived from the table independently for performance reasons, so make sure to update the table's max/min if you change the enum here
	}

	/// <summary>
	/// Holds the Upgrade records of running upgrades. It stays null until Start has waited a frame,
	/// which is why ProcessUpgrades and UpdateDB check for null.
	/// </summary>
	private ArrayList upgrades = null;
	/// <summary>
	/// Every UpgradesRewards row, loaded once in Start and searched by ProcessUpgrades and
	/// StartPlayUpgrade.
	/// </summary>
	private ArrayList rewards = null;
	/// <summary>
	/// True outside a game. It gates the per-frame timer, and through IsUpgrading it becomes the
	/// nActive value written to the database.
	/// </summary>
	bool bUpgrading = true;
    /// <summary>
    /// Seconds between database writes in SyncDBLoop.
    /// </summary>
    int syncWait = 2;

#region Constructors

	IEnumerator Start()
	{
		// Yielding once resumes this coroutine on the next frame, so all of the loading below
		// happens after the first frame.
		yield return null;

		//	Establish a list of all upgrades
		upgrades = new ArrayList();

		string query = "SELECT * FROM Upgrades WHERE nCareerID=" + Career.Instance.CareerID.ToString();
		
		SQLiteQuery qr = new SQLiteQuery(DB.Instance.db, query);
		
		// Type and player ids are gathered first, and the outer query is released before the
		// per-row queries run.
		List<int> upgradeListNTypes = new List<int>();
		List<int> upgradeListPlayers = new List<int>();
		
		while(qr.Step())
		{
			
			upgradeListNTypes.Add(qr.GetInteger("nTypeID"));
			upgradeListPlayers.Add(qr.GetInteger("nPlayer"));
			
		}
		
		qr.Release();
		
		for(int n=0; n<upgradeListNTypes.Count; ++n)
		{
			int typeID = upgradeListNTypes[n];
			// The join narrows the result to this type, career and player, and only the first
			// returned row is used.
			query = "SELECT * FROM UpgradeTypes JOIN Upgrades ON (UpgradeTypes.nID = Upgrades.nTypeID) WHERE UpgradeTypes.nID = " + typeID.ToString() + " AND Upgrades.nCareerID = ? AND Upgrades.nPlayer = ?";
	        qr = new SQLiteQuery(DB.Instance.db, query);
			qr.Bind(Career.Instance.CareerID);
			qr.Bind(upgradeListPlayers[n]);
			print ("DEBUG: " + query);
			if(qr.Step())
			{
				float elapsedTime = (float)qr.GetDouble("fElapsedTime");
				
				// A row saved with nActive=1 was still counting when it was written, so the
				// wall-clock seconds since its sTimestamp are added. For example, 50 seconds saved
				// and a reload 30 seconds later gives 80.
				if(qr.GetInteger("nActive") == 1)
				{
					elapsedTime += TimeDiff(typeID, upgradeListPlayers[n]);
				}
				// Setup scales the type's nTime by 1.3 to get nMaxTime.
				Upgrade upgrade = Upgrade.Setup(elapsedTime, qr.GetInteger("nPlayer"), qr);
				upgrades.Add(upgrade);
				qr.Release();
			}
		}

		query = "SELECT * FROM UpgradesRewards";
		qr = new SQLiteQuery(DB.Instance.db, query);
		
		rewards = new ArrayList();
		
		while(qr.Step())
		{
			rewards.Add(Reward.Setup(qr));
		}
		
		qr.Release();
		
		// Syncing starts only once upgrades and rewards exist.
		StartCoroutine("SyncDBLoop");
	}
	
	/// <summary>
	/// Raises StartUpgrade twice, each time with a two-integer list as its payload.
	/// </summary>
	public void DemoUpgrades()
	{
		ArrayList firstUpgrade = new ArrayList();
		firstUpgrade.Add(1); firstUpgrade.Add(37);
		Messenger.ReportGenericEvent(Messenger.GenericEvents.StartUpgrade, firstUpgrade);
		
		ArrayList secondUpgrade = new ArrayList();
		secondUpgrade.Add(2); secondUpgrade.Add(36);
		Messenger.ReportGenericEvent(Messenger.GenericEvents.StartUpgrade, secondUpgrade);
	}

	/// <summary>
	/// Writes state once straight away, then every syncWait seconds, and stops once gameObject is
	/// gone.
	/// </summary>
	public IEnumerator SyncDBLoop()
	{
		// Initial sync
		UpdateDB();
		
		while(true)	
		{
			yield return new WaitForSeconds(syncWait);
            // Null ref is possible if exiting mid-coroutine
			if(gameObject != null)
            {
            	UpdateDB();
            }
            else
            {
                break;
            }
		}

		yield return null;
	}
	
#endregion

#region Message Loop
	/// <summary>
	/// Timers advance only while bUpgrading is true; GameStartedFromSS clears it for the length of
	/// a game.
	/// </summary>
	void Update()
	{
		if(bUpgrading)
		{
			ProcessUpgrades();
		}
		else
		{
			//Nothing to do while app is sleeping
		}
	}
	
	/// <summary>
	/// Renders the flag as "1" or "0" text so it can be spliced into SQL as nActive.
	/// </summary>
	private string IsUpgrading
	{
		get
		{
			return (bUpgrading) ? "1" : "0";
		}
	}
        
    /// <summary>
    /// Runs the base handler first, then posts a Notification that describes the reward.
    /// </summary>
    protected override IEnumerator PlayerReward(int player, string sType, int nRewardRef)
	{
	    yield return base.PlayerReward(player, sType, nRewardRef);
	    Messenger.ReportGenericEvent<string>(Messenger.GenericEvents.Notification, "Reported player reward for player:" + player.ToString() + " for type:" + sType + " of reward reference " + nRewardRef.ToString());
	}

	private void UpdateUpgradeCompletions(Upgrade upgrade)
	{
		string query = "SELECT * FROM UpgradeTypes WHERE nID=" + upgrade.nID.ToString();
		SQLiteQuery qr = new SQLiteQuery(DB.Instance.db, query);
		qr.Step();
		GetCompletedUpgrades(upgrade.nPlayerID);
	}

	/// <summary>
	/// Pins the elapsed time to nMaxTime, then writes the bonuses and the completion, removes the
	/// running row, and notifies listeners. The UpgradeTypes row in qr must stay open until the
	/// UPDATE text has read every Mod column.
	/// </summary>
	private void UpgradeCompleted(Upgrade upgrade)
	{
		upgrade.fElapsedTime = upgrade.nMaxTime;

		// Find the target career's stats
		int nCareer = Career.Instance.CareerID;

		string query = "SELECT * FROM UpgradeTypes WHERE nID=" + upgrade.nID.ToString();
		SQLiteQuery qr = new SQLiteQuery(DB.Instance.db, query);
		qr.Step();

		// Update to include new upgrade
		string upgrades = GetCompletedUpgrades(upgrade.nPlayerID);
		// sUpgrades is a colon-separated id list. For example, "3:7" with id 9 becomes "3:7:9",
		// and an empty list becomes "9".
		if(!upgrades.Equals(string.Empty))
		{
			upgrades += ":";
		}
		upgrades += upgrade.nID.ToString();

		// The string is never empty after the append, so this always yields the "sUpgrades = '...'
		// " clause. That clause is the last SET item, which is why every attribute before it goes
		// through BuildModStringC.
		if(!upgrades.Equals(string.Empty))
		{
			upgrades = "sUpgrades = '" + upgrades + "' ";
		}

		// Set the appropriate upgrade bonuses
		// Some of these fields may not be up to date, so modify by a fixed value
		// We are additive through MIN() to prevent overleveling
		query = "UPDATE Players SET " + 
				BuildModStringC(qr, "nSpeed") + 
				BuildModStringC(qr, "nAcceleration") +
				BuildModStringC(qr, "nAgility") +
				BuildModStringC(qr, "nStrength") +
				BuildModStringC(qr, "nJump") +
				BuildModStringC(qr, "nAwareness") +
				BuildModStringC(qr, "nCatch") +
				BuildModStringC(qr, "nThrowPower") +
				BuildModStringC(qr, "nTackle") +
				BuildModStringC(qr, "nBlock") +
				BuildModStringC(qr, "nEvade") +
				upgrades + "WHERE nPlayerID=" + upgrade.nPlayerID.ToString() + " AND nCareerID=" + nCareer.ToString();

		// The type row is released only after BuildModStringC has read its Mod columns.
		qr.Release();
		SQLiteQuery qr2 = new SQLiteQuery(DB.Instance.db, query);
		qr2.Step();
		qr2.Release();
		
		query = "SELECT * FROM Players WHERE nPlayerID=" + upgrade.nPlayerID.ToString() + " AND nCareerID=" + nCareer.ToString();
		
		qr2 = new SQLiteQuery(DB.Instance.db, query);
		
		if(qr2.Step())
		{
			// Builds the first name, last name, "Upgraded Level", the tier and the type name, then
			// uppercases the whole text.
			string report = (qr2.GetString("sFirstName") + " " + qr2.GetString("sLastName") + " Upgraded Level " + GetUpgradeTypesInt(upgrade.nID, "nTier").ToString() + " " + GetUpgradeTypesString(upgrade.nID, "sName")).ToUpper();
			qr2.Release();
			Messenger.ReportGenericEvent<string>(Messenger.GenericEvents.Notification, report);
			
			
		}
		
		//remove upgrade from active upgrades
		query = "DELETE FROM Upgrades WHERE nTypeID="+upgrade.nID.ToString()+" AND nCareerID="+Career.Instance.CareerID.ToString()+" AND nPlayer="+upgrade.nPlayerID.ToString();
		// Deleting the row keeps the finished upgrade from being reloaded by the next Start.
		qr2 = new SQLiteQuery(DB.Instance.db, query);
		qr2.Step();

		// Notify anyone listening
		ArrayList eventparms = new ArrayList();
		eventparms.Add(upgrade.nID); eventparms.Add(upgrade.nPlayerID);
		// The UpgradeComplete payload is the type id, then the player id.
		Messenger.ReportGenericEvent (Messenger.GenericEvents.UpgradeComplete, eventparms);
		
		//Check to see if there is a reward
		
		if(upgrade.nReward != 0)
		{
			// The check uses the career-wide list in Careers.sUpgrades rather than the player's
			// list, so the same type finished later by another player grants no second reward.
			if(!GetCompletedAccountUpgradeIDs().Contains(upgrade.nID)) //Only perfom reward the first time upgrade is completed
			{
				query = "SELECT * FROM UpgradesRewards WHERE nID=" + upgrade.nReward;
		
				SQLiteQuery qrR = new SQLiteQuery(DB.Instance.db, query);
				
				qrR.Step();
				
				//Report that we have a reward for a player
				eventparms = new ArrayList();
				// The PlayerReward payload is the player id, the reward's sType and its
				// nRewardRef, in that order.
				eventparms.Add(upgrade.nPlayerID); eventparms.Add(qrR.GetString("sType")); eventparms.Add(qrR.GetInteger("nRewardRef"));
				Messenger.ReportGenericEvent (Messenger.GenericEvents.PlayerReward, eventparms);
				qrR.Release();
				// Records the type id so the check above fails on later completions.
				AddAccountReward(upgrade.nID);
			}
		}

		qr2.Release();
	}
	
	/// <summary>
	/// Appends the id to Careers.sUpgrades in the same colon-separated form; nothing is written if
	/// the career row is missing.
	/// </summary>
	private void AddAccountReward(int id)
	{
		string query = "SELECT sUpgrades FROM Careers WHERE nCareerID=" + Career.Instance.CareerID;
		
		SQLiteQuery qr = new SQLiteQuery(DB.Instance.db, query);
		
		if(qr.Step())
		{
			string completedAcountUpgrades = GetCompletedAccountUpgrades();
			if(!completedAcountUpgrades.Equals(string.Empty))
			{
				completedAcountUpgrades += ":";
			}
			completedAcountUpgrades += id.ToString();
			qr.Release();
			
			if(!completedAcountUpgrades.Equals(string.Empty))
			{
				completedAcountUpgrades = "sUpgrades = '" + completedAcountUpgrades + "' ";
			
				query = "UPDATE Careers SET " + completedAcountUpgrades + "WHERE nCareerID=" + Career.Instance.CareerID;
				
				qr = new SQLiteQuery(DB.Instance.db, query);
					
				if(qr.Step())
				{
					qr.Release();
				}
			}
		}
	}
	
	/// <summary>
	/// Emits a SET item that raises the attribute by its Mod value without passing the matching P
	/// column. For example, nSpeedMod 5 gives "nSpeed=nSpeed+MIN(nSpeedP-nSpeed,5) ", so nSpeed 70
	/// with nSpeedP 72 rises by 2.
	/// </summary>
	private string BuildModString(SQLiteQuery qr, string attribute)
	{
		return attribute + "=" + attribute + "+MIN(" + attribute + "P-" + attribute + "," + qr.GetInteger(attribute + "Mod") + ") ";
	}
	
	/// <summary>
	/// Adds the ", " separator so the next item, ending with the sUpgrades clause, can follow.
	/// </summary>
	private string BuildModStringC(SQLiteQuery qr, string attribute)
	{
		return BuildModString(qr, attribute) + ", ";
	}
#endregion

#region Messages From SS

	/// <summary>
	/// Pauses timing and writes the rows with nActive=0, so the next Start adds no time spent away
	/// during the game.
	/// </summary>
	protected override IEnumerator GameStartedFromSS() 
	{
		yield return base.GameStartedFromSS();
		bUpgrading = false;
		UpdateDB();
	}

	/// <summary>
	/// Resumes timing and writes nActive=1 with a fresh timestamp for TimeDiff to measure from.
	/// </summary>
	protected override IEnumerator GameEndedFromSS() 
	{
		yield return base.GameEndedFromSS();
		bUpgrading = true;
		UpdateDB();
	}
	
#endregion

#region Messages from PlayerAttributesUI

	/// <summary>
	/// Resumes timing the same way as at game end.
	/// </summary>
	protected override IEnumerator GameQuit() 
	{
		yield return base.GameQuit();
		bUpgrading = true;
		UpdateDB();
	}

	/// <summary>
	/// Completes at once the first running upgrade that matches both type and player; nothing
	/// happens if none matches.
	/// </summary>
	protected override IEnumerator ForceCompleteUpgrade(int upgradeID, int player) 
	{
		yield return base.ForceCompleteUpgrade(upgradeID, player);
		for(int i=0; i<upgrades.Count; ++i)
		{
			Upgrade upgrade = upgrades[i] as Upgrade;
			if(upgrade.nID == upgradeID && upgrade.nPlayerID == player)
			{
				UpgradeCompleted(upgrade);
				Destroy(upgrade);
				upgrades.RemoveAt(i);
				break;
			}
		}		
	}
	
#endregion

#region Upgrade Controls

    /// <summary>
    /// Runs once per frame while upgrading, adding the frame time to every running upgrade and
    /// completing those that reach nMaxTime.
    /// </summary>
    private void ProcessUpgrades()
    {
		if(upgrades == null)
			return;

		for(int i=0; i<upgrades.Count; ++i)
		{
			Upgrade upgrade = upgrades[i] as Upgrade;
			upgrade.fElapsedTime += Time.deltaTime;

			// Construct status message
			ArrayList parms = new ArrayList();
			parms.Add(upgrade.nPlayerID);
			parms.Add(upgrade.nID);
			// Progress fraction; for example, 65 elapsed of 130 sends 0.5.
			parms.Add(upgrade.fElapsedTime / upgrade.nMaxTime);
			parms.Add(upgrade.nMaxTime);
			Messenger.ReportGenericEvent (Messenger.GenericEvents.UpdateUpgradeStatus, parms);
			
			if(upgrade.nReward != 0)
			{
				//find reward type and process it accordingly
				foreach(Reward r in rewards)
				{
					// Only a reward whose type is "PLAY" gets the extra event, which is keyed by
					// its nRewardRef.
					if(r.sType.Equals("PLAY") && r.nID == upgrade.nReward)
					{
						parms = new ArrayList();
						parms.Add(r.nRewardRef);
						parms.Add(upgrade.fElapsedTime / upgrade.nMaxTime);
						Messenger.ReportGenericEvent (Messenger.GenericEvents.UpdatePlayUpgradeStatus, parms);
						break;
					}
				}
				
			}
			
			if(upgrade.fElapsedTime >= upgrade.nMaxTime)
            {
            	UpgradeCompleted(upgrade);
				Destroy(upgrade);
				// Stepping i back keeps the element that shifts into slot i from being skipped.
				upgrades.RemoveAt(i--);
            }
		}
    }

	private void OnApplicationPause(bool didPause)
	{
	}

	// Write the current upgrade state into the db
	private void UpdateDB()
	{
		if(upgrades == null)
		{
			return;
		}
		for(int i=0; i<upgrades.Count; ++i)
		{	
			Upgrade upgrade = upgrades[i] as Upgrade;
			
			// InvariantCulture keeps the decimal point as "." in the SQL text. sTimestamp is
			// refreshed on every write, and TimeDiff later measures from it.
			string query = "UPDATE Upgrades SET fElapsedTime=" + upgrade.fElapsedTime.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", nActive=" + IsUpgrading + ", sTimestamp=datetime('now') WHERE nCareerID=" + Career.Instance.CareerID.ToString() + " AND nPlayer=" + upgrade.nPlayerID.ToString() + " AND nTypeID=?";

			SQLiteQuery qr = new SQLiteQuery(DB.Instance.db, query);
			qr.Bind(upgrade.nID);
		
			qr.Step();
			qr.Release();
		}
	}
	
#endregion

#region Play Upgrade Controls

	/// <summary>
	/// Maps the play id to the first reward whose nRewardRef matches, then to an UpgradeTypes row
	/// carrying that reward, and starts that upgrade for player 0.
	/// </summary>
	protected override IEnumerator StartPlayUpgrade(int playID) 
	{
		yield return base.StartPlayUpgrade(playID);
		foreach(Reward reward in rewards)
		{
			if(playID == reward.nRewardRef)
			{
				string query = "SELECT * FROM UpgradeTypes WHERE nReward=" + reward.nID;
				SQLiteQuery qr = new SQLiteQuery(DB.Instance.db, query);
				
				if(qr.Step())
				{
					StartUpgradeInternal(qr.GetInteger("nID"), 0);
					qr.Release();
				}
				break;
			}
		}
		        
	}
	
	protected override IEnumerator ForceCompletePlayUpgrade(int playID) 
	{
		yield return base.ForceCompletePlayUpgrade(playID);
	}

#endregion

#region Upgrade Controls

	protected override IEnumerator StartUpgrade(int upgradeID, int player) 
	{
		yield return base.StartUpgrade(upgradeID, player);
		StartUpgradeInternal(upgradeID, player);
	}

	/// <summary>
	/// Does nothing if the row already exists, so repeated starts never reset progress. Otherwise
	/// it adds an in-memory record and inserts a row with zero elapsed time and the current
	/// nActive.
	/// </summary>
	private void StartUpgradeInternal(int upgradeID, int player)
	{
		// Check if upgrade already exists
		int nCareer = Career.Instance.CareerID;

		string query = "SELECT * FROM Upgrades WHERE nTypeID=" + upgradeID.ToString() + " AND nCareerID=" + nCareer.ToString() + " AND nPlayer=" + player.ToString();
		SQLiteQuery qr = new SQLiteQuery(DB.Instance.db, query);

		if(qr.Step())
		{
			qr.Release();
			return;				
		}

		// Check the type for match
		query = "SELECT * FROM UpgradeTypes WHERE nID=" + upgradeID.ToString();
		qr = new SQLiteQuery(DB.Instance.db, query);
		qr.Step();
		// Create the running record
		Upgrade upgrade = Upgrade.Setup(0.0f, player, qr);
		upgrades.Add(upgrade);

		qr.Release();

		query = "INSERT INTO Upgrades (nTypeID, nCareerID, nPlayer, nActive, fElapsedTime, sTimestamp) VALUES (" + upgradeID.ToString() + "," + nCareer.ToString() + "," + player.ToString() + "," + IsUpgrading + ", 0.0, datetime('now'))";
		qr = new SQLiteQuery(DB.Instance.db, query);
		qr.Step();
		qr.Release();
	}

	/// <summary>
	/// Returns whole seconds between now and the stored sTimestamp, using SQLite's strftime('%s')
	/// epoch seconds.
	/// </summary>
	private float TimeDiff(int id, int player)
	{
		string query = "SELECT strftime('%s','now') - strftime('%s',(SELECT sTimestamp FROM Upgrades WHERE nTypeID=" + id.ToString() + " AND nCareerID=? AND nPlayer=?)) AS timeDiff";
		
		SQLiteQuery qr = new SQLiteQuery(DB.Instance.db, query);
		qr.Bind(Career.Instance.CareerID);
		qr.Bind(player);
		qr.Step();
		float dTime = qr.GetInteger("timeDiff");
		qr.Release();

		return dTime;
	}
	
	public static ArrayList GetCompletedUpgradeIDs(int playerID)
	{
		string listIDs = GetCompletedUpgrades(playerID);
		
		return ParseIDList(listIDs);
	}
	
	public static ArrayList GetCompletedAccountUpgradeIDs()
	{
		string listIDs = GetCompletedAccountUpgrades();
		
		return ParseIDList(listIDs);
	}
	
	/// <summary>
	/// Turns "3:7:9" into [3, 7, 9], and an empty string into an empty list. int.Parse throws on
	/// any non-numeric piece, such as the empty piece in "3::7".
	/// </summary>
	private static ArrayList ParseIDList(string str)
	{
		ArrayList retVal = new ArrayList();
		if(!str.Equals(string.Empty))
		{
			// Colon-separated list of IDs

			string[] split = str.Split( new char[] { ':' } );
			if(split.Length > 0)
			{
				for(int i=0; i<split.Length; ++i)
				{
					retVal.Add(int.Parse(split[i]));
				}
			}
		}		
		
		return retVal;
	}
	
	/// <summary>
	/// Returns an empty string when the player row is missing or its sUpgrades is NULL.
	/// </summary>
	private static string GetCompletedUpgrades(int playerID)
	{
		string query = "SELECT sUpgrades FROM Players WHERE nPlayerID=" + playerID.ToString() + " AND nCareerID=" + Career.Instance.CareerID.ToString();

		string listIDs = string.Empty;
		SQLiteQuery qr = new SQLiteQuery(DB.Instance.db, query);
		if(qr.Step() && !qr.IsNULL("sUpgrades"))
		{
			listIDs = qr.GetString("sUpgrades");
		}
		qr.Release();
		
		return listIDs;
	}
	
	/// <summary>
	/// Reads the career-wide list of upgrade ids that have already been rewarded, with the same
	/// empty-string fallback.
	/// </summary>
	private static string GetCompletedAccountUpgrades()
	{
		string query = "SELECT sUpgrades FROM Careers WHERE nCareerID=" + Career.Instance.CareerID;

		string listIDs = string.Empty;
		SQLiteQuery qr = new SQLiteQuery(DB.Instance.db, query);
		if(qr.Step() && !qr.IsNULL("sUpgrades"))
		{
			listIDs = qr.GetString("sUpgrades");
		}
		qr.Release();
		
		return listIDs;
	}
	
	/// <summary>
	/// Returns -1 when no UpgradeTypes row has the id.
	/// </summary>
	public static int GetUpgradeTypesInt(int upgradeTypesID, string fieldName)
	{
		string query = "SELECT " + fieldName + " FROM UpgradeTypes WHERE nID = " + upgradeTypesID.ToString();
		int retVal = -1;
		SQLiteQuery qr = new SQLiteQuery(DB.Instance.db, query);
		if(qr.Step())
		{
			retVal = qr.GetInteger(fieldName);
		}
		qr.Release();
		
		return retVal;
	}
	
	/// <summary>
	/// Returns an empty string when no UpgradeTypes row has the id.
	/// </summary>
	public static string GetUpgradeTypesString(int upgradeTypesID, string fieldName)
	{
		string query = "SELECT " + fieldName + " FROM UpgradeTypes WHERE nID = " + upgradeTypesID.ToString();
		string retVal = string.Empty;
		SQLiteQuery qr = new SQLiteQuery(DB.Instance.db, query);
		if(qr.Step())
		{
			retVal = qr.GetString(fieldName);
		}
		qr.Release();
		
		return retVal;
	}
#endregion

#region for ui

	/// <summary>
	/// A display snapshot of one upgrade type, with its attribute gains already limited by the
	/// player's maximums.
	/// </summary>
	public class UI_Upgrade
	{
		public int nID;
		public int nTier;
		public int nClass;
		public int nCost;
		public string sDescription;
		public string sName;
		public int nSpeed;
		public int nAcceleration;
		public int nAgility;
		public int nJump;
		public int nStrength;
		public int nAwareness;
		public int nCatch;
		public int nThrowPower;
		public int nTackle;
		public int nBlock;
		public int nEvade;
		public float nTime;
		public float fElapsedTime;
		public bool bComplete;
		public int nRewardID;
		public string sRewardType;
		public int nRewardRef;
		
		public static UI_Upgrade Setup(int id, SQLiteQuery qr, PlayerAttributes attr, bool complete)
		{
			UI_Upgrade u = new UI_Upgrade();
			u.nID = id;
			u.bComplete = complete;
			
			// An id of 0 or less returns just the id and the complete flag, without reading qr.
			if(id <= 0)
			{
				return u;
			}
			
			u.nTier = qr.GetInteger("nTier");
			u.nClass = qr.GetInteger("nClass");
			u.nCost = qr.GetInteger("nCost");
			u.sDescription = qr.GetString("sDescription");
			u.sName = qr.GetString("sName");
			
			u.SetAttr("speed", qr, attr);
			u.SetAttr("acceleration", qr, attr);
			u.SetAttr("agility", qr, attr);
			u.SetAttr("strength", qr, attr);
			u.SetAttr("jump", qr, attr);
			u.SetAttr("awareness", qr, attr);
			u.SetAttr("catch", qr, attr);
			u.SetAttr("throwPower", qr, attr);
			u.SetAttr("tackle", qr, attr);
			u.SetAttr("block", qr, attr);
			u.SetAttr("evade", qr, attr);
			
			u.nTime = qr.GetInteger("nTime");

			u.nRewardID = qr.GetInteger("nReward");
			
			// The reward columns are filled only for a positive nReward.
			if(u.nRewardID > 0)
			{		
				string query = "SELECT * FROM UpgradesRewards WHERE nID=" + u.nRewardID.ToString();
		
				SQLiteQuery qr2 = new SQLiteQuery(DB._instance.db, query);
		
				qr2.Step();
		
				u.sRewardType = qr2.GetString("sType");
				u.nRewardRef = qr2.GetInteger("nRewardRef");
				
				qr2.Release();
			}

			return u;
		}
		
		/// <summary>
		/// Integer division, so a cost of 7 gives 3.
		/// </summary>
		public int SpeedUpCost 
		{
			get { return nCost / 2; }
		}

		/// <summary>
		/// Turns "speed" into "nSpeed" and "throwPower" into "nThrowPower", reads that column plus
		/// "Mod", and writes the capped value into the field of the same name by reflection. That
		/// field must exist on this class.
		/// </summary>
		private void SetAttr(string name, SQLiteQuery qr, PlayerAttributes attr)
		{
			string mod = "n" + name[0].ToString().ToUpper() + name.Substring(1);

			int maxPossibleIncrement = qr.GetInteger(mod + "Mod");
			float maxPossible = attr.GetMaxPossible(name, maxPossibleIncrement); //Limits the attribute to World Class Max

			System.Reflection.FieldInfo f = this.GetType().GetField(mod);
			f.SetValue(this, System.Convert.ChangeType(maxPossible, f.FieldType));

		}

		/// <summary>
		/// Fraction of nTime elapsed; with nTime 0, float division gives infinity, or NaN when
		/// nothing has elapsed.
		/// </summary>
		public float Status
		{
			get
			{
				return (fElapsedTime / nTime);
			}
		}
	}
#endregion

#region class Upgrade : Object

	/// <summary>
	/// One UpgradesRewards row, keyed by nID; nRewardRef is the value matched against play ids.
	/// </summary>
	public class Reward : UnityEngine.Object
	{
		public int nID;
		public int nRewardRef;
		public string sType;
		
		public static Reward Setup(SQLiteQuery qr)
		{
			return new Reward () { nID=qr.GetInteger("nID"), nRewardRef = qr.GetInteger("nRewardRef"), sType=qr.GetString("sType") };			
		}
	}
	
	/// <summary>
	/// A running upgrade; fElapsedTime grows by Time.deltaTime and finishes at nMaxTime.
	/// </summary>
	public class Upgrade : UnityEngine.Object
	{
		public int nID;
		public float fElapsedTime;
		public int nPlayerID;
		public int nClass;
		public float nMaxTime;
		public int nReward;

		public static Upgrade Setup(float elapsedTime, int playerID, SQLiteQuery qr)
		{
			// nTime 100 becomes an nMaxTime of 130.
			return Setup(qr.GetInteger("nID"), elapsedTime, playerID, qr.GetInteger("nClass"), qr.GetInteger("nTime") * 1.3f, qr.GetInteger("nReward")	);
		}

		public static Upgrade Setup(int id, float elapsedTime, int playerID, int typeClass, float maxTime, int reward)
		{
			return new Upgrade () { nID=id, nClass=typeClass, fElapsedTime=elapsedTime, nPlayerID=playerID, nMaxTime = maxTime, nReward = reward };
		}

	}

#endregion
}
