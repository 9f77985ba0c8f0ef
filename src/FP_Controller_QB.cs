using UnityEngine;
using System.Collections;

public class FP_Controller_QB : FP_Controller_Base
{
    override protected IEnumerator ChaseBall()
    {
        yield return null;
    }

    //The QB only has this part of the ChaseBall routine without the ball
    override protected void RetargetChaseBall()
    {
        //nothing for QB
    }

    override protected IEnumerator QBPass()
    {
        _isBallCarrier = true;
        _motor.MyArrivalType = FP_Motor.ArrivalType.Idle;

        _avatar.PassIdle();

        //QBPass Loop
        while (_currentState == PlayerStates.QBPass)
        {
            _motor.UpdateMotor();
            yield return null;
        }
    }

    override protected IEnumerator PreSnap()
    {
        _isBallCarrier = false;

        _beenTackled = false;
        SpawnFootballInHand();
        _avatar.ResetReactions();
        _avatar.ForcePreSnapStance(22);

        _motor.DesiredFacingDirection = FP_Motor.DesiredFacingDirections.DownField;
        yield return null;
        _motor.StopMotion();
        _motor.MyArrivalType = FP_Motor.ArrivalType.None;

        //This fixes an issue where the player is stuttering their rotation on the intro sequence.
        Quaternion rot = Quaternion.LookRotation(_motor.FaceDownField);
        _rotator.transform.localRotation = rot;
        _motor.StopMotion();

        yield return new WaitForSeconds(.25f);
        _avatar.ForcePreSnapStance(22);
        while (_currentState == PlayerStates.PreSnap)
        {
            _avatar.ForcePreSnapStance(22);
            _motor.UpdateMotor();
            yield return null;
        }
    }

    override protected IEnumerator Passed(Football football)
    {
        Vector4 landPos = football.BallPositionAndTime(1);//this is a semi-hack so you can not chase what's going to get caught
        _motor.SetRotateTowardsThrow(new Vector3(landPos.x, 0, landPos.z) - transform.position);

        _isBallCarrier = false;

        AudioController.Play("Throw", football.transform);

        yield return null;
    }

    override protected IEnumerator Snapped(Football football)
    {
        _avatar.PassIdle();
        _currentState = PlayerStates.QBPass;
        yield return null;
    }

    override protected IEnumerator PreSnapStart()
    {
		CurrentState = PlayerStates.PreSnap;
        yield return null;
    }
	
    override protected IEnumerator PassRushStarted()
    {
        AudioController.Play("PassRushStart");
        yield return base.PassRushStarted();
    }
}
