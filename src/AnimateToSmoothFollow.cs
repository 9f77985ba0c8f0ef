/*
 * Aims a camera carrying a SmoothFollow component, moving its look point from TargetA toward
 * TargetB and blending the follow height and distance when a pass or catch message arrives. Passed
 * and Catch call SetTargetB, which resets the blend timer through NewTargetStart, and then record
 * the target type that LateUpdate checks each frame. Awake must run first, because it caches the
 * SmoothFollow and its starting height and distance, which the blend and the reset branch both
 * read back.
 */
using UnityEngine;
using System.Collections;

public class AnimateToSmoothFollow : MessengerEnabledBehavior
{
	public Transform TargetA;
	public Transform TargetB;

	public float speed = 1.0f;
	float _currentTime;

	public float TransitionTime = 1.0f;

	Vector3 _desiredTarget;
	SmoothFollow _smoothFollow;
	public enum CameraTargetTypes
	{
		LineOfScrimmage,
		PassedBall,
		TippedBall,
		BallCarrier
	}

	
	float _smoothFollowInitialHeight;
	float _smoothFollowInitialDistance;

	/// <summary>
	/// End values of the blend. The start values are zero until NewTargetStart sets them.
	/// </summary>
	float _sfDistanceEnd = 3.0f;
	float _sfDistanceStart;


	float _sfHeightEnd = 1.2f;
	float _sfHeightStart;


	float _percentComplete;

	CameraTargetTypes _cameraTargetType;

	/*======================================================================*/
	void Awake()
	{
		_smoothFollow = GetComponent<SmoothFollow>();
		_smoothFollowInitialHeight = _smoothFollow.height;
		_smoothFollowInitialDistance = _smoothFollow.distance;

		_cameraTargetType = CameraTargetTypes.LineOfScrimmage;
	}
	
	/*======================================================================*/
	void Update()
	{
	}

	/*======================================================================*/
	void LateUpdate()
	{
		// A ball carrier only moves the aim point and returns early, so height, distance and
		// LookAt are left as the last blend set them.
		if (_cameraTargetType == CameraTargetTypes.BallCarrier)
		{
			print("Target B");
			_desiredTarget = TargetB.transform.position;
			return;
		}
 
		// if the passed ball's target position is NOT where the LOS camera
		// is aiming, then transition to it smoothly
		if (TargetB)
		{
			// The blend runs only while TargetB's z is at or past TargetA's. Otherwise nothing
			// changes this frame and the timer does not advance.
			if (TargetB.position.z >= TargetA.position.z)
			{
	 			// With TransitionTime 1 and 0.5s elapsed this gives 0.51. Lerp clamps at 1, so
	 			// after the transition the camera stays on TargetB.
	 			_percentComplete =  ((_currentTime / TransitionTime) + 0.01f);
				_desiredTarget = Vector3.Lerp(TargetA.position, TargetB.position, _percentComplete);
				
				_smoothFollow.height = Mathf.Lerp(_sfHeightStart, _sfHeightEnd, _percentComplete);
				_smoothFollow.distance = Mathf.Lerp(_sfDistanceStart, _sfDistanceEnd, _percentComplete);
				transform.LookAt(_desiredTarget);
								
				_currentTime += Time.deltaTime;
			}
		}
		else
		{	// if the passed ball DOESNT EVEN EXIST, then pan back to the path the ball
			// is on..
			_smoothFollow.distance = _smoothFollowInitialDistance;
			_smoothFollow.height = _smoothFollowInitialHeight;
			_desiredTarget = TargetA.position;
		}
	}
 
 	/*======================================================================*/
	void NewTargetStart(CameraTargetTypes targetType)
	{
		_currentTime = 0;
	
		// A pass starts the blend from the initial follow settings.
		if (targetType == CameraTargetTypes.PassedBall)
		{
			_sfDistanceStart = _smoothFollowInitialDistance;
			_sfHeightStart = _smoothFollowInitialHeight;
		}

		// A catch starts distance from the current value so it does not jump back. Other types
		// keep the previous start values.
		if (targetType == CameraTargetTypes.BallCarrier)
		{
			_sfDistanceStart = _smoothFollow.distance;
			_sfHeightStart = _smoothFollowInitialHeight;
		}
	}
	
	/*======================================================================*/
	public void SetTargetB(Transform target, CameraTargetTypes targetType)
	{
		TargetB = target;
		print("MANE:" + target.name);
		NewTargetStart(targetType);
	}
	
	 
	/*======================================================================*/
	protected override IEnumerator Passed(Football football)
	{
		print("Called From Smooth ASSSS");
		SetTargetB(football.transform, CameraTargetTypes.PassedBall);
		// The type is set after SetTargetB, so LateUpdate sees the new target and the reset timer
		// together.
		_cameraTargetType = CameraTargetTypes.PassedBall;
		return base.Passed(football);
	}
	
	/*======================================================================*/
	protected override IEnumerator Catch(FP_Controller_Base ballCarrier)
	{
		print("Called From Smooth Follow");
		SetTargetB(ballCarrier.transform, CameraTargetTypes.BallCarrier);
		_cameraTargetType = CameraTargetTypes.BallCarrier;
		return base.Catch(ballCarrier);
	}
}
