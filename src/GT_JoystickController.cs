/*
 * Draws an on-screen virtual joystick from three UI images: a base, a thumb stick and a stretch
 * graphic joining them. Callers pass positions in unit screen space, and
 * GT_Helpers.AdjustedScreenPos converts them to screen positions. The stick is clamped to within
 * _stretchDistMax of the base, and the stretch graphic is sized and rotated to point from the base
 * toward the stick. When PlayEnd runs, Recoil slides the stick back to the base, fades all three
 * images and then hides them. Messenger subscriptions are added in OnEnable and removed in
 * OnDisable.
 */
using UnityEngine;
using System.Collections;

public class GT_JoystickController : MessengerEnabledBehavior {
	// Shared instance variable
	private static GT_JoystickController 			_instance;

	public UnityEngine.UI.Image					thumbStick;
	public UnityEngine.UI.Image					thumbBase;
	public UnityEngine.UI.Image					stretchGraphic;

	private RectTransform						_thumbStickTransform;
	private RectTransform						_thumbBaseTransform;
	private RectTransform						_stretchGraphicTransform;

	/// <summary>
	/// Last positions passed in, in unit space; the stick's offset and clamp are measured from the
	/// stored base position.
	/// </summary>
	private Vector2								_thumbStickUnitPos		= Vector2.zero;
	private Vector2								_thumbBaseUnitPos		= Vector2.zero;

	/// <summary>
	/// Largest allowed stick distance from the base in unit space; Start replaces the initial 0.156
	/// with 0.23.
	/// </summary>
	float 										_stretchDistMax			= 0.156f;

	/// <summary>
	/// Height of the stretch graphic per unit of distance; Start replaces it with the
	/// CanvasScaler's reference height, so this object needs a CanvasScaler.
	/// </summary>
	float										_referenceScreenHeight	= 100f;

	// Use this for initialization
	void Start () {
		_thumbStickTransform				= thumbStick.rectTransform;
		_thumbBaseTransform					= thumbBase.rectTransform;
		_stretchGraphicTransform			= stretchGraphic.rectTransform;
		_stretchDistMax 					= 0.23f;
		_referenceScreenHeight 				= transform.GetComponent<UnityEngine.UI.CanvasScaler>().referenceResolution.y;	
	}

	public override void OnEnable()
	{
		EnableEventSubscriptions();
	}

	public override void OnDisable()
	{
		DisableEventSubscriptions();
	}

	/// <summary>
	/// Shows the joystick at 65% opacity. The base is placed before the stick because the stick's
	/// clamp reads the stored base position.
	/// </summary>
	public void UpdateJoystickPosition(Vector2 unitBasePos, Vector2 unitStickPos)
	{
		SetJoystickVisible(true);
		SetTransparency(0.65f);
		UpdateBasePosition(unitBasePos);
		UpdateThumbstickPosition(unitStickPos);
	}

	public void UpdateBasePosition(Vector2 unitBasePos)
	{
		_thumbBaseUnitPos							= unitBasePos;
		_thumbBaseTransform.position				= GT_Helpers.AdjustedScreenPos(unitBasePos);
	}

	public void UpdateThumbstickPosition(Vector2 unitThumbStickPos)
	{
		_thumbStickUnitPos							= unitThumbStickPos; 
		Vector2 diffVect							= _thumbStickUnitPos - _thumbBaseUnitPos;
		float diffDist								= diffVect.magnitude;
		Vector2 diffDir								= diffVect.normalized;
		
		// Inside the radius, the stick follows the input and the stretch height is distance times
		// reference height; with a reference height of 1080, a distance of 0.1 gives 108.
		if(diffDist < _stretchDistMax)
		{
			_thumbStickTransform.position			= GT_Helpers.AdjustedScreenPos(unitThumbStickPos);

			_stretchGraphicTransform.sizeDelta		= new Vector2(_stretchGraphicTransform.sizeDelta.x,_referenceScreenHeight * diffDist);
		}
		else
		{
			// Outside the radius, the stick sits on the rim in the same direction. Its position is
			// the converted base position plus the converted offset of length _stretchDistMax, and
			// the stretch height stays at its maximum.
			_thumbStickTransform.position			= GT_Helpers.AdjustedScreenPos(_thumbBaseUnitPos) + GT_Helpers.AdjustedScreenPos(diffDir * _stretchDistMax);
			_stretchGraphicTransform.sizeDelta		= new Vector2(_stretchGraphicTransform.sizeDelta.x, _referenceScreenHeight * _stretchDistMax);
		}
		
		// The stretch graphic is anchored at the base, so it grows from the base toward the stick.
		_stretchGraphicTransform.position			= _thumbBaseTransform.position;
		
		// Vector2.Angle gives an unsigned angle of 0 to 180 from straight up. It is negated for
		// rightward directions because a positive Z rotation turns counterclockwise; a direction
		// of (1,0) gives 90, then -90.
		float zAngle								= Vector2.Angle(Vector2.up,diffDir);
		
		if(diffDir.x > 0)
		{
			zAngle = -zAngle;
		}

		_stretchGraphicTransform.rotation			= Quaternion.Euler(0f,0f,zAngle);
	}

	public void UpdateStretchyScale()
	{

	}

	public void Recoil()
	{
		StartCoroutine("Recoil_CR");
	}

	/// <summary>
	/// For 0.25 s the stick is lerped from its starting point back to the base, with t running from
	/// 1 toward 0. For the next 0.5 s alpha equals the remaining time, falling from 0.5 toward 0.
	/// Then all three images are disabled.
	/// </summary>
	IEnumerator Recoil_CR()
	{
		float timer										= 0.25f;

		Vector2 startingThumbPos						= _thumbStickUnitPos;
		Vector2 startingBasePos							= _thumbBaseUnitPos;
		while(timer > 0)
		{
			UpdateThumbstickPosition(Vector2.Lerp(startingBasePos, startingThumbPos, timer / 0.25f));
			timer												-= Time.deltaTime;
			yield return null;
		}

		timer											= 0.5f;
		
		while(timer > 0)
		{
			float transparency							= timer;
			SetTransparency(transparency);
			
			timer										-= Time.deltaTime;
			yield return null;
		}

		SetJoystickVisible(false);

		yield return null;
	}

	/// <summary>
	/// Copies the base image's color with the new alpha onto all three images, so the stick and the
	/// stretch graphic take the base's tint.
	/// </summary>
	void SetTransparency(float alpha)
	{
		Color thumbBaseColor							= thumbBase.color;
		thumbBaseColor.a								= alpha;
		thumbBase.color									= thumbBaseColor;
		thumbStick.color								= thumbBaseColor;
		stretchGraphic.color							= thumbBaseColor;
	}

	void SetJoystickVisible(bool isVisible)
	{
		thumbBase.enabled										= isVisible;
		thumbStick.enabled										= isVisible;
		stretchGraphic.enabled									= isVisible;
	}

	protected override void EnableEventSubscriptions ()
	{
		// Each handler added here is removed in DisableEventSubscriptions; OnEnable and OnDisable
		// keep the two paired.
		Messenger.GameplayEventOccurred									+= HandleGameplayEventOccurred;
		Messenger.BallCarrierEventOccurred								+= HandleBallCarrierEventOccurred;
		Messenger.BallEventOccurred										+= HandleBallEventOccurred;
		Messenger.SceneEventOccurred									+= HandleSceneEventOccurred;
		Messenger.GenericEventOccurred									+= HandleGenericEventOccurred;
	}

	protected override void DisableEventSubscriptions ()
	{
		Messenger.GameplayEventOccurred									-= HandleGameplayEventOccurred;
		Messenger.BallCarrierEventOccurred								-= HandleBallCarrierEventOccurred;
		Messenger.BallEventOccurred										-= HandleBallEventOccurred;
		Messenger.SceneEventOccurred									-= HandleSceneEventOccurred;
		Messenger.GenericEventOccurred									-= HandleGenericEventOccurred;
	}

	protected override IEnumerator PlayEnd()
	{
		Recoil();
		yield return null;
	}

	/// <summary>
	/// Lazily resolves the shared instance. It first takes any GT_JoystickController found in the
	/// scene. If there is none, it adds one to the GameObject named GT_JoystickCanvas, which is
	/// created empty when absent. A component added this way starts with no image references
	/// assigned.
	/// </summary>
	public static GT_JoystickController Instance
	{
		get
		{
			if(_instance == null)
			{
				var controllers	= FindObjectsOfType(typeof(GT_JoystickController)) as GT_JoystickController[];
				if(controllers.Length > 0)
				{
					_instance 	= controllers[0];
				}
			}

			if(_instance == null)
			{
				GameObject canvasGO																	= GameObject.Find("GT_JoystickCanvas");
				if(canvasGO == null)
				{
					canvasGO															= new GameObject();
					canvasGO.name														= "GT_JoystickCanvas";
				}

				_instance																			= canvasGO.AddComponent<GT_JoystickController>();
			}

			return _instance;
		}
	}
}
