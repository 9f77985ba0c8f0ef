/*
 * Public hooks for an intro sequence. The end hook switches the scene to GameRunning, and the
 * others show or hide the team intro panel, with offense passing true as the second flag.
 */
using UnityEngine;
using System.Collections;

public class IntroCameraEvents : MonoBehaviour
{

	public void animationEnded()
	{
		SceneScript_Base.Instance.CurrentState = SceneScript_Base.SceneStates.GameRunning;
	}


	public void ShowOffenseName()
	{
		AudioController.Play("CrowdExcited");
		PanelController2.Instance.IntroTeamPanel(true, true);
	}
	
	
	public void DismissOffenseName()
	{
		PanelController2.Instance.IntroTeamPanel(false, true);
	}
	
	
	public void ShowDefenseName()
	{
		PanelController2.Instance.IntroTeamPanel(true, false);
	}
	
	public void DismissDefenseName()
	{
	}
	
	IEnumerator DelayDefense(){
		
		StartCoroutine(DelayDefense());
		yield return new WaitForSeconds(.5f);
		
		PanelController2.Instance.IntroTeamPanel(true, false);
		
	}



}
