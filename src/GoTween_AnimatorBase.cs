/*
 * Serializable description of one tween: axis, target, optional start value, duration, easing,
 * loops and delay. StartAnimation applies the start value and has the subclass build a LeanTween
 * descriptor in SetAnimationBasedOnType. It then configures that descriptor and routes its
 * completion to the stored callback. This base builds no tween, so only subclasses animate.
 */
using UnityEngine;
using System;

[Serializable]
public class GoTween_AnimatorBase
{
	
	public enum Axis
	{
		All,
		X,
		Y,
		Z,
		Path

	}

	public SequenceTimings SequenceTiming {
		get{ return sequenceTiming;}
	}

	[SerializeField] protected Axis axis;
	[SerializeField] protected bool useRelative;
	[SerializeField] protected Vector3 to;
	[SerializeField] protected bool useFrom;
	[SerializeField] protected Vector3 from;
	[SerializeField] protected float duration = 1;
	[SerializeField] protected GoTweenAnimTypes easeType;
	[SerializeField] protected int loop;
	[SerializeField] protected bool pingPong;
	[SerializeField] protected float delay;
	[SerializeField] protected SequenceTimings sequenceTiming;
	[SerializeField] protected string description;

	protected Action _callBack;
	protected LTDescr _ltDescr;
	protected GameObject _go;

	public void OnEnable ()
	{
	}

	public virtual void StartAnimation (GameObject go)
	{
		StartAnimation(go, null);
	}

	public virtual void StartAnimation (GameObject go, Action finishedCallback)
	{
		_callBack = finishedCallback;

		CheckAndSetStartingTransform(go);
		_ltDescr = null;
		_go = go;
		SetAnimationBasedOnType();
		
		// When no tween was built, as with this base or an axis a subclass does not handle,
		// nothing is configured and the completion callback never fires.
		if(_ltDescr == null) return;

		_ltDescr.setLoopCount (loop);
		_ltDescr.setEase(easeType);
		_ltDescr.setDelay(delay);
		_ltDescr.setOnComplete(AnimationFinished);

		if(pingPong)
			_ltDescr.setLoopPingPong();
		else
			_ltDescr.setLoopClamp();

	}


	public virtual void Pause(){
		if(_ltDescr != null)
			_ltDescr.pause();
	}
	
	public virtual void Resume(){
		if(_ltDescr != null){
			_ltDescr.pause();
			_ltDescr.resume();
		}
	}

	public virtual void ResetAnim ()
	{
		if(_ltDescr != null) _ltDescr.reset();
	}

	public virtual void SetCallback(Action finishedCallback){
		_callBack = finishedCallback;
	}

	protected virtual void SetAnimationBasedOnType(){
		_ltDescr = null;
	}

	public void AnimationFinished(){
		if(_callBack != null) _callBack();
	}

	public virtual void StopAnimation(){
		if(_ltDescr != null) LeanTween.cancel(_go, _ltDescr.id);
	}

	public virtual float To(Vector3 curVal){

		// Single-axis amount. Example with axis Y, to.y 10 and current y 4: absolute gives 10 − 4
		// = 6, and relative gives 10. With axis All or Path, SoloVal reads 0 from both vectors.
		if(!useRelative)
			return SoloVal(to) - SoloVal(curVal);
		else
			return SoloVal(to);
		
	}

	public virtual Vector3 ToV3(Vector3 curVal){

		// Example: relative, with current (1,2,3) and to (0,5,0), gives (1,7,3). Otherwise the
		// target is to exactly as given.
		if(useRelative)
			return curVal + to;
		else
			return to;
		
	}

	public virtual Vector3 FromV3(Vector3 curVal){
		return from;
	}
	


	protected virtual float SoloVal(Vector3 v3){

		float val = 0;

		switch(axis){

		case Axis.X:
			val = v3.x;
			break;
		
		case Axis.Y:
			val = v3.y;
			break;

		case Axis.Z:
			val = v3.z;
			break;
		
		}

		return val;

	}


	protected virtual Vector3 RotAxis(){
		Vector3 thisAxis = Vector3.zero;
		switch(axis){
	
		case Axis.X:
			thisAxis.x = 1;
			break;
		
		case Axis.Y:
			thisAxis.y = 1;
			break;

		case Axis.Z:
			thisAxis.z = 1;
			break;
		
		}

		return thisAxis;
	}


	protected virtual void CheckAndSetStartingTransform(GameObject go){

		if(useFrom){		
			go.transform.rotation = Quaternion.Euler(FromV3(from));
		}
	}


	protected virtual Vector3 AdjustedStartValue(Vector3 currentStart, GameObject go){

		// The stored from value replaces the start only for absolute tweens with useFrom set.
		// Relative tweens keep currentStart.
		if(!useRelative && useFrom)
			return FromV3(from);
		
		return currentStart;

	}


}
