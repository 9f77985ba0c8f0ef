using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A receiver's route as world way points. Route ids follow the route tree (id mod 10): 0 hitch, 1 flat,
/// 2 slant, 3 comeback, 4 curl, 5 out, 6 in, 7 corner, 8 post, 9 go. Each leg is given in yards across the field
/// (positive toward the receiver's own sideline) and downfield from the line of scrimmage.
/// </summary>
public class FP_Routes : MonoBehaviour
{
	static readonly Vector2[][] RouteTree =
	{
		new[] { new Vector2(0f, 5f), new Vector2(0f, 4f) },
		new[] { new Vector2(4f, 2f), new Vector2(14f, 3f) },
		new[] { new Vector2(0f, 3f), new Vector2(-9f, 11f) },
		new[] { new Vector2(0f, 15f), new Vector2(3f, 12f) },
		new[] { new Vector2(0f, 12f), new Vector2(-2f, 10f) },
		new[] { new Vector2(0f, 8f), new Vector2(12f, 8f) },
		new[] { new Vector2(0f, 10f), new Vector2(-14f, 10f) },
		new[] { new Vector2(0f, 10f), new Vector2(9f, 22f) },
		new[] { new Vector2(0f, 10f), new Vector2(-9f, 24f) },
		new[] { new Vector2(0f, 45f) }
	};

	/// <summary>Way points stay this far inside the sidelines and short of the end line.</summary>
	public float sideline = 25f;
	public float endLine = 59f;
	/// <summary>Length in yards of the new leg a hot route (swipe on the receiver) sets.</summary>
	public float redirectLength = 12f;

	readonly List<WayPoint> _wayPoints = new List<WayPoint>();
	int _index;

	/// <summary>
	/// Builds the route from where the receiver stands now. With towardSideline the across-field offsets are
	/// mirrored for a receiver left of the middle, so outside always means toward his sideline.
	/// </summary>
	public void SetRoute(int routeID, bool towardSideline)
	{
		Vector3 start = transform.position;
		float side = (towardSideline && start.x < 0f) ? -1f : 1f;
		float lineOfScrimmage = DownAndDistanceController.Instance.LineOfScrimmage;
		Vector2[] legs = RouteTree[Mathf.Abs(routeID) % RouteTree.Length];
		ClearRoute();
		for (int i = 0; i < legs.Length; i++)
			AddWayPoint(new Vector3(start.x + side * legs[i].x, 0f, lineOfScrimmage + legs[i].y), i == legs.Length - 1);
	}

	/// <summary>
	/// Replaces the rest of the route with one leg from the current position in the swiped direction
	/// (up is downfield, right is +x).
	/// </summary>
	public void SetRedirectRoute(InputController.ControllerInputs input)
	{
		Vector3 direction = Vector3.zero;
		switch (input)
		{
		case InputController.ControllerInputs.SwipeUp: direction = new Vector3(0f, 0f, 1f); break;
		case InputController.ControllerInputs.SwipeDown: direction = new Vector3(0f, 0f, -0.5f); break;
		case InputController.ControllerInputs.SwipeLeft: direction = new Vector3(-1f, 0f, 0f); break;
		case InputController.ControllerInputs.SwipeRight: direction = new Vector3(1f, 0f, 0f); break;
		case InputController.ControllerInputs.SwipeUpLeft: direction = new Vector3(-0.7f, 0f, 0.7f); break;
		case InputController.ControllerInputs.SwipeUpRight: direction = new Vector3(0.7f, 0f, 0.7f); break;
		case InputController.ControllerInputs.SwipeDownLeft: direction = new Vector3(-0.7f, 0f, -0.35f); break;
		case InputController.ControllerInputs.SwipeDownRight: direction = new Vector3(0.7f, 0f, -0.35f); break;
		}
		ClearRoute();
		AddWayPoint(transform.position + direction * redirectLength, true);
	}

	/// <summary>The way point being run to, or null when the route is done.</summary>
	public WayPoint CurrentWayPoint
	{
		get { return _index < _wayPoints.Count ? _wayPoints[_index] : null; }
	}

	public void NextWayPoint()
	{
		_index++;
	}

	void ClearRoute()
	{
		_wayPoints.Clear();
		_index = 0;
	}

	void AddWayPoint(Vector3 position, bool isEnd)
	{
		position.x = Mathf.Clamp(position.x, -sideline, sideline);
		position.z = Mathf.Min(position.z, endLine);
		_wayPoints.Add(new WayPoint(isEnd ? WayPoint.WayPointTypes.End : WayPoint.WayPointTypes.Cut, position, 1f));
	}
}
