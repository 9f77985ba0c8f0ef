/*
 * Destroys this object when several objects are tagged Controllers, and marks it persistent if
 * DontDestroyThis is set.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour {
	public bool DontDestroyThis = true;

	void Awake()
    {
		GameObject[] controllers = GameObject.FindGameObjectsWithTag("Controllers");
		if (controllers.Length > 1) {
            Destroy(this.gameObject);
        }
        if (DontDestroyThis)
        {
            DontDestroyOnLoad(this.gameObject);
        }
	}
}
