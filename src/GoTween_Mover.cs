/*
 * Moves the object in local space: to a whole vector for axis All, along one axis by the amount To
 * computes, or along a spline for Path.
 */
using UnityEngine;

[System.Serializable]
public class GoTween_Mover : GoTween_AnimatorBase
{
	

	public LeanTweenPath Path;
	public bool OrientToPath = true;

	protected override void SetAnimationBasedOnType ()
	{
		_ltDescr = null;
		if(axis == Axis.All){
			_ltDescr = LeanTween.moveLocal(_go, ToV3(_go.transform.localPosition), duration);
		}
		else {
			if(axis == Axis.X){
				_ltDescr = LeanTween.moveLocalX(_go, To(_go.transform.localPosition), duration);
			}
			if(axis == Axis.Y){
				_ltDescr = LeanTween.moveLocalY(_go, To(_go.transform.localPosition), duration);
			}
			if(axis == Axis.Z){
				_ltDescr = LeanTween.moveLocalZ(_go, To(_go.transform.localPosition), duration);
			}

			if(axis == Axis.Path && Path != null){

				// Path points are made relative to the object's world position; for example, a
				// point (10,0,5) with the object at (2,0,1) becomes (8,0,4). With no Path
				// assigned, no tween is built.
				Vector3[] tempPath = new Vector3[Path.vec3.Length];
				for(int i = 0; i < Path.vec3.Length; i++)
					tempPath[i] = Path.vec3[i] - _go.transform.position;
				
				_ltDescr = LeanTween.moveSplineLocal(_go, tempPath, duration).setOrientToPath(OrientToPath);
			}
			
		}
	}


	protected override void CheckAndSetStartingTransform(GameObject go)
	{
		if(useFrom){	
			go.transform.localPosition = FromV3(from);
		}

	}

}
