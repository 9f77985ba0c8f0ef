using UnityEngine;

public class ControlBall : MonoBehaviour {

	public Transform ball;
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
		ball.transform.position = ball.transform.position + (ball.transform.forward * 0.3f * Time.deltaTime);
	}
}
