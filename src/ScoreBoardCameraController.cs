using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The cameras that feed the stadium scoreboard, in three groups: menu shots, field shots and score shots. At most one
/// of them is on: each Show method turns the others off and one camera of its group, chosen at random, on.
/// </summary>
public class ScoreBoardCameraController : MonoBehaviour
{
	#region Fields
	public List<Camera> mainMenuCameras = new List<Camera>();
	public List<Camera> fieldCameras = new List<Camera>();
	public List<Camera> scoreCameras = new List<Camera>();

	static ScoreBoardCameraController _instance;
	#endregion

	#region Public Methods
	public void ShowRandomMainMenuCamera()
	{
		ShowRandom(mainMenuCameras);
	}

	public void ShowRandomFieldCamerass()
	{
		ShowRandom(fieldCameras);
	}

	public void ShowRandomScoreCamera()
	{
		ShowRandom(scoreCameras);
	}

	public void DisableAllCameras()
	{
		Enable(mainMenuCameras, false);
		Enable(fieldCameras, false);
		Enable(scoreCameras, false);
	}
	#endregion

	#region Private Methods
	void ShowRandom(List<Camera> cameras)
	{
		DisableAllCameras();
		if (cameras.Count > 0)
		{
			cameras[Random.Range(0, cameras.Count)].enabled = true;
		}
	}

	static void Enable(List<Camera> cameras, bool on)
	{
		foreach (Camera cam in cameras)
		{
			if (cam != null)
			{
				cam.enabled = on;
			}
		}
	}
	#endregion

	#region Singleton
	/// <summary>
	/// The scene's controller; without one, an empty controller (no cameras) is made.
	/// </summary>
	public static ScoreBoardCameraController Instance
	{
		get
		{
			if (!_instance)
			{
				ScoreBoardCameraController[] controllers = FindObjectsOfType(typeof(ScoreBoardCameraController)) as ScoreBoardCameraController[];
				if (controllers.Length > 0)
				{
					_instance = controllers[0];
				}
			}
			if (_instance == null)
			{
				GameObject container = new GameObject();
				_instance = container.AddComponent<ScoreBoardCameraController>();
				container.name = "__ScoreBoardCameraController";
			}
			return _instance;
		}
	}
	#endregion
}
