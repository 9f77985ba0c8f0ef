/*
 * Rotates the object, either to a full Euler target for axis All or by the amount To computes
 * about one local axis.
 */
using UnityEngine;

[System.Serializable]
public class GoTween_Rotator : GoTween_AnimatorBase
{

	protected override void SetAnimationBasedOnType ()
	{
		_ltDescr = null;
		if(axis == Axis.All){
			_ltDescr = LeanTween.rotate(_go, ToV3(_go.transform.rotation.eulerAngles), duration);
		}
		else {

			if(axis == Axis.X){
				// Example: to.x 90 with current x 30, absolute, turns 60 degrees about local
				// right. Path builds no tween here.
				_ltDescr = LeanTween.rotateAroundLocal(_go, Vector3.right, To(_go.transform.rotation.eulerAngles), duration);
			}
			if(axis == Axis.Y){
				_ltDescr = LeanTween.rotateAroundLocal(_go, Vector3.up, To(_go.transform.rotation.eulerAngles), duration);
			}
			if(axis == Axis.Z){
				_ltDescr = LeanTween.rotateAroundLocal(_go, Vector3.forward, To(_go.transform.rotation.eulerAngles), duration);
			}
		}
	}
	

	protected override void CheckAndSetStartingTransform(GameObject go){

		if(useFrom){		
			go.transform.rotation = Quaternion.Euler(FromV3(from));
		}
	}
}
