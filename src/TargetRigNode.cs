using UnityEngine;

/// <summary>
/// A part of a mini-game target rig. A node is live until it has been hit, has self-destructed or has
/// been cleared away; only live nodes react to balls.
/// </summary>
public class TargetRigNode : MonoBehaviour
{
	#region Types
	/// <summary>
	/// Target: keeps its wave going and scores by the distance downfield; ScoreableRig: scores its hit value
	/// alone; BonusTime and BonusBalls: add their bonus to the clock or to the balls left.
	/// </summary>
	public enum TargetTypes
	{
		Target,
		ScoreableRig,
		BonusTime,
		BonusBalls
	}

	public enum TargetSpecialTypes
	{
		None
	}
	#endregion

	#region Fields
	protected bool _isLive = true;
	#endregion

	#region Properties
	public bool IsLive
	{
		get { return _isLive; }
	}
	#endregion
}
