using UnityEngine;

public class BoxColliderTest : MonoBehaviour {

	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        
	}
    void OnCollisionEnter(Collision collision)
    {
        print("HIT ME");
    }

    void OnTriggerEnter(Collider collider)
    {
        print("Trigger");
    }
}
