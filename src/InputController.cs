using UnityEngine;
using System.Collections;
using PathologicalGames;

/// <summary>
/// Touch (or mouse) control of the play. The screen shows the field from above: the line of scrimmage at
/// lineOfScrimmageScreenHeight of the screen, downfield up, yardsPerScreenHeight yards per screen height.
/// Before the snap a tap snaps the ball. With the ball in the QB's hand a swipe throws (length = distance,
/// speed = trajectory, fast swipes are bullets), a swipe that starts on a receiver changes his route, a tap on a
/// receiver throws to him when touch passing is on, and holding the touch turns it into a joystick for a scramble.
/// A ball carrier is steered with the joystick.
/// </summary>
public class InputController : MessengerEnabledBehavior
{
	public enum ControllerInputs { SwipeUp, SwipeDown, SwipeLeft, SwipeRight, SwipeUpLeft, SwipeUpRight, SwipeDownLeft, SwipeDownRight }
	public enum ControlStates { None, PreSnap, Pass, Run, SelectPlayer }
	public enum VibrateDurations { Short, Long }

	#region Fields
	public bool touchPassEnabled;
	public string footballPrefabName = "Football";
	public float yardsPerScreenHeight = 60f;
	public float lineOfScrimmageScreenHeight = 0.25f;
	/// <summary>A touch held longer than this (seconds) is a joystick, not a swipe.</summary>
	public float maxSwipeTime = 0.5f;
	/// <summary>Shorter touches (share of screen height) are taps.</summary>
	public float minSwipeLength = 0.03f;
	/// <summary>Yards around a player that a touch still counts as on him.</summary>
	public float touchRadius = 3f;
	public float lobAngle = 35f;
	public float bulletAngle = 12f;

	static InputController _instance;
	ControlStates _currentState;
	ControlStates _stateBeforeSelect;
	float _catchHeight = 1.4f;
	Vector2 _touchStart;
	float _touchStartTime;
	bool _joystickActive;
	Vector2 _joystickDirection;
	GT_JoystickController _joystickDisplay;
	#endregion

	#region Properties
	public static InputController Instance
	{
		get
		{
			if (!_instance)
			{
				InputController[] controllers = FindObjectsOfType(typeof(InputController)) as InputController[];
				if (controllers.Length > 0)
					_instance = controllers[0];
			}
			if (_instance == null)
			{
				GameObject input = GameObject.Find("__Input");
				if (input == null)
					input = new GameObject("__Input");
				_instance = input.AddComponent<InputController>();
			}
			return _instance;
		}
	}

	public ControlStates CurrentState
	{
		get { return _currentState; }
		set { _currentState = value; }
	}

	/// <summary>Height (yards) at which a pass comes down at the spot it is thrown to.</summary>
	public float CatchHeight
	{
		get { return _catchHeight; }
		set { _catchHeight = value; }
	}

	/// <summary>Joystick deflection, each axis -1 to 1; zero when no joystick is held.</summary>
	public Vector2 JoystickDirection
	{
		get { return _joystickActive ? _joystickDirection : Vector2.zero; }
	}
	#endregion

	#region Touch Handling
	void Update()
	{
		Vector2 position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		if (Input.GetMouseButtonDown(0))
		{
			_touchStart = position;
			_touchStartTime = Time.time;
			_joystickActive = false;
		}
		else if (Input.GetMouseButton(0))
		{
			if (!_joystickActive && Time.time - _touchStartTime > maxSwipeTime)
				StartJoystick();
			if (_joystickActive)
				UpdateJoystick(position);
		}
		if (Input.GetMouseButtonUp(0))
		{
			if (_joystickActive)
				EndJoystick();
			else
				TouchEnded(position, Time.time - _touchStartTime);
		}
	}

	void TouchEnded(Vector2 position, float seconds)
	{
		Vector2 swipe = (position - _touchStart) / Screen.height;
		bool tap = swipe.magnitude < minSwipeLength;
		FP_Controller_Base player = PlayerAt(_touchStart);
		switch (_currentState)
		{
		case ControlStates.PreSnap:
			if (tap)
				GameplayController_Base.Instance.AdvanceToNextState();
			break;
		case ControlStates.SelectPlayer:
			if (tap && player != null && BoostController.Instance.StartSoloBoost(player.transform))
				_currentState = _stateBeforeSelect;
			break;
		case ControlStates.Pass:
			FP_Controller_Base qb = Team_Offense.Instance.QB;
			if (!tap && player != null && player != qb)
			{
				player.RedirectRoute(SwipeDirection(swipe));
				Messenger.ReportBallCarrierEvent(Messenger.BallCarrierEvents.HotRoute, player);
			}
			else if (!tap)
				ThrowTo(qb.transform.position + new Vector3(swipe.x, 0f, swipe.y) * yardsPerScreenHeight, Mathf.Lerp(lobAngle, bulletAngle, (swipe.magnitude / Mathf.Max(seconds, 0.01f) - 1f) / 4f));
			else if (touchPassEnabled && player != null && player != qb)
				ThrowTo(player.transform.position + player.Motor.CurrentVelocity * 1.2f, lobAngle);
			break;
		}
	}

	void StartJoystick()
	{
		if (_currentState == ControlStates.Pass)
		{
			Team_Offense.Instance.QB.Scramble();
			_currentState = ControlStates.Run;
		}
		_joystickActive = _currentState == ControlStates.Run;
		if (_joystickActive && _joystickDisplay == null)
			_joystickDisplay = FindObjectOfType(typeof(GT_JoystickController)) as GT_JoystickController;
	}

	void UpdateJoystick(Vector2 position)
	{
		Vector2 deflection = (position - _touchStart) / (Screen.height * 0.15f);
		_joystickDirection = deflection.magnitude > 1f ? deflection.normalized : deflection;
		if (_joystickDisplay != null)
			_joystickDisplay.UpdateJoystickPosition(ScreenUnits(_touchStart), ScreenUnits(position));
	}

	void EndJoystick()
	{
		_joystickActive = false;
		_joystickDirection = Vector2.zero;
		if (_joystickDisplay != null)
			_joystickDisplay.Recoil();
	}
	#endregion

	#region Passing
	/// <summary>
	/// Throws from the QB's hand so that the ball comes down to CatchHeight at the target, leaving at the given
	/// angle above the horizon; the QB's ThrowPower caps the speed (18 yd/s plus 0.15 per point), so a throw past
	/// his range falls short. The launch values go to the football for its landing prediction.
	/// </summary>
	void ThrowTo(Vector3 target, float angle)
	{
		FP_Controller_Base qb = Team_Offense.Instance.QB;
		Vector3 origin = qb.HandTransform().position;
		target.z = Mathf.Max(target.z, origin.z + 1f);
		Vector3 flat = new Vector3(target.x - origin.x, 0f, target.z - origin.z);
		float distance = flat.magnitude;
		float pitch = angle * Mathf.Deg2Rad;
		float cos = Mathf.Cos(pitch);
		float rise = Mathf.Max(distance * Mathf.Sin(pitch) / cos - (_catchHeight - origin.y), 0.1f);
		float speed = Mathf.Sqrt(9.81f * distance * distance / (2f * cos * cos * rise));
		speed = Mathf.Min(speed, 18f + 0.15f * qb.Attributes.ThrowPower);
		float yaw = Mathf.Atan2(flat.x, flat.z);

		Transform ballTransform = PoolManager.Pools["FootballSpawnPool"].Spawn(footballPrefabName);
		ballTransform.position = origin;
		Football football = ballTransform.GetComponent<Football>();
		football.setInitialValues(new Vector3(-angle, yaw * Mathf.Rad2Deg, 0f), origin, speed, Time.time);
		football.GetComponent<Rigidbody>().velocity = new Vector3(Mathf.Sin(yaw) * cos, Mathf.Sin(pitch), Mathf.Cos(yaw) * cos) * speed;
		football.SetTrailsOff();
		football.SetTrailRenderActive(angle > (lobAngle + bulletAngle) * 0.5f, true);
		qb.DespawnFootballInHand();
		_currentState = ControlStates.None;
		Messenger.ReportBallEvent(Messenger.BallEvents.Passed, football);
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// The next tap on an offensive player gives him the solo speed boost.
	/// </summary>
	public void SelectPlayer()
	{
		if (_currentState != ControlStates.SelectPlayer)
			_stateBeforeSelect = _currentState;
		_currentState = ControlStates.SelectPlayer;
	}

	/// <summary>
	/// Turns the ball in the air into a special ball.
	/// </summary>
	public void EngageSpecial(Football.FootballType type)
	{
		Football football = GameBallController_Base.Instance.ActiveBall;
		if (football != null && football.BallIsLive)
			football.EngageSpecial(type);
	}

	/// <summary>
	/// Vibrates once (Short) or three times (Long) unless vibration is switched off in the settings.
	/// </summary>
	public void StartVibratePhone(VibrateDurations duration)
	{
		if (RCPrefs.GetEncryptedInt("DisableVibrate") > 0)
			return;
		StartCoroutine(Vibrate(duration == VibrateDurations.Long ? 3 : 1));
	}
	#endregion

	#region Helpers
	IEnumerator Vibrate(int pulses)
	{
		for (int i = 0; i < pulses; i++)
		{
			Handheld.Vibrate();
			yield return new WaitForSeconds(0.4f);
		}
	}

	/// <summary>
	/// The offensive player nearest the field point under the screen position, if within touchRadius.
	/// </summary>
	FP_Controller_Base PlayerAt(Vector2 screenPosition)
	{
		float scale = yardsPerScreenHeight / Screen.height;
		Vector3 point = new Vector3((screenPosition.x - Screen.width * 0.5f) * scale, 0f,
			DownAndDistanceController.Instance.LineOfScrimmage + (screenPosition.y - Screen.height * lineOfScrimmageScreenHeight) * scale);
		FP_Controller_Base nearest = null;
		float nearestDistance = touchRadius;
		foreach (FP_Controller_Base player in Team_Offense.Instance.AvailablePlayers())
		{
			Vector3 offset = player.transform.position - point;
			offset.y = 0f;
			if (offset.magnitude <= nearestDistance)
			{
				nearest = player;
				nearestDistance = offset.magnitude;
			}
		}
		return nearest;
	}

	static ControllerInputs SwipeDirection(Vector2 swipe)
	{
		float angle = Mathf.Atan2(swipe.x, swipe.y) * Mathf.Rad2Deg;
		int sector = Mathf.RoundToInt(angle / 45f);
		switch (sector)
		{
		case 0: return ControllerInputs.SwipeUp;
		case 1: return ControllerInputs.SwipeUpRight;
		case 2: return ControllerInputs.SwipeRight;
		case 3: return ControllerInputs.SwipeDownRight;
		case -1: return ControllerInputs.SwipeUpLeft;
		case -2: return ControllerInputs.SwipeLeft;
		case -3: return ControllerInputs.SwipeDownLeft;
		default: return ControllerInputs.SwipeDown;
		}
	}

	static Vector2 ScreenUnits(Vector2 screenPosition)
	{
		return new Vector2(screenPosition.x / Screen.width, screenPosition.y / Screen.height);
	}
	#endregion

	#region MessengerEnabledBehavior Interface
	protected override IEnumerator PreSnapStart()
	{
		_currentState = ControlStates.PreSnap;
		yield return null;
	}

	protected override IEnumerator Snapped(Football football)
	{
		_currentState = ControlStates.Pass;
		yield return null;
	}

	protected override IEnumerator Catch(FP_Controller_Base ballCarrier)
	{
		_currentState = ControlStates.Run;
		yield return null;
	}

	protected override IEnumerator Incomplete(Football football)
	{
		_currentState = ControlStates.None;
		yield return null;
	}

	protected override IEnumerator Intercepted(Football football)
	{
		_currentState = ControlStates.None;
		yield return null;
	}

	protected override IEnumerator Down(FP_Controller_Base ballCarrier)
	{
		_currentState = ControlStates.None;
		EndJoystick();
		yield return null;
	}

	protected override IEnumerator Tackled(FP_Controller_Base ballCarrier)
	{
		StartVibratePhone(VibrateDurations.Short);
		yield return null;
	}

	protected override IEnumerator PlayEnd()
	{
		_currentState = ControlStates.None;
		EndJoystick();
		yield return null;
	}
	#endregion
}
