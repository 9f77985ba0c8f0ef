/*
 * Shows one named guide child under this object at a time, turning every child off first.
 */
using UnityEngine;

public class UIMenuController_Guide : MonoBehaviour {

	private bool _started = false;

	void Start () {
	
	}

	void OnEnable(){
		if (_started) {
			StartorEnable ();
		}
	}

	void StartorEnable(){
		_started=true;
	}

	public void ShowGuideAction(string action){

		TurnOffAllGuideActions ();
		
		// Transform.Find matches a direct child by name; an unknown name leaves every guide off.
		Transform guideTarget = transform.Find (action);
		if (guideTarget != null) {
			guideTarget.gameObject.SetActive (true);
		} else {
			Debug.Log("Target is null");
		}
	}

	public void TurnOffAllGuideActions(){
		foreach (Transform child in transform) {
			child.gameObject.SetActive (false);
		}
	}

	public void GuideActionFinished(){
		TurnOffAllGuideActions ();
	}
}
