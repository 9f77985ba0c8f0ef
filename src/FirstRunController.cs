using UnityEngine;
using System.Collections;

/// <summary>
/// Knows the app version and records its first run. The version key is set one frame after start,
/// so a SISDBEncryptChanger in the same scene clears the store's data on the first run of a version
/// only, not on every start.
/// </summary>
public class FirstRunController : MonoBehaviour
{
	public static string currentVersionString = "GT_1_0_3";

	IEnumerator Start()
	{
		yield return null;

		if (PlayerPrefs.GetInt(currentVersionString) == 0)
		{
			PlayerPrefs.SetInt(currentVersionString, 1);
		}
	}
}
