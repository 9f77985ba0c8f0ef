/*
 * Moves this object back to startingPoint at every pre-snap message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RepositionTestRunner : MessengerEnabledBehavior
{
	
	public Vector3 startingPoint;
	
	// Use this for initialization
	void Start()
    {		
	}

	protected override IEnumerator PreSnapStart()
    {
		transform.position = startingPoint;
		yield return null;
	}	
}
