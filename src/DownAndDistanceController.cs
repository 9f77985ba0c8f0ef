using UnityEngine;
using System.Collections;

/// <summary>
/// Down, distance and the line of scrimmage of the drive. Field z runs from the own goal line (-50) to the goal
/// line the offense attacks (50). Where the ball carrier goes down decides the next play: past the goal line a
/// touchdown (then a conversion try from 3 yards out), behind the own goal line a safety, past the first-down
/// line a first down, else the next down; failing on fourth down turns the ball over. A turnover, a safety or
/// the end of a conversion try starts a new drive from the difficulty's start position.
/// </summary>
public class DownAndDistanceController : MessengerEnabledBehavior
{
	#region Fields
	public float goalLine = 50f;
	public float ownGoalLine = -50f;
	public float sideline = 26.5f;
	public float firstDownDistance = 10f;
	public float conversionDistance = 3f;

	static DownAndDistanceController _instance;
	int _down = 1;
	float _distance = 10f;
	float _lineOfScrimmage;
	float _ballFieldPosition;
	bool _turnOverOnDowns;
	#endregion

	#region Properties
	public static DownAndDistanceController Instance
	{
		get
		{
			if (!_instance)
			{
				DownAndDistanceController[] controllers = FindObjectsOfType(typeof(DownAndDistanceController)) as DownAndDistanceController[];
				if (controllers.Length > 0)
					_instance = controllers[0];
			}
			if (_instance == null)
			{
				GameObject container = GameObject.Find("__GameplayControllers");
				if (container == null)
					container = new GameObject("__GameplayControllers");
				_instance = container.AddComponent<DownAndDistanceController>();
			}
			return _instance;
		}
	}

	/// <summary>Field z of the next (or running) snap.</summary>
	public float LineOfScrimmage
	{
		get { return _lineOfScrimmage; }
	}

	public int Down
	{
		get { return _down; }
	}

	/// <summary>Yards to the first-down line (to the goal line when that is nearer).</summary>
	public float Distance
	{
		get { return _distance; }
	}

	/// <summary>Field z where the ball was last downed.</summary>
	public float BallFieldPosition
	{
		get { return _ballFieldPosition; }
	}

	/// <summary>True from a failed fourth down until the next pre-snap.</summary>
	public bool TurnOverOnDowns
	{
		get { return _turnOverOnDowns; }
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// First down at the given field position.
	/// </summary>
	public void SetDownAndDistance(float fieldPosition)
	{
		_ballFieldPosition = fieldPosition;
		FirstDown(fieldPosition);
	}
	#endregion

	#region Rules
	void FirstDown(float spot)
	{
		_down = 1;
		_lineOfScrimmage = spot;
		_distance = Mathf.Min(firstDownDistance, goalLine - spot);
	}

	void NewDrive()
	{
		SetDownAndDistance(DifficultyController.Instance.startFieldPos);
	}

	void SpotBall(float spot)
	{
		_ballFieldPosition = spot;
		bool conversionTry = ScoreKeeper_Base.Instance.ConvertMode == ScoreKeeper_Base.ConvertModes.Start;
		if (spot >= goalLine)
		{
			StartCoroutine(ReportScore());
			if (conversionTry)
				NewDrive();
			else
				FirstDown(goalLine - conversionDistance);
		}
		else if (conversionTry)
			NewDrive();
		else if (spot <= ownGoalLine)
		{
			Messenger.ReportGameplayEvent(Messenger.GameplayEvents.Safety);
			NewDrive();
		}
		else
			NextDown(spot);
	}

	/// <summary>
	/// A frame later, so the score comes after every handler of the carrier's Down (the stats then count a
	/// touchdown to the goal line).
	/// </summary>
	IEnumerator ReportScore()
	{
		yield return null;
		Messenger.ReportGameplayEvent(Messenger.GameplayEvents.Score);
	}

	void NextDown(float spot)
	{
		float gained = spot - _lineOfScrimmage;
		if (gained >= _distance)
		{
			FirstDown(spot);
			Clocks.Instance.FirstDownTimeBonus(Clocks.Instance.ClockRunning);
			return;
		}
		_lineOfScrimmage = spot;
		_distance -= gained;
		_down++;
		if (_down > 4)
		{
			_turnOverOnDowns = true;
			ScoreKeeper_Base.Instance.FailedFirstDownConversion();
			Messenger.ReportGameplayEvent(Messenger.GameplayEvents.TurnOverOnDowns);
			NewDrive();
		}
	}
	#endregion

	#region MessengerEnabledBehavior Interface
	/// <summary>
	/// Waits a frame so the difficulty has loaded its start position.
	/// </summary>
	protected override IEnumerator GameStartedFromSS()
	{
		yield return null;
		NewDrive();
	}

	protected override IEnumerator PreSnapStart()
	{
		_turnOverOnDowns = false;
		yield return null;
	}

	/// <summary>
	/// The Down hook is hidden by the Down property, so the ball carrier's Down event is taken here.
	/// </summary>
	protected override void HandleBallCarrierEventOccurred(Messenger.BallCarrierEvents ballCarrierEvent, FP_Controller_Base ballCarrier)
	{
		if (ballCarrierEvent == Messenger.BallCarrierEvents.Down)
			SpotBall(ballCarrier.transform.position.z);
		base.HandleBallCarrierEventOccurred(ballCarrierEvent, ballCarrier);
	}

	protected override IEnumerator Incomplete(Football football)
	{
		if (ScoreKeeper_Base.Instance.ConvertMode == ScoreKeeper_Base.ConvertModes.Start)
			NewDrive();
		else
			NextDown(_lineOfScrimmage);
		yield return null;
	}

	protected override IEnumerator Intercepted(Football football)
	{
		NewDrive();
		yield return null;
	}
	#endregion
}
