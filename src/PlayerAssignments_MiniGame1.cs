/*
 * Positions and routes for the offense in this mini game. The QB is placed at a fixed start point.
 * Each receiver that is present is moved to, and given, the route start and route from the team's
 * current play. The defense gets no placement.
 */
using UnityEngine;

public class PlayerAssignments_MiniGame1 : PlayerAssignments_Base
{

	public PlayerAssignments_MiniGame1(Team_Base team) : base(team){

	}

	public override void OffenseLineUp ()
    {
		// Team must be a Team_Offense here, or the cast throws InvalidCastException.
		Team_Offense team = (Team_Offense) Team;
		if (team.QB!=null)
			team.QB.transform.position = OffensivePlaybook.StartPosition(new Vector3(0,0,3));
		if (team.X_Receiver!=null)
			team.X_Receiver.transform.position = OffensivePlaybook.StartPosition(team.CurrentPlay.XRouteStartPos);
		if (team.Y_Receiver!=null)
			team.Y_Receiver.transform.position = OffensivePlaybook.StartPosition(team.CurrentPlay.YRouteStartPos);
		if (team.Z_Receiver!=null)
			team.Z_Receiver.transform.position = OffensivePlaybook.StartPosition(team.CurrentPlay.ZRouteStartPos);	
	}
	
	public override void AssignPlaysOffense ()
    {
		Team_Offense team = (Team_Offense) Team;
		// A missing receiver is skipped. A receiver that is present must carry an FP_Routes
		// component.
		if (team.X_Receiver!=null)
			team.X_Receiver.GetComponent<FP_Routes>().SetRoute(team.CurrentPlay.XRoute,true);
		if (team.Y_Receiver!=null)
			team.Y_Receiver.GetComponent<FP_Routes>().SetRoute(team.CurrentPlay.YRoute,true);
		if (team.Z_Receiver!=null)
			team.Z_Receiver.GetComponent<FP_Routes>().SetRoute(team.CurrentPlay.ZRoute,true);
	}
	
	public override void DefenseLineUp ()
    {
		
	}

	public override void AssignPlaysDefense ()
    {
		base.AssignPlaysDefense ();
	}
}
