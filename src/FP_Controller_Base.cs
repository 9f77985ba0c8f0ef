using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One player on the field. The PlayerStates machine runs one coroutine per state: the coroutine of the current
/// state runs until the state changes, then the coroutine of the new state starts (also when a subclass sets
/// _currentState directly). Offense runs its route from the snap, chases a pass, and once it has the ball runs
/// to the end zone until it scores, steps out of bounds or is tackled. Defense is FP_Controller_DB.
/// </summary>
public class FP_Controller_Base : MessengerEnabledBehavior
{
	public enum PlayerStates { None, PreSnap, QBPass, RunRoute, ChaseBall, FieldIdle, SlowToStop, DiveCatch, DiveReceptionEndPlay, RunToEndzone, Coverage, Pursue }

	#region Fields
	/// <summary>Horizontal reach of the hands when the ball passes at catchable height.</summary>
	public float catchReach = 1.2f;
	public float tackleReach = 1f;
	/// <summary>Optional label showing the current state.</summary>
	public TMPro.TextMeshPro stateText;

	protected PlayerStates _currentState;
	protected FP_Motor _motor;
	protected FP_AvatarController _avatar;
	protected FP_Routes _routes;
	protected FP_PlayerAttributes _attributes;
	protected Football _football;
	protected float _catchHeight = 1.4f;
	protected bool _isBallCarrier;
	protected bool _beenTackled;
	protected Transform _rotator;
	protected FP_Motor _target;
	protected DefenderAssignments.Cover _cover = DefenderAssignments.Cover.None;
	protected List<int> _zones = new List<int>();

	Transform _hand;
	GameObject _footballInHand;
	Renderer _highlight;
	Vector3 _lastBallPosition;
	#endregion

	#region Properties
	public PlayerStates CurrentState
	{
		get { return _currentState; }
		set
		{
			_currentState = value;
			UpdateStateDisplay();
		}
	}

	public FP_PlayerAttributes Attributes
	{
		get { return _attributes; }
	}

	public FP_Motor Motor
	{
		get { return _motor; }
	}

	public Transform Rotator
	{
		get { return _rotator; }
	}

	public DefenderAssignments.Cover DefensiveCover
	{
		get { return _cover; }
	}

	protected bool IsDefender
	{
		get { return gameObject.tag == "DefensivePlayer"; }
	}
	#endregion

	#region Lifecycle
	protected virtual void Awake()
	{
		_motor = GetComponent<FP_Motor>();
		_target = _motor;
		_avatar = GetComponent<FP_AvatarController>();
		_routes = GetComponent<FP_Routes>();
		_attributes = GetComponent<FP_PlayerAttributes>();
		_rotator = transform.Find("Rotator");
		_hand = transform.Find("Rotator/Hand");
		_footballInHand = _hand.Find("FootballInHand").gameObject;
		Transform highlight = transform.Find("Highlight");
		if (highlight != null)
			_highlight = highlight.GetComponent<Renderer>();
	}

	public override void OnEnable()
	{
		base.OnEnable();
		StartCoroutine(RunStates());
	}

	public override void OnDisable()
	{
		base.OnDisable();
		StopAllCoroutines();
	}
	#endregion

	#region State Machine
	IEnumerator RunStates()
	{
		while (true)
		{
			PlayerStates state = _currentState;
			yield return StartCoroutine(StateRoutine(state));
			if (state == _currentState)
				yield return null;
		}
	}

	protected virtual IEnumerator StateRoutine(PlayerStates state)
	{
		switch (state)
		{
		case PlayerStates.PreSnap: return PreSnap();
		case PlayerStates.QBPass: return QBPass();
		case PlayerStates.RunRoute: return RunRoute();
		case PlayerStates.ChaseBall: return ChaseBall();
		case PlayerStates.RunToEndzone: return RunToEndzone();
		default: return Hold(state);
		}
	}

	/// <summary>
	/// Slows to a stop and stays; also the state of a player shown in a menu (None, motor off).
	/// </summary>
	IEnumerator Hold(PlayerStates state)
	{
		_motor.MyArrivalType = FP_Motor.ArrivalType.Idle;
		while (_currentState == state)
		{
			_motor.UpdateMotor();
			yield return null;
		}
	}

	protected virtual IEnumerator PreSnap()
	{
		_isBallCarrier = false;
		_beenTackled = false;
		_football = null;
		_catchHeight = 1.4f;
		DespawnFootballInHand();
		_avatar.ResetReactions();
		_motor.StopMotion();
		_motor.MyArrivalType = FP_Motor.ArrivalType.None;
		_motor.DesiredFacingDirection = FP_Motor.DesiredFacingDirections.DownField;
		while (_currentState == PlayerStates.PreSnap)
		{
			_motor.UpdateMotor();
			yield return null;
		}
	}

	protected virtual IEnumerator QBPass()
	{
		return Hold(PlayerStates.QBPass);
	}

	protected virtual IEnumerator RunRoute()
	{
		_motor.DesiredFacingDirection = FP_Motor.DesiredFacingDirections.CurrentVelocity;
		_motor.MyArrivalType = FP_Motor.ArrivalType.None;
		while (_currentState == PlayerStates.RunRoute)
		{
			WayPoint wayPoint = _routes != null ? _routes.CurrentWayPoint : null;
			if (wayPoint == null)
			{
				CurrentState = PlayerStates.FieldIdle;
				break;
			}
			_target.SetTarget(wayPoint);
			_motor.UpdateMotor();
			if (FlatDistance(wayPoint.Position) < 0.5f)
				_routes.NextWayPoint();
			yield return null;
		}
	}

	/// <summary>
	/// Runs to where the pass comes down to catch height and checks for the catch every 0.15 s.
	/// </summary>
	protected virtual IEnumerator ChaseBall()
	{
		_motor.DesiredFacingDirection = FP_Motor.DesiredFacingDirections.CurrentVelocity;
		_football.PursuersInstance.RegisterAsPursuer(transform);
		float retargetCountDown = 0f;
		float checkForCatchCountDown = 0.15f;
		while (_currentState == PlayerStates.ChaseBall)
		{
			retargetCountDown -= Time.deltaTime;
			if (retargetCountDown <= 0f)
			{
				RetargetChaseBall();
				retargetCountDown = 0.2f;
			}
			_motor.UpdateMotor();
			checkForCatchCountDown -= Time.deltaTime;
			if (checkForCatchCountDown <= 0f)
			{
				CheckForCatch();
				checkForCatchCountDown = 0.15f;
			}
			yield return null;
		}
		_football.PursuersInstance.DeRegister(transform);
	}

	protected virtual void RetargetChaseBall()
	{
		if (_football.IsTipped)
		{
			RetargetTippedBall();
			return;
		}
		Vector4 landing = _football.BallPositionAndTime(_catchHeight);
		if (float.IsNaN(landing.w))
			return;
		_motor.MyArrivalType = FP_Motor.ArrivalType.OnTime;
		_motor.ArrivalTime = landing.w;
		_target.SetTarget(new WayPoint(WayPoint.WayPointTypes.End, landing, 1f));
	}

	/// <summary>
	/// A tipped ball no longer follows its launch values, so the spot where it comes down to catch height is
	/// taken from its current flight, and the player runs there at full speed.
	/// </summary>
	protected void RetargetTippedBall()
	{
		Vector3 position = _football.transform.position;
		Vector3 velocity = _football.GetComponent<Rigidbody>().velocity;
		float t1, t2;
		GT_Helpers.SolveQuadratic(-4.9f, velocity.y, position.y - _catchHeight, out t1, out t2);
		if (float.IsNaN(t2) || t2 < 0f)
			t2 = 0f;
		_motor.MyArrivalType = FP_Motor.ArrivalType.Impact;
		_target.SetTarget(new WayPoint(WayPoint.WayPointTypes.End, position + new Vector3(velocity.x, 0f, velocity.z) * t2, 1f));
	}

	protected virtual IEnumerator HandleCantMakeItToTarget()
	{
		yield break;
	}

	/// <summary>
	/// Runs for the goal line at full speed, steered sideways by the joystick. Only the player who has the ball
	/// ends the run: at the goal line or out of bounds.
	/// </summary>
	protected virtual IEnumerator RunToEndzone()
	{
		DownAndDistanceController field = DownAndDistanceController.Instance;
		_motor.DesiredFacingDirection = FP_Motor.DesiredFacingDirections.CurrentVelocity;
		_motor.MyArrivalType = FP_Motor.ArrivalType.None;
		while (_currentState == PlayerStates.RunToEndzone)
		{
			Vector3 position = transform.position;
			if (_isBallCarrier && (position.z >= field.goalLine || Mathf.Abs(position.x) >= field.sideline))
			{
				BallIsDead();
				break;
			}
			float steer = InputController.Instance.JoystickDirection.x;
			_target.SetTarget(new WayPoint(WayPoint.WayPointTypes.End, position + new Vector3(steer * 5f, 0f, 5f), 1f));
			_motor.UpdateMotor();
			yield return null;
		}
	}
	#endregion

	#region Catch and Tackle
	/// <summary>
	/// Hands the player to the catch decider when the ball passed within reach of the hands since the last check:
	/// closer than catchReach across the field, between knee height and catch height plus a jump.
	/// </summary>
	protected void CheckForCatch()
	{
		if (_football == null || !_football.BallIsLive || _beenTackled)
			return;
		Vector3 ball = _football.transform.position;
		Vector3 closest = ClosestPointOnSegment(_lastBallPosition, ball, transform.position + Vector3.up * _catchHeight);
		_lastBallPosition = ball;
		float highest = _catchHeight + 0.4f + 0.006f * _attributes.Jump;
		if (FlatDistance(closest) <= catchReach && closest.y >= 0.3f && closest.y <= highest)
			CatchDecider.Instance.AddPlayerToCompetingPlayers(this, _football);
	}

	/// <summary>
	/// The catch is final: an offensive player is credited with the catch and runs with the ball, a defender
	/// has intercepted it.
	/// </summary>
	public void CaughtPass()
	{
		_isBallCarrier = true;
		_avatar.Trigger("Catch");
		if (IsDefender)
		{
			Messenger.ReportBallEvent(Messenger.BallEvents.Intercepted, _football);
			return;
		}
		StatsTracker.Instance.RecordCatch(this);
		Messenger.ReportBallCarrierEvent(Messenger.BallCarrierEvents.Catch, this);
		if (_currentState != PlayerStates.DiveCatch && _currentState != PlayerStates.DiveReceptionEndPlay)
			CurrentState = PlayerStates.RunToEndzone;
	}

	/// <summary>
	/// The QB takes off with the ball instead of passing (only while he still has it).
	/// </summary>
	public void Scramble()
	{
		if (!_isBallCarrier || _beenTackled)
			return;
		Messenger.ReportBallCarrierEvent(Messenger.BallCarrierEvents.QBScramble, this);
		CurrentState = PlayerStates.RunToEndzone;
	}

	/// <summary>
	/// A tackler in reach brings the ball carrier down with a chance of 0.6 plus 1% per point his Tackle beats the
	/// carrier's Strength, times the difficulty's tackle modifier. Returns whether he did.
	/// </summary>
	public bool TryTackle(FP_Controller_Base tackler)
	{
		if (!_isBallCarrier || _beenTackled)
			return false;
		float chance = (0.6f + 0.01f * (tackler.Attributes.Tackle - _attributes.Strength)) * DifficultyController.Instance.tackleModifier;
		if (Random.value >= chance)
			return false;
		_beenTackled = true;
		_avatar.Trigger("Tackled");
		AudioController.Play("Tackle", transform);
		Messenger.ReportBallCarrierEvent(Messenger.BallCarrierEvents.Tackled, this);
		BallIsDead();
		return true;
	}

	void BallIsDead()
	{
		CurrentState = PlayerStates.FieldIdle;
		Messenger.ReportBallCarrierEvent(Messenger.BallCarrierEvents.Down, this);
	}

	public void CantMakeItToTarget()
	{
		StartCoroutine(HandleCantMakeItToTarget());
	}
	#endregion

	#region Public Methods
	public Transform HandTransform()
	{
		return _hand;
	}

	public void SpawnFootballInHand()
	{
		_footballInHand.SetActive(true);
	}

	public void DespawnFootballInHand()
	{
		_footballInHand.SetActive(false);
	}

	/// <summary>
	/// At the end of the play: takes the reaction to its result and runs to the destination, where he stops and
	/// stays until the next pre-snap.
	/// </summary>
	public IEnumerator React(ReactionController.ReactionTypes reaction, Vector3 destination)
	{
		_avatar.React(reaction);
		_target.SetTarget(new WayPoint(WayPoint.WayPointTypes.End, destination, 1f));
		_motor.MyArrivalType = FP_Motor.ArrivalType.None;
		while (_currentState == PlayerStates.FieldIdle && FlatDistance(destination) > 1f)
			yield return null;
		if (_currentState == PlayerStates.FieldIdle)
			_motor.MyArrivalType = FP_Motor.ArrivalType.Idle;
	}

	/// <summary>
	/// Hot routes: only receivers change their route.
	/// </summary>
	public virtual void RedirectRoute(InputController.ControllerInputs inputType)
	{
	}

	/// <summary>
	/// Ditto keeps the current assignment. A pass rush assignment given during coverage sends the player at the
	/// passer at once.
	/// </summary>
	public void SetDefenderAndZoneAssignments(DefenderAssignments.Cover cover, List<int> zones)
	{
		if (cover == DefenderAssignments.Cover.Ditto)
			return;
		_cover = cover;
		_zones = zones;
		if (cover == DefenderAssignments.Cover.PassRush)
			RushThePasser();
	}

	public void RushThePasser()
	{
		_cover = DefenderAssignments.Cover.PassRush;
		if (_currentState == PlayerStates.Coverage)
			CurrentState = PlayerStates.Pursue;
	}

	/// <summary>
	/// Shows the highlight ring in the color for 1.5 s.
	/// </summary>
	public void PlayerHighlight(Color color)
	{
		if (_highlight == null)
			return;
		_highlight.material.color = color;
		_highlight.enabled = true;
		StartCoroutine(HideHighlight());
	}
	#endregion

	#region Helpers
	protected void UpdateStateDisplay()
	{
		if (stateText != null)
			stateText.text = _currentState.ToString();
	}

	protected float FlatDistance(Vector3 point)
	{
		Vector3 offset = point - transform.position;
		offset.y = 0f;
		return offset.magnitude;
	}

	static Vector3 ClosestPointOnSegment(Vector3 a, Vector3 b, Vector3 point)
	{
		Vector3 ab = b - a;
		float lengthSquared = ab.sqrMagnitude;
		if (lengthSquared < 0.000001f)
			return b;
		return a + ab * Mathf.Clamp01(Vector3.Dot(point - a, ab) / lengthSquared);
	}

	IEnumerator HideHighlight()
	{
		yield return new WaitForSeconds(1.5f);
		_highlight.enabled = false;
	}

	void EndPlay()
	{
		if (_currentState != PlayerStates.None && _currentState != PlayerStates.PreSnap)
			CurrentState = PlayerStates.FieldIdle;
	}
	#endregion

	#region MessengerEnabledBehavior Interface
	protected override IEnumerator PreSnapStart()
	{
		CurrentState = PlayerStates.PreSnap;
		yield return null;
	}

	protected override IEnumerator Snapped(Football football)
	{
		CurrentState = PlayerStates.RunRoute;
		yield return null;
	}

	protected override IEnumerator Passed(Football football)
	{
		_football = football;
		_lastBallPosition = football.transform.position;
		CurrentState = PlayerStates.ChaseBall;
		yield return null;
	}

	protected override IEnumerator Catch(FP_Controller_Base ballCarrier)
	{
		if (ballCarrier != this)
			CurrentState = IsDefender ? PlayerStates.Pursue : PlayerStates.FieldIdle;
		yield return null;
	}

	protected override IEnumerator QBScramble(FP_Controller_Base ballCarrier)
	{
		if (IsDefender)
			CurrentState = PlayerStates.Pursue;
		yield return null;
	}

	protected override IEnumerator Incomplete(Football football)
	{
		EndPlay();
		yield return null;
	}

	protected override IEnumerator Intercepted(Football football)
	{
		EndPlay();
		yield return null;
	}

	protected override IEnumerator Down(FP_Controller_Base ballCarrier)
	{
		EndPlay();
		yield return null;
	}
	#endregion
}
