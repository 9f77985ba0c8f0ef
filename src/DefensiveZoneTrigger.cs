/*
 * Forwards this collider's trigger enter and exit events to the DefensiveZone found on this object
 * or a parent at Start.
 */
using UnityEngine;

public class DefensiveZoneTrigger : MonoBehaviour {
	DefensiveZone _defensiveZone;

	// Use this for initialization
	void Start () {
		_defensiveZone = GetComponentInParent<DefensiveZone>();
	}

	void OnTriggerEnter(Collider other)
	{
		_defensiveZone.OnTriggerEnter(other);
	}

	void OnTriggerExit(Collider other)
	{
		_defensiveZone.OnTriggerExit(other);
	}
}
