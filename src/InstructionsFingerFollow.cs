/*
 * Keeps a UI element over the offensive team's X_Receiver. Each frame it converts the receiver's
 * world position to canvas coordinates with CanvasExtensions.WorldToCanvas and the main camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class InstructionsFingerFollow : MonoBehaviour {
	bool 												_started;

	private Vector2										_screenPoint;
	private Canvas										_canvas;
	private CanvasScaler								_canvasScaler;
	private RectTransform								_rectTransform;
	private FP_Controller_Base							_player;

	// Use this for initialization
	void Start () {
		StartOrEnable();	
	}
	
	void OnEnable()
	{
		if(_started)
			StartOrEnable();
	}

	/// <summary>
	/// Runs from Start and from every later OnEnable, refreshing the canvas references. If
	/// X_Receiver is null, the previous _player is kept, and Update does nothing while no player
	/// has been found.
	/// </summary>
	void StartOrEnable()
	{
		_started							= true;

		_canvas								= GetComponentInParent<Canvas>();
		_canvasScaler						= _canvas.GetComponent<CanvasScaler>();
		_rectTransform						= GetComponent<RectTransform>();

		if(Team_Offense.Instance.X_Receiver != null)
		{
			_player							= Team_Offense.Instance.X_Receiver;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(_player == null)
			return;

		_screenPoint						= CanvasExtensions.WorldToCanvas(_canvas, _player.transform.position, Camera.main);
		
		_rectTransform.anchoredPosition		= _screenPoint;
	}
}
