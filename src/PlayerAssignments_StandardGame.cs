/*
 * Places the standard game's players before a snap and gives receivers their routes. Each
 * offensive player who is present is moved to the start spot named by the current offensive play,
 * and each receiver gets that play's route. For the defense, one override from 0 to 3 is drawn per
 * line-up and passed to every defender. GetAlignmentPosition then turns each defender's assignment
 * into a spot: beside a receiver at the line of scrimmage for man, or a zone's alignment point for
 * zone. Man alignment reads the receivers' current transforms, so the offense should be lined up
 * first for the defenders to follow its new spots.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerAssignments_StandardGame : PlayerAssignments_Base {
	
	public PlayerAssignments_StandardGame(Team_Base team) : base(team) {
	}
	
	public override void OffenseLineUp()
	{
		// The cast throws InvalidCastException if this strategy was built for a team that is not a
		// Team_Offense.
		Team_Offense offTeam = (Team_Offense) Team;
		
		if (offTeam.QB != null)
			offTeam.QB.transform.position = 		OffensivePlaybook.StartPosition(offTeam.CurrentPlay.QBStartPos);
		
		if (offTeam.X_Receiver != null)
			offTeam.X_Receiver.transform.position = OffensivePlaybook.StartPosition(offTeam.CurrentPlay.XRouteStartPos);
		
		if (offTeam.Y_Receiver != null)
			offTeam.Y_Receiver.transform.position = OffensivePlaybook.StartPosition(offTeam.CurrentPlay.YRouteStartPos);
		
		if (offTeam.Z_Receiver != null)
			offTeam.Z_Receiver.transform.position = OffensivePlaybook.StartPosition(offTeam.CurrentPlay.ZRouteStartPos);
	}
	
	public override void AssignPlaysOffense () {
        Team_Offense offTeam = (Team_Offense)Team;
		
		// Only the three receivers get routes; the QB gets none from this method.
		if (offTeam.X_Receiver != null)
			offTeam.X_Receiver.GetComponent<FP_Routes>().SetRoute(offTeam.CurrentPlay.XRoute,true);
		
		if (offTeam.Y_Receiver != null)
			offTeam.Y_Receiver.GetComponent<FP_Routes>().SetRoute(offTeam.CurrentPlay.YRoute,true);
		
		if (offTeam.Z_Receiver != null)
			offTeam.Z_Receiver.GetComponent<FP_Routes>().SetRoute(offTeam.CurrentPlay.ZRoute,true);
		
	}
	
	public override void DefenseLineUp()
	{
        Team_Defense defTeam = (Team_Defense)Team;
		
		DefensivePlay cp = defTeam.CurrentPlay;
		
		// Integer Random.Range excludes the upper bound, so this yields 0 to 3. It is drawn once
		// for the whole line-up, so every defender shares the same override, and only 3 lets them
		// differ through separate coin flips.
		int alignOvr = UnityEngine.Random.Range(0,4);

		// A defensive back is placed only when its matching receiver exists, since man alignment
		// reads that receiver's position; the LB needs no receiver.
		if (defTeam.X_DB != null && Team_Offense.Instance.X_Receiver != null) {
			defTeam.X_DB.transform.position		= GetAlignmentPosition(alignOvr, cp.DB1Assignments);
		}
		
		if (defTeam.Y_DB != null && Team_Offense.Instance.Y_Receiver != null) {
			defTeam.Y_DB.transform.position		= GetAlignmentPosition(alignOvr, cp.DB2Assignments);
		}
		
		if (defTeam.Z_DB != null && Team_Offense.Instance.Z_Receiver != null) {
			defTeam.Z_DB.transform.position 	= GetAlignmentPosition(alignOvr, cp.DB3Assignments);
		}
		
		if (defTeam.LB != null) {
			defTeam.LB.transform.position 		= GetAlignmentPosition(alignOvr, cp.LBAssignments);
		}
	}

    #region Static members
	/// <summary>
	/// Picks man or zone alignment from the override: 0 follows the play (zone only when Snap is
	/// Zone), 1 forces zone, 2 forces man, 3 flips a separate coin for each defender.
	/// </summary>
	public static Vector3 GetAlignmentPosition(int alignOvr, DefenderAssignments da) {
		
		// Defaults to man; any override other than 0, 1 or 2 falls through to the coin flip.
		bool isMan = true; 
		if (alignOvr == 0) {
			if (IsZoneCoverage(da.Snap)){
				isMan = false;	
			}
		} else if (alignOvr == 1) {
			isMan = false;
		} else if (alignOvr == 2) {
			isMan = true;
		} else {
			if (UnityEngine.Random.value>0.5f) 
				isMan = false;
		}
		
		Vector3 alignPos = Vector3.zero;
		
		if (isMan) {
			alignPos = ManAlignmentPosition(da.AlignMan);
		} else {
			alignPos = ZoneAlignmentPosition(da.AlignZone);
		}
		
		// Caps depth at 55. Example: a bump of 1.2 from a line of scrimmage at 54.5 gives 55.7,
		// which is stored as 55.
		alignPos.z = Mathf.Min(alignPos.z, 55.0f);
		return alignPos;
	}
	
	/// <summary>
	/// Any other alignment value leaves the result at Vector3.zero; QB coverage uses the linebacker
	/// spot rather than a receiver.
	/// </summary>
	public static Vector3 ManAlignmentPosition(DefenderAssignments.Align manAlign) {
		Vector3 pos = Vector3.zero;
	
		if (manAlign == DefenderAssignments.Align.XWR) pos 	= RelativePosRand(Team_Offense.Instance.X_Receiver.transform.position);
		if (manAlign == DefenderAssignments.Align.YWR) pos 	= RelativePosRand(Team_Offense.Instance.Y_Receiver.transform.position);
		if (manAlign == DefenderAssignments.Align.ZWR) pos 	= RelativePosRand(Team_Offense.Instance.Z_Receiver.transform.position);
		if (manAlign == DefenderAssignments.Align.QB) pos 	= LBStartPos();
		return pos;
	}
	
	public static Vector3 ZoneAlignmentPosition(DefenderAssignments.Align zoneAlign) {
		// ZoneToInt returns -1 for any value outside Zone0 to Zone8.
		int zoneID = ZoneToInt(zoneAlign);
		return ZoneAlignmentPosition(zoneID);
	}
	
	public static Vector3 ZoneAlignmentPosition(int zoneID) {
		Vector3 pos = Vector3.zero;
		
		// A missing zone logs a warning and leaves the defender at the origin.
		DefensiveZone z = ZoneController.Instance.GetZoneByID( zoneID);
		if (z!=null) {
			pos = z.PlayerAlignmentPos;
		} else {
			Debug.LogWarning("The Zone is Null");
		}
		
		return pos;
		
	}
	
	public static int ZoneToInt(DefenderAssignments.Align alignment) {
		int zoneID = -1;
		switch (alignment) {
			case DefenderAssignments.Align.Zone0: zoneID = 0; break;
			case DefenderAssignments.Align.Zone1: zoneID = 1; break;
			case DefenderAssignments.Align.Zone2: zoneID = 2; break;
			case DefenderAssignments.Align.Zone3: zoneID = 3; break;
			case DefenderAssignments.Align.Zone4: zoneID = 4; break;
			case DefenderAssignments.Align.Zone5: zoneID = 5; break;
			case DefenderAssignments.Align.Zone6: zoneID = 6; break;
			case DefenderAssignments.Align.Zone7: zoneID = 7; break;
			case DefenderAssignments.Align.Zone8: zoneID = 8; break;
		}
		
		return zoneID;
		
	}	
	
	/// <summary>
	/// Only Zone counts as zone coverage here.
	/// </summary>
	public static bool IsZoneCoverage(DefenderAssignments.Cover cover) {
		if (cover == DefenderAssignments.Cover.Zone) {
			return true;
		}
		
		return false;
	}
	#endregion

	private void ZoneLineUp(Team_Defense teamD) {
		DefensivePlay playData = teamD.CurrentPlay;

		if (teamD.X_DB != null && Team_Offense.Instance.X_Receiver != null)
			teamD.X_DB.transform.position 	= PrimaryZonePosition(playData.DB1Assignments.Zones);
		
		if (teamD.Y_DB != null && Team_Offense.Instance.Y_Receiver != null)
			teamD.Y_DB.transform.position 	= PrimaryZonePosition(playData.DB2Assignments.Zones);
		
		if (teamD.Z_DB != null && Team_Offense.Instance.Z_Receiver != null)
			teamD.Z_DB.transform.position 	= PrimaryZonePosition(playData.DB3Assignments.Zones);
		
		if (teamD.LB != null)
			teamD.LB.transform.position 	= PrimaryZonePosition(playData.LBAssignments.Zones);
	}
	
	private Vector3 PrimaryZonePosition(List<int> zones) {
		Vector3 pos = Vector3.zero;
		
		return pos;
		
	}

	public static Vector3 LBStartPos() {
		// Eight units past the line of scrimmage, with a random x between -2 and 2.
		return new Vector3(UnityEngine.Random.Range(-2.0f,2.0f),0,DownAndDistanceController.Instance.LineOfScrimmage + 8.0f);
	}				

	public static Vector3 RelativePosRand(Vector3 receiverPos) {
		// Keeps the receiver's x and y but moves z to the line of scrimmage before adding the
		// random side offset and bump depth.
		receiverPos.z = DownAndDistanceController.Instance.LineOfScrimmage;
		return receiverPos + (new Vector3(xOffsetPos(receiverPos),0,BumpDistance()));
	}
	
	public static float xOffsetPos(Vector3 recPos) {
		// Wider receivers allow a larger shift. Example: x = 7 gives perc 1 and maxOffset 2.5, so
		// offset runs from -0.25 to 2.5, and the sign is -1 because x is positive. The defender
		// therefore moves toward the middle by up to 2.5. At x = 0 the range is only -0.25 to
		// 0.25.
		float perc = Mathf.Abs(recPos.x)/7.0f;
		float maxOffset = perc * 2.25f + 0.25f;
		float offset = UnityEngine.Random.Range(-0.25f,maxOffset);
		float sign = (recPos.x > 0) ? -1 : 1;
		return offset * sign;
	}
	
	public static float BumpDistance() {
		// The starting 4 is always overwritten. Past a line of scrimmage of 40 the bump is 0.5 to
		// 1.5; otherwise it is 0.5 to 3.5.
		float bump = 4;
		
		if (DownAndDistanceController.Instance.LineOfScrimmage > 40.0f) 
			bump = 1.0f + UnityEngine.Random.Range(-0.5f,0.5f);
		else
			bump = 2.0f + UnityEngine.Random.Range(-1.5f,1.5f);
		
		return bump;
	}
}
