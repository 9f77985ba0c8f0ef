/*
 * Sequences rotation tweens through a typed GoTween_Rotator list, resetting the loop counter on
 * each start.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoTween_Rotate : GoTweenController_Base
{


	[SerializeField] List<GoTween_Rotator> _rotatorList;
	public new List<GoTween_Rotator> Animators{
		get{ return _rotatorList;}
		set{ _rotatorList = value;}
	}

	protected override IEnumerable<GoTween_AnimatorBase> AnimatorList{
		get{ return Animators;}
	}

	public bool useFacingDir;
	public Vector3 facingDir;

	public override void Update ()
	{

		// While animating with useFacingDir, each frame turns the object to look along facingDir,
		// aiming at a point 100 units out with world up.
		if(shouldAnimate && useFacingDir){

			transform.LookAt(transform.position + (100 * facingDir), Vector3.up);

		}

	}

	public override void StartAnimationSequence()
	{
		if(enabled){		
			_loopSequenceCounter = loopSequence;
			shouldAnimate = true;
			
			// With useFacingDir set, the tweens are skipped entirely and only the per-frame LookAt
			// turns the object.
			if(useFacingDir){
				return;
			}
			StartNextAnimation(Animators);
		}
	}


	public override void Stop()
	{
		StopAnimation(Animators);
	}

	public override void AnimationFinishedHandler()
	{
		StartNextAnimation(Animators);
	}

	public override void Pause()
	{
		PauseAnimation(Animators);
	}
	
	
	public override void Resume()
	{
		ResumeAnimation(Animators);
		
	}

	public override void ResetMe()
	{
		ResetAnimators(Animators);
	}
}
