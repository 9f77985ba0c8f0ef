/*
 * Applies optional intro offsets in Awake. Position is set in world space; rotation, from Euler
 * degrees, and scale are set locally.
 */
using UnityEngine;

public class IntroOffset : MonoBehaviour 
{
    public bool offsetPos;
    public Vector3 introPosOffset;

    public bool offsetRot;
    public Vector3 introRotOffset;

    public bool offsetScale;
    public Vector3 introScaleOffset;
	
	void OnEnable()
	{
	}

    void Awake()
    {
        if (offsetPos) {
            transform.position = introPosOffset;
        }

        if (offsetRot) {
            transform.localRotation = Quaternion.Euler(introRotOffset);
        }

        if (offsetScale) {
            transform.localScale = introScaleOffset;
        }
    }
}
