/*
 * Plays an ordered list of tween animators on this object as a sequence. After masterDelay, a
 * group starts: the current animator plus any following ones marked WithPrevious. Only the group's
 * last member gets AnimationFinishedHandler as its callback, and that handler starts the next
 * group. Subclasses hide Animators with a typed list and override AnimatorList and the entry
 * points, so every path uses that list.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GoTweenController_Base : MonoBehaviour
{

	public int currentAnimIndex;
	[SerializeField] protected int _loopSequenceCounter;
	public float masterDelay;

	[SerializeField] List<GoTween_AnimatorBase> _animatorList;
	public List<GoTween_AnimatorBase> Animators{
		get{ return _animatorList;}
		set{ _animatorList = value;}
	}

	/// <summary>The animators this controller runs: a subclass's own typed list where it keeps one.</summary>
	protected virtual IEnumerable<GoTween_AnimatorBase> AnimatorList{
		get{ return Animators;}
	}


	public bool shouldAnimate = true;
	public bool animateOnStart = true;
	public int loopSequence = 1;


	public virtual void Start ()
	{
		_loopSequenceCounter = loopSequence;
		if(animateOnStart)
			StartCoroutine(DelayStartAnimation(masterDelay));

	}


	public virtual void Update ()
	{

	}


	public virtual void OnEnable ()
	{
		
	}


	protected virtual IEnumerator DelayStartAnimation(float delay){

		yield return new WaitForSeconds(delay);

		StartAnimationSequence();

	}

		/// <summary>
		/// StopAnimation over AnimatorList has no enabled check, so it stops the tweens even while
		/// the component is being disabled.
		/// </summary>
		public virtual void OnDisable ()
	{
		StopAnimation();
	}


	public virtual void StopAnimation(){

		shouldAnimate = false;

		foreach(GoTween_AnimatorBase tween in AnimatorList){
			tween.StopAnimation();
		}

	}


	public virtual void PauseAnimation(){

		Debug.Log ("In the wrong PLACCCCCEEE!");

		foreach(GoTween_AnimatorBase tween in AnimatorList){
			tween.StopAnimation();
		}

	}


	public virtual void StartAnimationSequence(){

		Debug.Log ("Loop Counter A: " + _loopSequenceCounter);

		if(enabled){		
			shouldAnimate = true;
			StartNextAnimation(Animators);
		}
	}


	public virtual void StartNextAnimation<T>(List<T> anims) where T : GoTween_AnimatorBase{

		if(!enabled) return;

		// The counter reaching zero ends the sequence. A negative loopSequence is never
		// decremented and never reaches zero, so the sequence repeats without end.
		if(_loopSequenceCounter == 0){
			return;
		}

		// An index past the end means the last pass finished, so it wraps to the first animator.
		// For an empty list the index becomes 0 and the count check below returns.
		if(currentAnimIndex > anims.Count - 1)
			currentAnimIndex = 0;

		if(anims.Count < 1)
			return;

		bool findTargets = true;
		List<int> currentIndices = new List<int>();
		while(findTargets){

			currentIndices.Add(currentAnimIndex);

			findTargets = ShouldAnimateNext(anims);
		}

		int currentAnimIdx = 0;
		foreach(int animIdx in currentIndices){
			anims[animIdx].StartAnimation(gameObject);
			currentAnimIdx = animIdx;
		}

		anims[currentAnimIdx].SetCallback(AnimationFinishedHandler);

	}


	public virtual bool ShouldAnimateNext<T>(List<T> anims) where T : GoTween_AnimatorBase{

		// Example with A, then B marked WithPrevious, then C: from index 0 it steps to 1 and
		// returns true for B, then steps to 2 and returns false, so A and B start and B carries
		// the callback. The next call plays C alone. Stepping to 3 passes the end and decrements
		// the counter, so with loopSequence 1 the following call stops at zero.
		currentAnimIndex ++;
		if(currentAnimIndex < anims.Count){

			if(anims[currentAnimIndex].SequenceTiming == SequenceTimings.WithPrevious){
				return true;
			}
			
		}else{
			
			if(_loopSequenceCounter > 0)
				_loopSequenceCounter --;
			
		}
		return false;
		
	}


	public virtual void AnimationFinishedHandler(){

		StartNextAnimation(Animators);
	}

	
	public virtual void Stop(){
		StopAnimation(Animators);
	}
	
	
	protected virtual void StopAnimation<T>(List<T> anims) where T : GoTween_AnimatorBase{
		
		if(!enabled) return;
		
		foreach(T tween in anims){
			tween.StopAnimation();
		}
		
	}
	
	
	public virtual void Pause(){
		PauseAnimation(Animators);
	}
	
	
	protected virtual void PauseAnimation<T>(List<T> anims) where T : GoTween_AnimatorBase{
		
		if(!enabled) return;
		
		foreach(T tween in anims){
			tween.Pause();
		}
		
	}
	
	
	public virtual void Resume(){
		ResumeAnimation(Animators);
	}
	
	
	protected virtual void ResumeAnimation<T>(List<T> anims) where T : GoTween_AnimatorBase{
		
		if(!enabled) return;
		
		foreach(T tween in anims){
			tween.Resume();
		}
		
	}


	// If for somereason you need to destroy and reinsantiate
	public virtual void ResetMe(){}

	protected virtual void ResetAnimators<T>(List<T> anims) where T : GoTween_AnimatorBase{

		if(!enabled) return;
		
		foreach(T tween in anims){
			tween.StopAnimation();
		}
	}
}
