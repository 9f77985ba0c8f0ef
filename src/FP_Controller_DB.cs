using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A defender (defensive backs, and linebackers through FP_Controller_LB). At the snap it takes its Snap
/// assignment from the defensive play: man coverage shadows a receiver (a reaction time behind, a yard deeper),
/// zone coverage drops to its zone and picks up a receiver who comes near, the field covers hold a spot, and a
/// pass rush goes after the passer. After a catch it pursues the ball carrier and tackles him.
/// </summary>
public class FP_Controller_DB : FP_Controller_Base
{
	/// <summary>Yards a zone defender looks around his zone for a receiver to pick up.</summary>
	public float zoneRadius = 7f;
	/// <summary>Seconds a defender needs to get up after a missed tackle.</summary>
	public float missedTackleTime = 0.75f;

	FP_Controller_Base _randomReceiver;

	#region State Machine
	protected override IEnumerator StateRoutine(PlayerStates state)
	{
		if (state == PlayerStates.Coverage)
			return Coverage();
		if (state == PlayerStates.Pursue)
			return Pursue();
		return base.StateRoutine(state);
	}

	IEnumerator Coverage()
	{
		_motor.DesiredFacingDirection = FP_Motor.DesiredFacingDirections.DownField;
		_motor.MyArrivalType = FP_Motor.ArrivalType.None;
		while (_currentState == PlayerStates.Coverage)
		{
			_target.SetTarget(new WayPoint(WayPoint.WayPointTypes.End, CoverPosition(), 1f));
			_motor.UpdateMotor();
			yield return null;
		}
	}

	/// <summary>
	/// Runs at the ball carrier, aiming a little ahead of him, and tries one tackle each time he is in reach.
	/// </summary>
	IEnumerator Pursue()
	{
		_motor.DesiredFacingDirection = FP_Motor.DesiredFacingDirections.CurrentVelocity;
		_motor.MyArrivalType = FP_Motor.ArrivalType.None;
		while (_currentState == PlayerStates.Pursue)
		{
			FP_Controller_Base carrier = GameBallController_Base.Instance.BallCarrier;
			if (carrier != null)
			{
				Vector3 lead = carrier.transform.position + carrier.Motor.CurrentVelocity * 0.3f;
				_target.SetTarget(new WayPoint(WayPoint.WayPointTypes.End, lead, 1f));
				if (FlatDistance(carrier.transform.position) <= tackleReach && !carrier.TryTackle(this))
				{
					_motor.StopMotion();
					yield return new WaitForSeconds(missedTackleTime);
					continue;
				}
			}
			_motor.UpdateMotor();
			yield return null;
		}
	}
	#endregion

	#region Coverage
	Vector3 CoverPosition()
	{
		Team_Offense offense = Team_Offense.Instance;
		float lineOfScrimmage = DownAndDistanceController.Instance.LineOfScrimmage;
		FP_Controller_Base man = null;
		switch (_cover)
		{
		case DefenderAssignments.Cover.XWR:
		case DefenderAssignments.Cover.DblXWR: man = offense.X_Receiver; break;
		case DefenderAssignments.Cover.YWR:
		case DefenderAssignments.Cover.DblYWR: man = offense.Y_Receiver; break;
		case DefenderAssignments.Cover.ZWR:
		case DefenderAssignments.Cover.DblZWR: man = offense.Z_Receiver; break;
		case DefenderAssignments.Cover.DblBest:
		case DefenderAssignments.Cover.DblTopScorer: man = Receiver(r => r.Attributes.Catch); break;
		case DefenderAssignments.Cover.DblFastest: man = Receiver(r => r.Attributes.Speed); break;
		case DefenderAssignments.Cover.DblDeepest: man = Receiver(r => r.transform.position.z); break;
		case DefenderAssignments.Cover.DblShallowest: man = Receiver(r => -r.transform.position.z); break;
		case DefenderAssignments.Cover.DblRandom: man = _randomReceiver; break;
		case DefenderAssignments.Cover.CenterField: return new Vector3(0f, 0f, lineOfScrimmage + 8f);
		case DefenderAssignments.Cover.DeepCenterField: return new Vector3(0f, 0f, lineOfScrimmage + 18f);
		case DefenderAssignments.Cover.UnderShadow:
			man = Receiver(r => r.transform.position.z);
			return man == null ? transform.position : man.transform.position - new Vector3(0f, 0f, 3f);
		case DefenderAssignments.Cover.SplitDeepest: return SplitDeepest();
		case DefenderAssignments.Cover.Zone: return ZonePosition();
		}
		return man == null ? transform.position : Shadow(man);
	}

	/// <summary>
	/// A yard deeper than where the receiver was one reaction time ago: 0.1 s plus 0.006 s per point of Awareness
	/// under 100 (0.31 s at 65), so a fast receiver gains a step on a slow-reading defender.
	/// </summary>
	Vector3 Shadow(FP_Controller_Base receiver)
	{
		float reactionTime = 0.1f + 0.006f * (100f - _attributes.Awareness);
		return receiver.transform.position - receiver.Motor.CurrentVelocity * reactionTime + new Vector3(0f, 0f, 1f);
	}

	/// <summary>
	/// The zone's centre, or a step deeper than the receiver nearest to it when one is within zoneRadius.
	/// </summary>
	Vector3 ZonePosition()
	{
		if (_zones == null || _zones.Count == 0)
			return transform.position;
		Vector3 zone = ZoneController.Instance.ZonePosition(_zones[0]);
		FP_Controller_Base nearest = Receiver(r => -(r.transform.position - zone).magnitude);
		if (nearest != null && (nearest.transform.position - zone).magnitude <= zoneRadius)
			return Shadow(nearest);
		return zone;
	}

	Vector3 SplitDeepest()
	{
		List<FP_Controller_Base> receivers = Receivers();
		if (receivers.Count == 0)
			return transform.position;
		receivers.Sort((a, b) => b.transform.position.z.CompareTo(a.transform.position.z));
		Vector3 split = receivers.Count > 1 ? (receivers[0].transform.position + receivers[1].transform.position) * 0.5f : receivers[0].transform.position;
		return split + new Vector3(0f, 0f, 4f);
	}

	FP_Controller_Base Receiver(System.Func<FP_Controller_Base, float> score)
	{
		FP_Controller_Base best = null;
		foreach (FP_Controller_Base receiver in Receivers())
		{
			if (best == null || score(receiver) > score(best))
				best = receiver;
		}
		return best;
	}

	static List<FP_Controller_Base> Receivers()
	{
		List<FP_Controller_Base> receivers = Team_Offense.Instance.AvailablePlayers();
		receivers.Remove(Team_Offense.Instance.QB);
		return receivers;
	}

	DefenderAssignments SnapAssignments()
	{
		Team_Defense defense = Team_Defense.Instance;
		DefensivePlay play = defense.CurrentPlay;
		if (play == null)
			return null;
		if (this == defense.X_DB)
			return play.DB1Assignments;
		if (this == defense.Y_DB)
			return play.DB2Assignments;
		if (this == defense.Z_DB)
			return play.DB3Assignments;
		if (this == defense.LB)
			return play.LBAssignments;
		return null;
	}
	#endregion

	#region MessengerEnabledBehavior Interface
	protected override IEnumerator Snapped(Football football)
	{
		DefenderAssignments assignments = SnapAssignments();
		if (assignments != null)
		{
			_cover = assignments.Snap;
			_zones = assignments.Zones;
		}
		_catchHeight = 1.4f * DifficultyController.Instance.defenderCatchHeight;
		List<FP_Controller_Base> receivers = Receivers();
		_randomReceiver = receivers.Count > 0 ? receivers[Random.Range(0, receivers.Count)] : null;
		CurrentState = _cover == DefenderAssignments.Cover.PassRush ? PlayerStates.Pursue : PlayerStates.Coverage;
		yield return null;
	}
	#endregion
}
