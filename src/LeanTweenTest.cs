/*
 * Test script: after one second it ping-pongs this object endlessly toward (xVal, yVal, zVal) over
 * two-second legs. It pauses two seconds later and resumes after two more.
 */
using UnityEngine;
using System.Collections;

public class LeanTweenTest : MonoBehaviour {

    private LTDescr _lt;
    public float xVal, yVal, zVal;

	// Use this for initialization
	IEnumerator Start () 
    {
        yield return new WaitForSeconds(1f);
        Debug.Log ("Playing");

        _lt = LeanTween.move(gameObject, new Vector3(xVal, yVal, zVal), 2f).setLoopCount(-1).setLoopClamp().setLoopPingPong();
        yield return new WaitForSeconds(2f);
        Debug.Log ("Pausing");
        _lt.pause();

        yield return new WaitForSeconds(2f);
        Debug.Log ("Resuming");
        _lt.resume();
    }
}
