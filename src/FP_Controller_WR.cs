/*
 * Receiver behavior for chasing a thrown ball. ChaseBall runs while the state is ChaseBall: it
 * keeps this player registered as a pursuer, retargets at an awareness-based rate, and checks for
 * a catch every 0.15 s. RetargetChaseBall aims at the ball's predicted point at _catchHeight. It
 * uses this player's pursuer rank to raise that height, switch to impact arrival, or give up.
 * HandleCantMakeItToTarget lowers the height when the target cannot be reached in time.
 * RedirectRoute sends the player onto a new route chosen by a swipe.
 */
using UnityEngine;
using System.Collections;

public class FP_Controller_WR : FP_Controller_Base {

	protected override IEnumerator ChaseBall() {
		_motor.DesiredFacingDirection = FP_Motor.DesiredFacingDirections.CurrentVelocity;
		_football.PursuersInstance.RegisterAsPursuer(transform);
		// Higher awareness means faster retargeting. At awareness 100 this is 0.09 s, at 50 it is
		// 0.255 s, and at 0 it is 0.42 s.
		float retargetFrequencyRate = ((100f - _attributes.Awareness) * 0.01f * 0.33f) + 0.09f; //sec
		float checkForCatchFreqRate = 0.15f; //sec
		// Starting at zero makes the first frame retarget at once, while the first catch check
		// waits a full 0.15 s.
		float retargetCountDown = 0f;
		float checkForCatchCountDown = checkForCatchFreqRate;
        // The height is reset on each chase, because RetargetChaseBall and
        // HandleCantMakeItToTarget change it during the chase.
        _catchHeight = 1.4f;
        int maxRetargets = 10;
		
		_avatar.StopWave();

        while (_currentState == PlayerStates.ChaseBall) {

			if (retargetCountDown <= 0f) {
				RetargetChaseBall();
				retargetCountDown = retargetFrequencyRate;
			}
			UpdateStateDisplay();
			
			retargetCountDown -= Time.deltaTime;
			_motor.UpdateMotor();

			maxRetargets--;
			checkForCatchCountDown -= Time.deltaTime;
			if (checkForCatchCountDown <= 0.0f) {
				CheckForCatch();
				checkForCatchCountDown = checkForCatchFreqRate;
			}
			yield return null;
		}
		// Leaving the pursuer list when the chase ends keeps other players' rankings limited to
		// active chasers.
		_football.PursuersInstance.DeRegister(transform);
        _avatar.StopWave();
	}
	
    protected override void RetargetChaseBall() {
        if (_football != null && _football.IsTipped) {
			RetargetTippedBall();
			return;
		}
		
		// xyz is the predicted ball position at the given height and w is the time to get there. A
		// NaN time keeps the previous target unchanged.
		Vector4 ballPosTimeDisLandingPoint = _football.BallPositionAndTime(_catchHeight);
		if (float.IsNaN(ballPosTimeDisLandingPoint.w)) {
			return;
		}
		
		int pursuerRank = _football.PursuersInstance.WhichPursuerAmI(transform, ballPosTimeDisLandingPoint);
		bool withCatch = false;
		
		// As the lead pursuer, this player raises the catch height by 0.3, capped at 2.6, when the
		// next pursuer is an opponent within 4 units of this player. From 1.4, four raises reach
		// the cap.
		if (pursuerRank == 0) {
			Transform trOpPlayer = null;
			trOpPlayer = _football.PursuersInstance.PursuerAtIndex(1);
			if (trOpPlayer != null) {
				if (trOpPlayer.tag != transform.tag) {
					float distToBall = Vector3.Distance(transform.position, trOpPlayer.transform.position);
					if (distToBall < 4.0f) {
						_catchHeight = Mathf.Min (_catchHeight + .3f, 2.6f);
					}
				}
			}
		}
		
		// Second or third in line behind an opposing leader, the player reaches higher and arrives
		// with impact.
		if (pursuerRank > 0 && pursuerRank < 3) {
			Transform trPlayer = null;
			trPlayer = _football.PursuersInstance.PursuerAtIndex(0);
			if (trPlayer != null) {
				if (trPlayer.tag != transform.tag) {
					_catchHeight = Mathf.Min (_catchHeight + .3f, 2.6f);
					_motor.MyArrivalType = FP_Motor.ArrivalType.Impact;
				}
			}
		}
		
		// Rank 3 keeps chasing; only ranks above 3 drop to FieldIdle.
		if (pursuerRank > 3) {
			_currentState = PlayerStates.FieldIdle;
		}
		
		// withCatch stays false here, so once the motor is set to Impact it stays Impact;
		// otherwise it is set to OnTime.
		if (withCatch || _motor.MyArrivalType == FP_Motor.ArrivalType.Impact) {
			_motor.MyArrivalType = FP_Motor.ArrivalType.Impact;
		}else {
			_motor.MyArrivalType = FP_Motor.ArrivalType.OnTime;
		}
		_motor.ArrivalTime = ballPosTimeDisLandingPoint.w;
		
		// Assigning the Vector4 to a Vector3 drops w, leaving just the landing position.
		Vector3 target = ballPosTimeDisLandingPoint;
		
		WayPoint wpBallLandingPos = new WayPoint (WayPoint.WayPointTypes.End, target, 1.0f);
		_target.SetTarget (wpBallLandingPos);
	}
	
	protected override IEnumerator Tipped(Football football) {
		if (CurrentState != PlayerStates.ChaseBall) {
			CurrentState = PlayerStates.ChaseBall;
		}
		yield return null;  
	}
	
	protected override IEnumerator HandleCantMakeItToTarget() {
        if (_football == null) {
            yield break;
        }
		
		// Each call lowers the height by 0.2, floored at 0. From 1.4 it reaches about 0.2 after
		// six calls, and the player then switches to impact arrival.
		if (!_football.IsTipped) {
            _catchHeight = Mathf.Max (_catchHeight - 0.2f, 0.0f);
            if (_catchHeight <= 0.2f) {
                _motor.MyArrivalType = FP_Motor.ArrivalType.Impact;
            }
		}
		
		yield return null;
	}
	
    public override void RedirectRoute (InputController.ControllerInputs inputType) {
        StartCoroutine (RedirectRoute_CR (inputType));
    }
    
    private IEnumerator RedirectRoute_CR (InputController.ControllerInputs inputType) {
		switch (inputType) {
		case InputController.ControllerInputs.SwipeUp:
			break;
		case InputController.ControllerInputs.SwipeLeft:
			break;
		case InputController.ControllerInputs.SwipeRight:
			break;
		case InputController.ControllerInputs.SwipeUpLeft:
			break;
		case InputController.ControllerInputs.SwipeDownLeft:
			break;
		case InputController.ControllerInputs.SwipeDown:
			break;
		case InputController.ControllerInputs.SwipeUpRight:
			break;
		case InputController.ControllerInputs.SwipeDownRight:
			break;
		default :
			break;
		}
		
        // The player is in SlowToStop for one frame while the new route is set, then returns to
        // RunRoute.
        CurrentState = PlayerStates.SlowToStop;
        _routes.SetRedirectRoute (inputType);
        yield return null;
        CurrentState = PlayerStates.RunRoute;
    }
}
