/*
 * Places a team's players and gives out their plays. LineUp and AssignPlays choose an offense or
 * defense method based on the team type set in the constructor. Subclasses override those four
 * empty methods.
 */
using UnityEngine;

public class PlayerAssignments_Base
{
	
	public enum TeamTypes { None, Offense, Defense }
	
	protected Team_Base _team;
	
	public TeamTypes _teamType;
	
	public PlayerAssignments_Base(Team_Base team)
    {
		_team = team;
		// The constructor calls this virtual method, so an override runs before the subclass
		// constructor body runs.
		InitTeamType();
	}
	
	public virtual void InitTeamType()
    {
		// The check compares exact types, so any team that is not exactly Team_Offense, including
		// subclasses of it, is treated as defense.
		if(_team.GetType() == typeof(Team_Offense)) {
			_teamType = TeamTypes.Offense;
		} else {
			_teamType = TeamTypes.Defense;
		}
	}
	
	public virtual Team_Base Team
    {
		get {
			return _team;
		}
		set {
			_team = value;
		}
	}
	
	public virtual void LineUp()
    {
		if(_teamType == TeamTypes.Offense)
        {
			OffenseLineUp();
		}
        else
        {
			DefenseLineUp();
		}
	}
	
	public virtual void OffenseLineUp()
    {
	}
	
	public virtual void DefenseLineUp()
    {
	}
	
	public virtual void AssignPlays()
    {
		if(_teamType == TeamTypes.Offense) 
        {
			AssignPlaysOffense();
		} 
        else
        {
			AssignPlaysDefense();
		}
	}
	
	public virtual void AssignPlaysOffense()
    {
	}
	
	public virtual void AssignPlaysDefense()
    {
	}
}
