using UnityEngine;

/// <summary>
/// One point of a player's path: where to go, whether the path ends there, and the share of top speed to use.
/// </summary>
public class WayPoint
{
	public enum WayPointTypes { Cut, End }

	public WayPointTypes Type;
	public Vector3 Position;
	public float SpeedFactor;

	public WayPoint(WayPointTypes type, Vector3 position, float speedFactor)
	{
		Type = type;
		Position = position;
		SpeedFactor = speedFactor;
	}
}
