/*
 * Static reporting calls with empty bodies, so each has no effect; the device-specific
 * PassCheckPointDeviceSpecific overloads forward to the matching PassCheckpoint overload.
 */
using UnityEngine;

public class Analytics
{
	/// <summary>
	/// Reports that a session has started.
	/// </summary>
	public static void ReportSessionStarted()
	{
	}

	public static void PassCheckpoint(string checkpoint)
	{
	}

	public static void PassCheckpoint(string checkpoint, int checkpointValue)
	{
	}

	/// <summary>
	/// Device-specific checkpoints are handled the same as plain ones.
	/// </summary>
	public static void PassCheckPointDeviceSpecific(string checkpoint, int checkpointValue)
	{
		PassCheckpoint(checkpoint, checkpointValue);
	}

	public static void PassCheckPointDeviceSpecific(string checkpoint)
	{
		PassCheckpoint(checkpoint);
	}
}
