/*
 * Positions and shows defensive zones, which are child transforms of ZonePositioner that each
 * carry a DefensiveZone. SetActiveZones lays out the first ZoneCount children from a
 * DefensivePlay's ZoneDataList, collects them in _activeZones in child order, and applies renderer
 * visibility; UpdateZonePosition first moves the positioner to the line of scrimmage. AI code
 * looks zones up by index, and Messenger handlers hide or reset zones at the snap and at game
 * start and end. Static helpers copy zone layouts between the scene and ZoneData lists for editor
 * use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZoneController : MessengerEnabledBehavior
{
	#region Singleton
	static ZoneController _instance;
	/// <summary>
	/// Returns the first ZoneController found in the scene, otherwise adds one to a
	/// "__GameplayControllers" object, creating that object if it is missing.
	/// </summary>
	public static ZoneController Instance
    {
        get
        {
            if(!_instance)
            {
                ZoneController[] managers = GameObject.FindObjectsOfType(typeof(ZoneController)) as ZoneController[];

                if(managers.Length > 0)
                {
                    _instance = managers[0];
                }
            }

            if(_instance == null)
            {
                GameObject container = GameObject.Find("__GameplayControllers");
                if(container == null)
                {
                    container = new GameObject();
                    container.name = "__GameplayControllers";
                }
                _instance = container.AddComponent<ZoneController>();
            }
            return _instance;

        }
    }
	#endregion
	public Transform ZonePositioner;
	List<DefensiveZone> _activeZones;
	public bool ZoneRendererIsVisible = true;
	
	/// <summary>
	/// The list is created here so it exists before Start or any external call uses it.
	/// </summary>
	void Awake()
	{
		_activeZones = new List<DefensiveZone>();
	}
	
	void Start()
	{
		DisableAllZones();
	}
	
	void Update()
	{
	}
	public void UpdateZonePosition()
	{
		// Only z moves, onto the line of scrimmage, and then the current defensive play is
		// reapplied to the moved zones.
		ZonePositioner.position = new Vector3(ZonePositioner.position.x, ZonePositioner.position.y, DownAndDistanceController.Instance.LineOfScrimmage);
		SetActiveZones(Team_Defense.Instance.CurrentPlay);
	}
	
	// Ref for AI
	public Vector3 ZonePosition(int requestedZone) 
	{
		// An index past the active zones returns Vector3.zero.
		if(requestedZone < _activeZones.Count)
			return _activeZones[requestedZone].ZonePosition;
		
		return Vector3.zero;
	}
	
	// Ref for AI
	public DefensiveZone GetZoneByID(int requestedZone)
	{
		// Past the active zones, this falls back to the child at that index, which may be
		// inactive; GetChild throws if the index is beyond the child count.
		if(requestedZone<_activeZones.Count)
			return _activeZones[requestedZone];
		
		DefensiveZone dZone = ZonePositioner.GetChild(requestedZone).GetComponent<DefensiveZone>();
		if(dZone==null)
			Debug.LogError("The zone is still null, something is wrong");
		
		return dZone;
	}
	
	public void SetActiveZones(DefensivePlay dp) 
	{
		DisableAllZones();
		DisableAllZonePreviews();
		_activeZones.Clear();
		
		Transform tz = null;
		DefensiveZone dzone = null;
		// Child i takes ZoneDataList[i]; children at or past ZoneCount stay disabled from the call
		// above.
		for(int i = 0; i < dp.ZoneCount; i++)
		{
			bool bRenderZone = true;
			
			tz = ZonePositioner.GetChild(i);
			if(tz == null)
			{
				Debug.LogError("No Child Zone");
				break;
			}

			tz.gameObject.SetActive(true);
			dzone = tz.GetComponent<DefensiveZone>();
			dzone.ZoneType = dp.ZoneDataList[i].zoneType;
			tz.localPosition = dp.ZoneDataList[i].position;
			// Child 1 is placed in world space from playerAlignment, and child 0 is scaled.
			tz.GetChild(1).position = dp.ZoneDataList[i].playerAlignment;
			// The position is set first so tz.position reflects the new place. Depth is capped at
			// 59.7 minus the zone's world z; for example, a zone at z 20 with scale z 50 gets
			// 39.7.
			tz.GetChild(0).localScale = ZoneController.MaxZoneScale(dp.ZoneDataList[i].scale, 59.7f - tz.position.z);
			dzone.ResetZone();

			if(bRenderZone)
			{
				_activeZones.Add(dzone);
			}
		}
		
		// Renderers are toggled, and zones reset, on every child, including the disabled ones.
		if(ZoneRendererIsVisible)
		{
			ShowZoneRenderers(true);
		}
		else
		{
			ShowZoneRenderers(false);
		}
		
	}


	/// <summary>
	/// Clamps only z; x and y pass through unchanged.
	/// </summary>
	public static Vector3 MaxZoneScale(Vector3 zoneScale, float maxZoneDepth)
	{
		Vector3 newScale = zoneScale;
		newScale.z = Mathf.Min(zoneScale.z, maxZoneDepth);
		return newScale;
	}
	
	private void DisableAllZones()
	{
		foreach(Transform t in ZonePositioner)
			t.gameObject.SetActive(false);
	}
	
	public void ShowZoneRenderers(bool isRendererEnabled)
	{
		DefensiveZone dz = null;
		foreach(Transform t in ZonePositioner)
		{
			dz = t.GetComponent<DefensiveZone>();
			dz.ResetZone();
			dz.ToggleZoneRenderer(isRendererEnabled);
		}
	}
	
	
	

	
	public void EnableZonePreviews()
	{
		ToggleZonePreviews(true);
	}

	public void DisableAllZonePreviews()
	{
		ToggleZonePreviews(false);
	}

	public void ToggleZonePreviews(bool isVisible)
	{
		DefensiveZone dz = null;

		if(isVisible)
		{
			 // Only the zones that the current play lists as pre-snap get a preview.
			 List<int> PreSnapZoneIndices = Team_Defense.Instance.CurrentPlay.PreSnapZones();
			
			Transform t = null;
			foreach(int i in PreSnapZoneIndices)
			{
				t = ZonePositioner.GetChild(i);
				if(t != null)
				{
					dz = t.GetComponent<DefensiveZone>();
					dz.ShowPreview(isVisible);
				}
			}

		}
		else
		{
			foreach(Transform t in ZonePositioner)
			{
				dz = t.GetComponent<DefensiveZone>();
				dz.ShowPreview(isVisible);
			}
		}
	}
	
	
	
	protected override IEnumerator PreSnapStart() 
	{
		yield return null;
		
	}
	
	protected override IEnumerator Snapped(Football football) 
	{
		DisableAllZonePreviews();
		ResetAllZones();
		yield return null;
	}

	private void LogAllZonePlayers()
	{
		foreach (Transform t in ZonePositioner)
		{
			t.GetComponent<DefensiveZone>().LogZonePlayers();
		}
	}

	private void ResetAllZones()
	{
		// BroadcastMessage calls ResetZone on the components of the positioner and its active
		// descendants.
		ZonePositioner.gameObject.BroadcastMessage("ResetZone");
	}

	protected override IEnumerator PlayerReward(int nPlayer, string sType, int nRewardRef) 
	{
		yield return null;
	}

	protected override IEnumerator GameEndedFromSS() 
	{
		DisableAllZones();
		yield return null;
	}
	
	protected override IEnumerator GameStartedFromSS() 
	{
		DisableAllZones();
		yield return null;		
	}


/// <summary>
/// Finds the positioner by its scene path and returns an empty list if it is not there.
/// </summary>
public static List<Transform> GetZones()
	{
		GameObject parentObject = GameObject.Find("ZoneController/ZonePositioner");

		List<Transform> allZones = new List<Transform>();

		if(parentObject == null) { Debug.Log("Can't Find ZonePositioner"); return allZones; }
		
		 
		foreach(Transform zone in parentObject.transform)
			allZones.Add(zone);
		
		return allZones;
	}
	
	/// <summary>
	/// Used in the UpdatePlaySettings custom editor class
	/// </summary>
	/// <param name='zoneDataList'>
	/// Zone data list.
	/// </param>
	
	public static void PreviewZoneInEditor (List<ZoneData> zoneDataList)
	{
		List<Transform> allZones = ZoneController.GetZones();
				// Walks nine slots, stopping with an error if there are fewer children, and hides
				// the slots past the data list. Positions are set in world space, and depth is not
				// clamped here.
				for (int i = 0; i < 9; ++i)
				{
					if (i >= allZones.Count)
					{
						Debug.LogError("Zones don't match");
						break;
					}
			
					if (i < zoneDataList.Count)
					{
						allZones[i].gameObject.SetActive(true);
						allZones[i].position = zoneDataList[i].position;
						allZones[i].GetChild(0).localScale = zoneDataList[i].scale;
						allZones[i].GetChild(1).position = zoneDataList[i].playerAlignment;
						allZones[i].GetComponent<DefensiveZone>().ZoneType = zoneDataList[i].zoneType;
					}
					else
						allZones[i].gameObject.SetActive(false);
				}
	}
	
	/// <summary>
	/// Captures the zone data.
	/// </summary>
	/// <returns>
	/// The zone data.
	/// </returns>
	public static List<ZoneData> CaptureZoneData()
	{
		List<Transform> allZones = ZoneController.GetZones();
		
		List<ZoneData> zoneDataList = new List<ZoneData>();
		Debug.Log("Loaded Zones" + allZones.Count);
		// Records each child's world position, child 0 scale, child 1 world position and zone
		// type, in child order.
		for (int i = 0; i < allZones.Count; ++i)
		{
			ZoneData newZone = new ZoneData();
			newZone.position = allZones[i].position;
			newZone.scale = allZones[i].GetChild(0).localScale;
			newZone.playerAlignment = allZones[i].GetChild(1).position;
			newZone.zoneType = allZones[i].GetComponent<DefensiveZone>().ZoneType;
			zoneDataList.Add(newZone);
		}
		Debug.Log("ZoneDataListCount: " + zoneDataList.Count);
		return zoneDataList;
	}
}
