/*
 * Holds a public Transform naming the current camera target.
 */
using UnityEngine;

public class GameplayCameraController : MonoBehaviour {

	public Transform CurrentTarget;

	void Start () {
        
	}
    
}
