/*
 * Each instance adds itself to the shared static Sources list in Awake and caches its world
 * position at that moment, so later movement is not reflected in Position. In the editor it is
 * drawn as a green sphere of radius 1.
 */
using UnityEngine;
using System.Collections.Generic;



public class ReflectorLightSource : MonoBehaviour {
    public Vector3 Position;
    public static List<ReflectorLightSource> Sources = new List<ReflectorLightSource>();
    // Use this for initialization
    void Awake () {
        Sources.Add(this);
        Position = transform.position;


	}
    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawSphere(transform.position, 1);
    }
}
