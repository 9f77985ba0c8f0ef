/*
 * Sequences scale tweens through a typed GoTween_Scaler list, resetting the loop counter on each
 * start.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoTween_Scale : GoTweenController_Base
{

	[SerializeField] List<GoTween_Scaler> _scalerList;
	public new List<GoTween_Scaler> Animators{
		get{ return _scalerList;}
		set{ _scalerList = value;}
	}

	protected override IEnumerable<GoTween_AnimatorBase> AnimatorList{
		get{ return Animators;}
	}


	public override void StartAnimationSequence()
	{
		if(enabled){		
			_loopSequenceCounter = loopSequence;
			shouldAnimate = true;
			StartNextAnimation(Animators);
		}
	}

	
	public override void Stop()
	{
		StopAnimation(Animators);
	}


	public override void AnimationFinishedHandler(){
		// Unlike the move and rotate controllers, the finish handler, Pause and Resume here return
		// at once while the component is disabled, so a finishing tween does not start the next
		// group.
		if(!enabled) return;
		StartNextAnimation(Animators);
	}

	
	public override void Pause(){
		if(!enabled) return;
		PauseAnimation(Animators);
	}
	
	
	public override void Resume(){
		if(!enabled) return;
		ResumeAnimation(Animators);
		
	}

	public override void ResetMe()
	{
		ResetAnimators(Animators);
	}

}
