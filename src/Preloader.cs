/*
 * Boot scene script. Awake clears two maintenance flags in PlayerPrefs. Start waits one frame,
 * sets ShowSplash to 1 and loads the GT_Loader scene.
 */
using UnityEngine;
using System.Collections;

public class Preloader : MonoBehaviour {
	public 	GameObject							obdaNexSplash;
	private bool 								_proceedToMainMenu;
	public 	GameObject 							CorruptionRootUI;
	
	void Awake()
	{


		PlayerPrefs.SetInt("DBMaintenanceWhenLaunched",0);
		PlayerPrefs.SetInt("EmergencyBracketReset",0);
	}
	
	IEnumerator Start()
	{
		

		yield return null;
		
		PlayerPrefs.SetInt("ShowSplash", 1);
		Application.LoadLevel("GT_Loader");
	}
	
	public void ProceedToMainMenu(bool shouldProceed)
	{
		_proceedToMainMenu							= shouldProceed;
	}
	
	public void CorruptionConfirmed()
	{
		ProceedToMainMenu(true);
	}
	
	/// <summary>
	/// Toggles the corruption dialog only when a root object has been assigned; a null root is
	/// ignored without logging.
	/// </summary>
	public void ShowCorruptionDialogue(bool shouldShow)
	{
		if(CorruptionRootUI != null)
		{
			Debug.Log("Should Show Corruption Dialogue");
			CorruptionRootUI.SetActive(shouldShow);
		}
	}
}
