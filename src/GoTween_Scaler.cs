/*
 * Scales the object toward a local scale target, either on all axes from ToV3 or on one axis by
 * To.
 */
using UnityEngine;

[System.Serializable]
public class GoTween_Scaler : GoTween_AnimatorBase
{

	protected override void SetAnimationBasedOnType ()
	{
		_ltDescr = null;
		if(axis == Axis.All){
			_ltDescr = LeanTween.scale(_go, ToV3(_go.transform.localScale), duration);
		}
		else {
			if(axis == Axis.X){
				// Example: to.x 2 with current x 1, absolute, passes 1 to scaleX. Path builds no
				// tween here.
				_ltDescr = LeanTween.scaleX(_go, To(_go.transform.localScale), duration);
			}
			if(axis == Axis.Y){
				_ltDescr = LeanTween.scaleY(_go, To(_go.transform.localScale), duration);
			}
			if(axis == Axis.Z){
				_ltDescr = LeanTween.scaleZ(_go, To(_go.transform.localScale), duration);
			}
		}
	}

	

	
	protected override void CheckAndSetStartingTransform(GameObject go)
	{
		if(useFrom){		
			go.transform.localScale = FromV3(from);
		}
	}
}
