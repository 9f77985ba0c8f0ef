/*
 * Keeps one component alive across scene loads and, every few frames, turns the screen to match
 * the device when the device is held in landscape. Awake marks the object to survive scene loads
 * and destroys it if another instance already exists. Update throttles the check with a countdown.
 */
using UnityEngine;

public class AndroidScreenOrientation: MonoBehaviour
{
    static int countDownStart = 15;
    private int checkOrientationiCountdown = 0;

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);

        AndroidScreenOrientation[] instances = 
                    FindObjectsOfType(typeof(AndroidScreenOrientation)) 
                    as AndroidScreenOrientation[];
        if (instances.Length > 1)
        {
            DestroyImmediate(this.gameObject);
        }
   }
    void Update()
    {
        //used a counter to run the check once every 15th update rather than every update
        if(checkOrientationiCountdown > 0)
        {
            checkOrientationiCountdown--;
            return;
        }
        else
        {
            // Trace: the first Update checks and sets the count to 15, and the next 15 calls only
            // decrement it, so a check runs once every 16 updates.
            checkOrientationiCountdown = countDownStart;

            if((int)Screen.orientation != (int)Input.deviceOrientation)
            {
                // Only the two landscape device orientations are applied; portrait, face up or
                // down and unknown leave the screen as it is.
                if(Input.deviceOrientation == DeviceOrientation.LandscapeLeft || Input.deviceOrientation == DeviceOrientation.LandscapeRight)
                {
                    Debug.Log("Changing Orientation");
                    Screen.orientation = (ScreenOrientation)Input.deviceOrientation;
                }
            }
        }
        
    }
}
