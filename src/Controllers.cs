/*
 * Gives global access to a Controllers component on an object named __Controllers. It looks the
 * object up by name on every access, creates it if absent, and keeps it across scene loads.
 */
using UnityEngine;

public class Controllers : MonoBehaviour {

	private static Controllers _instance;
	
	public static Controllers Instance
	{
		get
		{
			if(GameObject.Find("__Controllers"))
			{
				_instance = GameObject.Find("__Controllers").GetComponent<Controllers>();
			}
			
			if(_instance == null)
			{
				GameObject gameController= new GameObject();
				_instance= gameController.AddComponent<Controllers>();
				gameController.name= "__Controllers";
			}
			
			return _instance;
		}
	}

    void Awake()
    {
        DontDestroyOnLoad(this);
    }
}
