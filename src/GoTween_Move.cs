/*
 * Sequences position tweens. It hides the base Animators with a list of GoTween_Mover and
 * overrides each entry point to drive that list. Starting a sequence resets the loop counter to
 * loopSequence, so each start replays the full number of passes.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoTween_Move : GoTweenController_Base
{

	[SerializeField] List<GoTween_Mover> _moverList;
	public new List<GoTween_Mover> Animators{
		get{ return _moverList;}
		set{ _moverList = value;}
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
