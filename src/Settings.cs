/*
 * Holds global game settings: scene and root object names as static strings, catch mode, cached
 * aspect-ratio values, and a vibration flag stored through DB. Instance finds an existing Settings
 * or adds one to a __GameData object. OnEnable removes extra copies and loads the vibration flag.
 * The aspect ratio and horizontal UI multiplier are each computed on first read and cached.
 */
using UnityEngine;

using System.Xml.Serialization;



public class Settings : MessengerEnabledBehavior
{
	public static string InstancesRootGameObjectName = "InstancesRoot";
	
	public static string ModeVisibility = "ModeVisibility";
	
	public CatchingModes CatchMode;
	
	public enum CatchingModes {Weighted, Catch, Drop}
	
	public static string HUDRoot = "UI_HUD_Root";
	public static string UIRoot = "UI Root";
	public static string UIRoot2 = "UI2";
	public static string GameplayScene = "GT_Gameplay";
	public static string MainMenu = "GT_MainMenu";
	public static string Preloader = "GT_Preloader";
	public static string Loader = "GT_Loader";
	
	private static Settings _instance;
	
	public static string CurrencyName = "Salary Cap Cash";

	public bool ShowStateText;

	private bool _vibrationActive;
	static float screenAspectRatio = Screen.width / Screen.height;
	 
	private float _horizontalUIMultiplier;

	public UI_AspectRatio_AutoScale.AspectRatios _deviceAspectRatio;

	public UI_AspectRatio_AutoScale.AspectRatios DeviceAspectRatio {
				get {
					// Auto marks "not yet detected": the first read replaces it with the detected
					// ratio, and setting Auto again forces detection anew.
					if (_deviceAspectRatio == UI_AspectRatio_AutoScale.AspectRatios.Auto) {
						_deviceAspectRatio = UI_AspectRatio_AutoScale.DetermineAspectRatio ();
					}
					return _deviceAspectRatio;
				}
				set {
					_deviceAspectRatio = value;
				}
			}


	
	#region Aspect ratio
	// OPTIMIZATION, THIS GETS CALLED A LOT
	// USED ALL OVER THE PLACE
	// CACHED THIS SHIT OUT, JUST CALL settings.HorizontalUIMultiplier

	public float HorizontalUIMultiplier {
				get {
					// Zero means "not computed". If detection itself returns 0, it reruns on every
					// read.
					if (_horizontalUIMultiplier == 0) {
						_horizontalUIMultiplier = UI_AspectRatio_AutoScale.DetermineHorizontalUIMultiplier ();
					}
					return _horizontalUIMultiplier;
				}
				set {
					_horizontalUIMultiplier = value;
				}
			}
	#endregion

	void dummy()
	{
		Debug.Log(screenAspectRatio.ToString());
	}
	
	public override void OnEnable()
	{
		base.OnEnable();
		
		// PREVENTS THINGS FROM BEING TOTALLY FUCKED UP
		// THIS COULD BE LOTS OF SETTINGS OBJECTS
		Settings[] allSettings = FindObjectsOfType(typeof (Settings)) as Settings[];
		// Every copy enabled while another exists destroys its whole GameObject. Destroy is
		// deferred to the end of the frame, so the vibration load below still runs.
		if (allSettings.Length > 1 )
		{
			// THERE ARE TOO MANY
			Destroy(this.gameObject);
		}
		
		// Stored as an int, where any value above 0 means on.
		_vibrationActive = DB.GetGlobalSettingInt("nVibrationActive")> 0 ? true : false;
	}
	
	public override void OnDisable()
	{
		base.OnDisable();
	}

	public static Transform InstacesRootTransform()
	{
		GameObject instObject = GameObject.Find(InstancesRootGameObjectName);
		// Creates the root when missing, so callers always get a transform.
		if(instObject == null)
			instObject = new GameObject(InstancesRootGameObjectName);
		
		return instObject.transform;
	}

    private void CheckDebugKeys()
    {
        
    }

	private void Awake()
	{
		
		GT_Helpers.AttachToRootController(this.gameObject);
		
	}

	private void Start()
	{

	}

	public bool VibrationActive
	{
		get{ 
			return _vibrationActive;
			}
		set{ 
			_vibrationActive = value;
			// The setter persists immediately as 1 or 0, matching the read in OnEnable.
			DB.SetGlobalSettingInt("nVibrationActive",value == true ? 1 : 0);
		}
	}
	
	public static int iOSVersion()
	{
        // Always returns -1, whatever the platform.
        return -1;
	}
	
	
	public static void ShadowToggle(bool isOn)
	{
		GameObject shadowLight = GameObject.Find("RealtimeShadowLight");
		// Does nothing when no object named RealtimeShadowLight exists.
		if(shadowLight != null)		
		{
			if(isOn)
			{
				shadowLight.GetComponent<Light>().shadows = LightShadows.Hard;
			}
			else
			{
				shadowLight.GetComponent<Light>().shadows = LightShadows.None;
			}
		}
	}

	#region Singleton Implementation
	public static Settings Instance
	{
		get
		{
			// Same find-first pattern as the scene controller. Unity's bool check treats a
			// destroyed instance as absent.
			if(!_instance)
			{
				// check if a Settings is already available in the scene graph
				Settings[] settingsCopies = FindObjectsOfType(typeof (Settings)) as Settings[];
				if (settingsCopies.Length > 0)
					_instance = settingsCopies[0];
			}
			
			if(_instance == null)
			{
				// Reuses an existing __GameData object if one exists, and creates it otherwise.
				GameObject container= GameObject.Find("__GameData");

				if (container == null) 
				{
					container= new GameObject();
					container.name= "__GameData";
				}
				_instance = container.AddComponent<Settings>();
			}
			
			return _instance;
		}
	}
	#endregion
}
