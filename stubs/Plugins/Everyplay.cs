// Stand-in for the Everyplay SDK: reports itself unsupported; recording calls do nothing.
using System.Collections.Generic;
using UnityEngine;

public class Everyplay : MonoBehaviour
{
	public delegate void FaceCamRecordingPermissionDelegate(bool granted);

	public static event FaceCamRecordingPermissionDelegate FaceCamRecordingPermission;

	public static bool IsSupported() { return false; }
	public static bool IsRecording() { return false; }
	public static void StartRecording() { }
	public static void StopRecording() { }
	public static void PlayLastRecording() { }
	public static void ShowWithPath(string path) { }
	public static void SetMetadata(Dictionary<string, object> data) { }
	public static bool FaceCamIsVideoRecordingSupported() { return false; }
	public static bool FaceCamIsRecordingPermissionGranted() { return false; }
	public static bool FaceCamIsSessionRunning() { return false; }
	public static void FaceCamStartSession() { }
	public static void FaceCamStopSession() { }

	/// <summary>There is no camera: the answer is always "not granted".</summary>
	public static void FaceCamRequestRecordingPermission()
	{
		if (FaceCamRecordingPermission != null)
			FaceCamRecordingPermission(false);
	}
}
