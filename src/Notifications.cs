using UnityEngine;

public class Notifications : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	void OnApplicationPause()
	{
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    void OnEnable()
    {
    }

    /// <summary>
    /// Only writes a line to the log and changes no state.
    /// </summary>
    public static void receiveNotification()
    {
        print("Received It");
    }
}
