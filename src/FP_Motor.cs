using UnityEngine;

/// <summary>
/// Moves its player on the field plane toward the target way point and turns the rotator to the wanted facing.
/// Top speed and acceleration come from the player's Speed and Acceleration ratings. Nothing moves unless the
/// controller calls UpdateMotor.
/// </summary>
public class FP_Motor : MonoBehaviour
{
	/// <summary>
	/// None and Impact run to the target at top speed (standing without one; a contested chase keeps Impact), Idle
	/// slows to a stop, OnTime reaches the target at ArrivalTime, never faster than top speed.
	/// </summary>
	public enum ArrivalType { None, Idle, OnTime, Impact }
	public enum DesiredFacingDirections { DownField, CurrentVelocity }

	#region Fields
	ArrivalType _arrivalType;
	DesiredFacingDirections _facing;
	float _arrivalTime;
	bool _lateReported;
	bool _processMotor = true;
	Vector3 _velocity;
	Vector3 _lookDirection;
	WayPoint _target;
	Transform _rotator;
	FP_PlayerAttributes _attributes;
	FP_Controller_Base _controller;
	#endregion

	#region Properties
	public ArrivalType MyArrivalType
	{
		get { return _arrivalType; }
		set { _arrivalType = value; }
	}

	public DesiredFacingDirections DesiredFacingDirection
	{
		get { return _facing; }
		set { _facing = value; }
	}

	/// <summary>
	/// Game time at which an OnTime arrival must reach the target. Setting it allows one more late report.
	/// </summary>
	public float ArrivalTime
	{
		get { return _arrivalTime; }
		set
		{
			_arrivalTime = value;
			_lateReported = false;
		}
	}

	/// <summary>
	/// Offense faces +z (toward the end zone it attacks), defense faces -z.
	/// </summary>
	public Vector3 FaceDownField
	{
		get { return gameObject.tag == "DefensivePlayer" ? Vector3.back : Vector3.forward; }
	}

	public Vector3 CurrentVelocity
	{
		get { return _velocity; }
	}

	public bool ProcessMotor
	{
		get { return _processMotor; }
		set { _processMotor = value; }
	}

	/// <summary>Yards per second at full speed: 4 plus 0.06 per Speed point (8.8 at 80).</summary>
	float TopSpeed
	{
		get { return 4f + 0.06f * _attributes.Speed; }
	}

	float Acceleration
	{
		get { return 8f + 0.12f * _attributes.Acceleration; }
	}
	#endregion

	#region Lifecycle
	void Awake()
	{
		_rotator = transform.Find("Rotator");
		_attributes = GetComponent<FP_PlayerAttributes>();
		_controller = GetComponent<FP_Controller_Base>();
	}
	#endregion

	#region Public Methods
	public void SetTarget(WayPoint wayPoint)
	{
		_target = wayPoint;
	}

	/// <summary>
	/// Stops at once and forgets the target and the throw facing.
	/// </summary>
	public void StopMotion()
	{
		_velocity = Vector3.zero;
		_lookDirection = Vector3.zero;
		_target = null;
	}

	/// <summary>
	/// Faces the given direction until the next StopMotion.
	/// </summary>
	public void SetRotateTowardsThrow(Vector3 direction)
	{
		direction.y = 0f;
		_lookDirection = direction;
		Face(direction);
	}

	public void UpdateMotor()
	{
		if (!_processMotor)
			return;
		float dt = Time.deltaTime;
		Vector3 change = DesiredVelocity(dt) - _velocity;
		float maxChange = Acceleration * dt;
		if (change.magnitude > maxChange)
			change = change.normalized * maxChange;
		_velocity += change;
		transform.position += _velocity * dt;
		if (_lookDirection != Vector3.zero)
			Face(_lookDirection);
		else
			Face(_facing == DesiredFacingDirections.DownField ? FaceDownField : _velocity);
	}
	#endregion

	#region Private Methods
	Vector3 DesiredVelocity(float dt)
	{
		if (_target == null || _arrivalType == ArrivalType.Idle)
			return Vector3.zero;
		Vector3 toTarget = _target.Position - transform.position;
		toTarget.y = 0f;
		float distance = toTarget.magnitude;
		if (distance < 0.01f || dt <= 0f)
			return Vector3.zero;
		float speed = TopSpeed * _target.SpeedFactor;
		if (_arrivalType == ArrivalType.OnTime)
		{
			float timeLeft = _arrivalTime - Time.time;
			if (timeLeft > dt && distance / timeLeft <= speed)
				speed = distance / timeLeft;
			else if (!_lateReported && _controller != null)
			{
				_lateReported = true;
				_controller.CantMakeItToTarget();
			}
		}
		return toTarget / distance * Mathf.Min(speed, distance / dt);
	}

	void Face(Vector3 direction)
	{
		direction.y = 0f;
		if (_rotator != null && direction.sqrMagnitude > 0.0001f)
			_rotator.rotation = Quaternion.LookRotation(direction);
	}
	#endregion
}
