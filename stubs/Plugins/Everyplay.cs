// Stand-in for the Everyplay SDK: supported, it keeps a recording state; playing or showing a recording shows nothing.
// There is no face camera.
using System.Collections.Generic;
using UnityEngine;

public class Everyplay : MonoBehaviour
{
	public delegate void FaceCamRecordingPermissionDelegate(bool granted);

	public static event FaceCamRecordingPermissionDelegate FaceCamRecordingPermission;

	static bool s_recording;

	public static bool IsSupported() { return true; }
	public static bool IsRecording() { return s_recording; }
	public static void StartRecording() { s_recording = true; }
	public static void StopRecording() { s_recording = false; }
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
