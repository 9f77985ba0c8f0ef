/*
 * Moves this object to the first touch's position each frame, projected in front of SwipeCamera.
 */
using UnityEngine;

public class SwipeIndicator : MonoBehaviour {
	[SerializeField] 	
	private Camera										_swipeCamera;

	private Transform									myTransform;

	void Awake()
	{
		myTransform								= transform;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.touchCount > 0)
		{
			Vector3 touchPoint					= Input.GetTouch(0).position;
			// ScreenToWorldPoint treats z as the distance from the camera, so the point lands one
			// unit in front of it.
			touchPoint.z						= 1f;

			myTransform.position				= SwipeCamera.ScreenToWorldPoint(touchPoint);
		}
	}

	#region Properties
	/// <summary>
	/// When no camera is assigned in the inspector, uses the Camera on the object named UICamera
	/// under UI Root; the lookup repeats while the result stays null.
	/// </summary>
	public Camera SwipeCamera
	{
		get{
			if(_swipeCamera == null)
			{
				_swipeCamera = GT_Helpers.FindInactiveObject("UI Root", "UICamera").GetComponent<Camera>();
			}		

			return _swipeCamera;
		}
	}
	#endregion
}
