/*
 * Base behaviour for a team in any game mode, holding the roster's GameObjects, the team name, the
 * current offensive play and a PlayerAssignments strategy that places and directs players. Most
 * members are empty virtual hooks for subclasses to fill in. InitPlayerAssignments picks the
 * strategy from the current game mode, and CleanUp goes through ClearTeam.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// This class is a Base Class for creating Teams for specific Gameplay Modes
public class Team_Base : MessengerEnabledBehavior {
	
	public List<GameObject> 	playerList;
	protected string			_teamName;
	protected PlayerAssignments_Base _assignments;
	private OffensivePlay _currentOffPlay;
	public int					teamID;
    #region Accessors & Mutators
    public virtual PlayerAssignments_Base Assignments {
		get { return _assignments; }
		set { _assignments = value; }
	}
    /// <summary>
    /// Not virtual: a subclass declaring its own CurrentPlay hides this one, so code holding a
    /// Team_Base reference still reads the offensive play.
    /// </summary>
    public  OffensivePlay CurrentPlay {
        get { return _currentOffPlay; }
		set { _currentOffPlay = value; }
    }

    #endregion
    #region Engine Start, Update etc.

    public virtual IEnumerator Start () {
        // Replaces playerList with a new empty list, then yields one frame.
        playerList = new List<GameObject>();
        yield return null;
    }

    void Update () {
		
	}
	#endregion
	protected virtual void InitPlayerAssignments () {
		// Menu and Tutorial leave Assignments as it was, possibly null; any unlisted mode only
		// logs.
		switch (GT_GameModeController.Instance.CurrentGameMode) {
			case GT_GameModeController.GameModes.MiniGame1: Assignments = new PlayerAssignments_MiniGame1(this); break;
			case GT_GameModeController.GameModes.StandardGame: Assignments = new PlayerAssignments_StandardGame(this); break;
			case GT_GameModeController.GameModes.Menu: break;
			case GT_GameModeController.GameModes.Tutorial: break;
            default: Debug.Log("In Default for Some Reason");break;
		}
	}
	
	protected virtual void LoadTeamData() {
	}
	
	public virtual void LoadTeam() {
	}

	public virtual void SetPlayAndPositions() {
	}
	
	protected virtual void LoadTeamFromDB() {
		
	}
	
	protected virtual void LoadTeamFromInspector () {
		
	}
	
	public virtual void ChangeUniforms(string UniformName) {
	}
	
	public virtual void ChangeUniforms(int UniformId){
	}
	
	public virtual void ClearTeam() {
	}
	
	public virtual void AssignPlayerFromExternalSource(FP_Controller_Base player, FP_PlayerAttributes.Positions position) {
		
	}
	
	public virtual List<FP_Controller_Base> AvailablePlayers() {
		// Returns a new empty list on every call.
		List<FP_Controller_Base> playerList = new List<FP_Controller_Base>();
		return playerList;
	}	
	
	public virtual void CleanUp() {
		// A subclass that overrides ClearTeam changes what CleanUp does too.
		ClearTeam();
	}
    #region Accessors & Mutators
    public virtual string TeamName {
		get { return _teamName; }
		set { _teamName = value; }
	}
	#endregion	
}
