/*
 * Runs the defense: it spawns a back for each receiver the offense fields plus a linebacker, picks
 * a defensive play each down and lines everyone up. SetPlayAndPositions prunes zones that would
 * lie past z 59.95, remaps defender zones and turns alignments into absolute depths before
 * placement. Snapped starts a coroutine that applies the play's shift after a random delay.
 * PassRushStarted switches all assignments to the pass-rush ones and sends one blitzer. The
 * offense must be loaded before LoadTeam, because each slot is spawned only when the matching
 * receiver exists, and Instance finds or creates the single component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Team_Defense : Team_Base {
	
	/// <summary>
	/// Prefabs used only by LoadTeamFromInspector; the database load spawns players by position
	/// instead.
	/// </summary>
	public FP_Controller_Base LB_Prefab;
	public FP_Controller_Base X_DB_Prefab;
	public FP_Controller_Base Y_DB_Prefab;
	public FP_Controller_Base Z_DB_Prefab;
	
	/// <summary>
	/// Live defenders; each is null when the load skipped its slot.
	/// </summary>
	public FP_Controller_Base LB;
	public FP_Controller_Base X_DB;
	public FP_Controller_Base Y_DB;
	public FP_Controller_Base Z_DB;




	/// <summary>
	/// Shows the chosen play's name on the "_ReportChosenPlay" label during line-up and hides it
	/// before the snap or at game end.
	/// </summary>
	public bool showDefensivePlay = false;
	/// <summary>
	/// Takes effect only when running in the editor.
	/// </summary>
	public bool useTestPlay = false;
	private DefensivePlay _currentDefPlay;

	/// <summary>
	/// Hides Team_Base.CurrentPlay, which is an OffensivePlay; code using a Team_Base reference
	/// sees that one instead.
	/// </summary>
	public DefensivePlay CurrentPlay {
		get { return _currentDefPlay; }
		set { _currentDefPlay = value; }
	}
	
	private static Team_Defense _instance;

	/// <summary>
	/// When false, neither load path spawns an LB.
	/// </summary>
	public bool LineBackerActive		= true;
	public bool loadTeamFromInspector 	= false;
	#region Engine Start, Update etc.
	
	public override IEnumerator Start () {
        yield return null;
        // Assignments is created one frame after Start begins, and SetPlayAndPositions needs it.
        InitPlayerAssignments();
    }

    void Awake () {
		
	}

    public override void OnEnable () {
        base.OnEnable();
    }

    public override void OnDisable () {
        base.OnDisable();
    }

    protected override IEnumerator PreSnapStart () {
		if (showDefensivePlay) {
			Debug.Log("Defensive Play Selected : " + CurrentPlay.playName + " : ");
			GameObject go = GT_Helpers.FindInactiveObject(Settings.UIRoot, "_ReportChosenPlay");
			if (	go != null) { go.SetActive(false);}
		}
		yield return null;
	}
	
	#endregion
	#region Delegates
	protected override IEnumerator PlaySelection () {
		yield return null;
	}
	// Only called from a StandardSpecial - post play end
	protected override IEnumerator GameEndedFromSS () {
		// Hides the play label, as PreSnapStart does.
		if (showDefensivePlay) {
			GameObject go 	= GT_Helpers.FindInactiveObject(Settings.UIRoot, "_ReportChosenPlay");
			if (	go != null) { go.SetActive(false);}
		}
		yield return null;
	}
	
	
	/// <summary>
	/// A shiftDelay of zero or less means the play has no shift. Example: shiftDelay 2 waits 1.5 to
	/// 2 s, and shiftDelay 0.4 is raised to the 0.45 s floor. X, Y and LB must exist; Z_DB is
	/// missing when the offense has no third receiver.
	/// </summary>
	private IEnumerator ProcessPlayShift() {
        if (CurrentPlay.shiftDelay <= 0.0F) {
            yield break;
        }
		float delayTimer = Mathf.Max(0.45f,Random.Range(CurrentPlay.shiftDelay*0.75f, CurrentPlay.shiftDelay));
		// Current Play needs to be changed now!
		while (delayTimer > 0) {
            delayTimer -= Time.deltaTime;
			yield return null;	
		}
		
		// Each defender switches to its Shift cover but keeps the play's normal zone list.
		X_DB.SetDefenderAndZoneAssignments(CurrentPlay.DB1Assignments.Shift, CurrentPlay.DB1Assignments.Zones);
		Y_DB.SetDefenderAndZoneAssignments(CurrentPlay.DB2Assignments.Shift, CurrentPlay.DB2Assignments.Zones);
		if (Z_DB != null) Z_DB.SetDefenderAndZoneAssignments(CurrentPlay.DB3Assignments.Shift, CurrentPlay.DB3Assignments.Zones);
        LB.SetDefenderAndZoneAssignments(  CurrentPlay.LBAssignments.Shift, CurrentPlay.LBAssignments.Zones);
	}
	
	protected override IEnumerator Snapped (Football football) {
		// Started by name, so StopCoroutine with the same string can end a pending shift; Snapped
		// itself finishes after one frame.
		base.StartCoroutine("ProcessPlayShift");
		yield return null;
	}
	

	protected override IEnumerator PassRushStarted () {
		Debug.Log("Rushing the Passer!!!!");
		float rv = UnityEngine.Random.value;
		bool lineBackerInCoverage = false;  
		// Every defender drops its current cover for the play's pass-rush cover and zones before
		// the blitzer is picked.
		X_DB.SetDefenderAndZoneAssignments(CurrentPlay.DB1Assignments.PassRush, CurrentPlay.DB1Assignments.PassRushZones);
		Y_DB.SetDefenderAndZoneAssignments(CurrentPlay.DB2Assignments.PassRush, CurrentPlay.DB2Assignments.PassRushZones);
		if (Z_DB != null) Z_DB.SetDefenderAndZoneAssignments(CurrentPlay.DB3Assignments.PassRush, CurrentPlay.DB3Assignments.PassRushZones);
		LB.SetDefenderAndZoneAssignments(CurrentPlay.LBAssignments.PassRush, CurrentPlay.LBAssignments.PassRushZones);
        // Summarize defenders who should be blitzing
		List<FP_Controller_Base> availableBlitzers = AvailableBlitzers();
        FP_Controller_Base blitzer = null;
		if ((LB.DefensiveCover == DefenderAssignments.Cover.XWR) ||
			(LB.DefensiveCover == DefenderAssignments.Cover.XWR) ||
			(LB.DefensiveCover == DefenderAssignments.Cover.XWR)) {
			lineBackerInCoverage = true;
		}
		// With no flagged blitzers the LB rushes. Otherwise a 50/50 draw on rv chooses between the
		// flagged defender nearest the centre of the line of scrimmage and a random flagged one.
		if (availableBlitzers.Count == 0) {
				blitzer = LB;
		} else if (rv > 0.5f) {
            blitzer = ClosestAvailableBlitzer(availableBlitzers, new Vector3(0,0,DownAndDistanceController.Instance.LineOfScrimmage));
		} else {
			blitzer = RandomAvailableBlitzer(availableBlitzers);
		}
		blitzer.RushThePasser();
		yield return null;
	}
	
	/// <summary>
	/// Order is X, Y, Z, LB, which decides ties in ClosestAvailableBlitzer.
	/// </summary>
	public static List<FP_Controller_Base> AvailableBlitzers() {
		DefensivePlay dp = Instance.CurrentPlay;
		List<FP_Controller_Base> availableBlitzers = new List<FP_Controller_Base>();
		if (dp.DB1Assignments.Blitzer == true) 	availableBlitzers.Add(Instance.X_DB);
		if (dp.DB2Assignments.Blitzer == true) 	availableBlitzers.Add(Instance.Y_DB);
		if (dp.DB3Assignments.Blitzer == true)	availableBlitzers.Add(Instance.Z_DB);
		if (dp.LBAssignments.Blitzer == true)	availableBlitzers.Add(Instance.LB);
		return availableBlitzers;
	}
	
	/// <summary>
	/// Every candidate qualifies, however far; the result is null only for an empty list. Ties keep
	/// the earlier entry.
	/// </summary>
	private FP_Controller_Base ClosestAvailableBlitzer(List<FP_Controller_Base> blitzers, Vector3 origin) {
		float minDist = Mathf.Infinity;
		FP_Controller_Base closestBlitzer = null; 
		foreach (FP_Controller_Base d in blitzers) {
			// Squared distance keeps the same ordering without a square root.
			float sqrDist = (origin - d.transform.position).sqrMagnitude;
			if (sqrDist < minDist) {
					minDist = sqrDist;
					closestBlitzer = d;
                }
		}
		return closestBlitzer;
	}
	private FP_Controller_Base RandomAvailableBlitzer(List<FP_Controller_Base> blitzers) {
		FP_Controller_Base blitzer = null;
        // The int overload excludes Count, so r is a valid index whenever the list is non-empty.
        int r = Random.Range(0, blitzers.Count);
        if (blitzers.Count > 0) {
            blitzer = blitzers[r];;
        }
		return blitzer;
	}
	
	/// <summary>
	/// Compares only the three backs, preferring X, then Y, on ties; all three must exist.
	/// </summary>
	private FP_Controller_Base ClosestDefender(Vector3 origin) {
		FP_Controller_Base closestDefender = X_DB; 
        float distance = (origin - X_DB.transform.position).sqrMagnitude;
		float distForY = (origin - Y_DB.transform.position).sqrMagnitude;
		float distForZ = (origin - Z_DB.transform.position).sqrMagnitude;
		
		if (distForY < distance) closestDefender = Y_DB;
		float newDistance = (origin - closestDefender.transform.position).sqrMagnitude;
		if (distForZ < newDistance) closestDefender = Z_DB;
		return closestDefender;
	}	
	
	public override void SetPlayAndPositions () {
		
		// Builds always request the normal play; only the editor can use the test play.
		if (Application.isEditor && useTestPlay)
			CurrentPlay	= DefensiveCoordinator.GetDefensivePlay(true);
		else
			CurrentPlay	= DefensiveCoordinator.GetDefensivePlay(false);

		// Order matters: pruning edits CurrentPlay's zone list, the adjustment rewrites
		// assignments and alignments from it, and ZoneController is refreshed after both and
		// before Assignments places anyone.
		List<int> droppedZones = PruneZones(CurrentPlay);
		AdjustDefenderAlignmentsAndCoverages(droppedZones,CurrentPlay);
	
		ZoneController.Instance.UpdateZonePosition();
		// Sets the inital position of the player
		Assignments.LineUp();
	
		if (showDefensivePlay) {
			GameObject go 	= GT_Helpers.FindInactiveObject(Settings.UIRoot, "_ReportChosenPlay");
			if (	go != null) { 
				go.SetActive(true);
				go.GetComponent<UILabel>().text = CurrentPlay.playName.ToString();
			}
		}
	}
	
	/// <summary>
	/// Zone z is stored relative to the line of scrimmage. Example with LoS 50: an offset of 12
	/// gives 62 and is pruned, while 7 gives 57 and is pulled back to 5.95 so the zone sits at
	/// 55.95.
	/// </summary>
	public static List<int> PruneZones(DefensivePlay dp) {
		float LoS = DownAndDistanceController.Instance.LineOfScrimmage;
		float zonePosZ = 0f;
		float limitZ = 59.95f;
		List<int> 	prunedZones 		= new List<int>();
		for (int i=0;i<dp.ZoneDataList.Count;i++) {
			zonePosZ = LoS + dp.ZoneDataList[i].position.z;
			if (zonePosZ > limitZ) {
				prunedZones.Add(i);
			} else if (zonePosZ > limitZ-4.0f) {
				dp.ZoneDataList[i].position.z = limitZ-4.0f-LoS;
			}
		}
		
		// Removes from the highest index down so earlier indices still point at the right entries;
		// the returned list keeps the original indices in ascending order.
		for (int i=prunedZones.Count-1;i>=0;i--) {
    		dp.ZoneDataList.RemoveAt(prunedZones[i]);
		}
		
		dp.ZoneCount = dp.ZoneDataList.Count;
		
		return prunedZones;
	}
	
	public static void AdjustDefenderAlignmentsAndCoverages(List<int> prunedZones, DefensivePlay dp) {
		
		AdjustZonesAssignments(prunedZones,dp.DB1Assignments);
		AdjustZonesAssignments(prunedZones,dp.DB2Assignments);
		AdjustZonesAssignments(prunedZones,dp.DB3Assignments);
		AdjustZonesAssignments(prunedZones,dp.LBAssignments);
		
		for (int i=0;i<dp.ZoneDataList.Count;i++) {
			// After this, playerAlignment.z holds an absolute depth rather than an offset.
			dp.ZoneDataList[i].playerAlignment.z = AdjustPlayerAlignment(dp.ZoneDataList[i].playerAlignment.z);
		}
	}
	
	public static void AdjustZonesAssignments(List<int> prunedZones, DefenderAssignments da) {
		// A pruned zone ID moves down by groups of three: 6 to 8 become 0 to 2, 3 to 5 become 0 to
		// 2, and 0 to 2 stay. Example: zone 7 becomes 1. Because the pruned list is ascending and
		// the new ID is smaller than the one matched, later entries cannot match it again.
		for (int i=0;i<da.Zones.Count;i++) {
			foreach (int pZ in prunedZones ) {	
				if (da.Zones[i] == pZ) {
					if        (da.Zones[i] > 5) {
						da.Zones[i] = da.Zones[i] - 6;
					} else if (da.Zones[i] > 2) {
						da.Zones[i] = da.Zones[i] - 3;
					}
				}
			}
		}
	}
	/// <summary>
	/// Example: LoS 50 with alignment 8 gives 58, capped to 56; LoS 30 gives 38.
	/// </summary>
	public static float AdjustPlayerAlignment(float ZAlign) {
		
		return Mathf.Min(DownAndDistanceController.Instance.LineOfScrimmage+ZAlign,56.0f);
	}
	
	private void AssignPlays () {
	}
	
	private void LineUp() {
	}
	#endregion
	#region Loading and Clearing Methods
	public override void LoadTeam () {
		if (loadTeamFromInspector) { 		LoadTeamFromInspector(); } 
		else {								LoadTeamFromDB(); }
	}
		
	/// <summary>
	/// Rebuilds the roster from the database team chosen for the active game.
	/// </summary>
	protected override void LoadTeamFromDB () {
		ClearTeam();
		GT_Game game 			= SceneScript_Base.Instance.ActiveGame;
		GT_Team dPlayerTeam		= new GT_Team();
		dPlayerTeam.TeamID		= GameplayFileManagement.GetDefensiveTeam(game);
		teamID					= dPlayerTeam.TeamID;
		
		GameObject playerGO;

		// Back slot n is filled only when the offense has that receiver and at least n receivers;
		// the LB needs the X receiver and LineBackerActive.
		if ((Team_Offense.Instance.X_Receiver != null) && (Team_Offense.Instance.NumReceivers > 0)) {
			playerGO 	= PlayerFileManagement.LoadPositionFromTeam(FP_PlayerAttributes.Positions.DB1,dPlayerTeam.TeamID);
			playerGO.name 	= "X_DB";
			X_DB 		= playerGO.GetComponent<FP_Controller_Base>();
			playerList.Add(X_DB.gameObject);
		} else { X_DB = null; }
	
		if ((Team_Offense.Instance.Y_Receiver != null) && (Team_Offense.Instance.NumReceivers > 1)) {
			playerGO 	= PlayerFileManagement.LoadPositionFromTeam(FP_PlayerAttributes.Positions.DB2,dPlayerTeam.TeamID);
			Y_DB 		= playerGO.GetComponent<FP_Controller_Base>();
			playerGO.name 	= "Y_DB";
			playerList.Add(Y_DB.gameObject);
		} else { Y_DB = null; }

		if ((Team_Offense.Instance.Z_Receiver != null) && (Team_Offense.Instance.NumReceivers > 2)) {
			playerGO 	= PlayerFileManagement.LoadPositionFromTeam(FP_PlayerAttributes.Positions.DB3,dPlayerTeam.TeamID);
			Z_DB 		= playerGO.GetComponent<FP_Controller_Base>();
			playerGO.name	= "Z_DB";
			playerList.Add(Z_DB.gameObject);
		} else { Z_DB = null; }

		if ((Team_Offense.Instance.X_Receiver != null) && LineBackerActive ) {
			playerGO 	= PlayerFileManagement.LoadPositionFromTeam(FP_PlayerAttributes.Positions.LB,dPlayerTeam.TeamID);
			LB 			= playerGO.GetComponent<FP_Controller_Base>();
			playerGO.name = "LB";
			playerList.Add(LB.gameObject);
		} else { LB = null; }
	
		_teamName = dPlayerTeam.TeamName;
		
		ChangeUniforms(dPlayerTeam.Uniform);
		
		// Parents every spawned player under the gameplay controller's root object.
		foreach (GameObject go in playerList) {
			go.transform.parent = GameplayController_Base.Instance.InstantiatedObjectsRoot.transform;
		}
	}
	
	/// <summary>
	/// Checks the offense prefabs rather than spawned receivers. Clears first, as the database load
	/// does. The "TutorialPlayerSpawnPool" pool must be registered with PoolManager.
	/// </summary>
	protected override void LoadTeamFromInspector () {
		ClearTeam();
		GameObject playerGO = null;

		if ((Team_Offense.Instance.X_Receiver_Prefab != null) && (Team_Offense.Instance.NumReceivers > 0)) {
			playerGO 	= PathologicalGames.PoolManager.Pools["TutorialPlayerSpawnPool"].Spawn(X_DB_Prefab.transform).gameObject;
			playerGO.name 	= "X_DB";
			X_DB 		= playerGO.GetComponent<FP_Controller_Base>();
			playerList.Add(X_DB.gameObject);
		} else { X_DB = null; }
	
		if ((Team_Offense.Instance.Y_Receiver_Prefab != null) && (Team_Offense.Instance.NumReceivers > 1)) { 
			playerGO 	= PathologicalGames.PoolManager.Pools["TutorialPlayerSpawnPool"].Spawn(Y_DB_Prefab.transform).gameObject;
			Y_DB 		= playerGO.GetComponent<FP_Controller_Base>();
			playerGO.name 	= "Y_DB";
			playerList.Add(Y_DB.gameObject);
		} else { Y_DB = null; }

		if ((Team_Offense.Instance.Z_Receiver_Prefab != null) && (Team_Offense.Instance.NumReceivers > 2)) {
			playerGO 	= PathologicalGames.PoolManager.Pools["TutorialPlayerSpawnPool"].Spawn(Z_DB_Prefab.transform).gameObject;
			Z_DB 		= playerGO.GetComponent<FP_Controller_Base>();
			playerGO.name	= "Z_DB";
			playerList.Add(Z_DB.gameObject);
		} else { Z_DB = null; }

		if ((Team_Offense.Instance.X_Receiver_Prefab != null) && LineBackerActive) {
			playerGO 	= PathologicalGames.PoolManager.Pools["TutorialPlayerSpawnPool"].Spawn(LB_Prefab.transform).gameObject;
			LB 			= playerGO.GetComponent<FP_Controller_Base>();
			playerGO.name = "LB";
			playerList.Add(LB.gameObject);
		} else { LB = null; }
	
		_teamName = "INSPECTOR DEF";
		
		ChangeUniforms(12);

		
		// Parents every spawned player under the gameplay controller's root object, as the
		// database load does.
		foreach (GameObject go in playerList) {
			go.transform.parent = GameplayController_Base.Instance.InstantiatedObjectsRoot.transform;
		}
	}
	
	private IEnumerator DelayChangeNumber () {
		// Waits six seconds of scaled time, so X_DB must still be loaded when it resumes.
		yield return new WaitForSeconds(6.0f);
		Debug.Log("Changing Number!!!");
		X_DB.Attributes.PlayerNumber = 14;
	}

	#endregion

	public override void ChangeUniforms(int uniformID) {
		// Empty slots are skipped.
		if (X_DB != null) X_DB.Attributes.ChangeUniform(uniformID);
		if (Y_DB != null) Y_DB.Attributes.ChangeUniform(uniformID);
		if (Z_DB != null) Z_DB.Attributes.ChangeUniform(uniformID);
		if (LB != null) LB.Attributes.ChangeUniform(uniformID);
	}
	
	public override void ClearTeam () {
		// Unloads each roster object and empties the list; the LB and DB fields keep their
		// references until the next load reassigns them.
		foreach (GameObject go in playerList) {
			PlayerFileManagement.UnloadPlayer(go.transform);
		}
		
		playerList.Clear();
	}

    #region Accessors & Mutators
    public override List<FP_Controller_Base>  AvailablePlayers () {
		// Builds a fresh list in the order LB, X, Y, Z, leaving out empty slots; this local list
		// shadows the playerList field.
		List <FP_Controller_Base> playerList = new List<FP_Controller_Base>();
		
		if (LB != null) playerList.Add(LB);
		if (X_DB != null) playerList.Add(X_DB);
		if (Y_DB != null) playerList.Add(Y_DB);
		if (Z_DB != null) playerList.Add(Z_DB);
		return playerList;
	}	
	
	public static Team_Defense	Instance {
		get {
			// Uses Unity's overloaded null test, so a destroyed cached component counts as missing
			// and is looked up again. If none is found, one is added to the
			// "__GameplayControllers" object, which is created when absent.
			if(!_instance) {
				Team_Defense[] teams = FindObjectsOfType(typeof(Team_Defense)) as Team_Defense[];
				if (teams.Length > 0) {_instance = teams[0];}
			}
			
			if(_instance==null) {
				GameObject container = GameObject.Find("__GameplayControllers");
				if (container == null) {
					container = new GameObject();
					container.name = "__GameplayControllers";
				}
				_instance = container.AddComponent<Team_Defense>();
			}
			return _instance;
		}
	}	
    #endregion
}
