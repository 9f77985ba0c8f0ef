/*
 * Destroys its own GameObject immediately in Awake, before Start or Update can run.
 */
using UnityEngine;

public class PreloadDestroy : MonoBehaviour {

	void Awake () {
		DestroyImmediate(gameObject);
	}
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
