/*
 * Fades the obdaNexSplash object's material from opaque to transparent when FadeSplashScreen is
 * called.
 */
using UnityEngine;
using System.Collections;

public class SplashScreenFader : MonoBehaviour {
	public 	GameObject							obdaNexSplash;
	
	// Use this for initialization
	IEnumerator Start () {
		yield return null;
	}

	public void FadeSplashScreen()
	{
		StartCoroutine(FadeSplashScreen_CR());
	}
	
	/// <summary>
	/// After a 0.1 s delay, alpha falls by Time.deltaTime each frame, so at Speed 1 the fade takes
	/// about one second. The color stays fixed grey, and the last alpha can land slightly below
	/// zero.
	/// </summary>
	IEnumerator FadeSplashScreen_CR()
	{
		yield return new WaitForSeconds(0.1f);
		float alphaValue						= 1.0f;
		
		float Speed								= 1f;
		while(alphaValue > 0)
		{
			alphaValue							-= Time.deltaTime * Speed;
			obdaNexSplash.GetComponent<Renderer>().material.color	= new Color(0.5f, 0.5f, 0.5f, alphaValue);
			yield return null;
		}
		yield return null;
	}
}
