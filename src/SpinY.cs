using UnityEngine;

public class SpinY : MonoBehaviour {

	public float rotationSpeed;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Scaling by deltaTime makes rotationSpeed degrees per second at any frame rate.
		transform.Rotate(0, Time.deltaTime * rotationSpeed, 0, Space.Self);
	} 
}
