/*
 * When a Blast-tagged collider enters this trigger, explodes the assigned fractured object at that
 * collider's position.
 */
using UnityEngine;

public class BlastBallFracturedTrigger : MonoBehaviour {

    public FracturedObject fracturedObject;
    public void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Blast" && fracturedObject != null)
        {
            fracturedObject.Explode(other.transform.position, 50f);
        }
    }

}
