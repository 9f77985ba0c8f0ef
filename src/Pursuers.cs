/*
 * Keeps a list of the transforms currently chasing this object and answers queries about which is
 * closest, or which rank a given one holds. Every query that takes a point sorts the shared list
 * in place by distance to that point, so the list's order is whatever the last sort left. The list
 * is cleared on the pre-snap and play-end messages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Pursuers : MessengerEnabledBehavior
{

	/// <summary>
	/// Each query sorts this list in place, so its order changes with every distance query.
	/// </summary>
	List<Transform> _pursuerList;
	
	[SerializeField]
	public List<Transform>  PursuitList;
	
	// Use this for initialization
	void Awake() {
		_pursuerList = new List<Transform>();
	}
	
	// Use this for initialization
	void Start ()
    {
	}

	public void ResetPursuerList()
    {
		_pursuerList.Clear();
	}
	
	public void RegisterAsPursuer(Transform pursuer)
    {
		// Registering the same transform twice leaves it in the list only once.
		if(!_pursuerList.Contains(pursuer))
        {
			_pursuerList.Add(pursuer);
		}
	}
	
	public void DeRegister(Transform pursuer)
    {
		_pursuerList.Remove(pursuer);
	}
	
	IEnumerator UpdatePursuerList ()
    {
		while (_pursuerList.Count > 1)
		{
			yield return new WaitForSeconds(0.25f);
		}
	}
	 
	void SortByDistance()
    {
		SortByDistanceToPoint(transform.position);
	}
	
	void SortByDistanceToPoint(Vector3 targetPoint)
    {
		// Squared distance gives the same order as true distance and needs no square root.
		_pursuerList.Sort(delegate(Transform t1, Transform t2) 
             {return (int)(Dist(t1.position, targetPoint) - Dist(t2.position, targetPoint));});
	}
	
	float Dist(Transform pursuer)
    {
		return Dist(pursuer.position, transform.position);
	}
	
	float Dist(Vector3 targetPos, Vector3 pursuerPos)
    {
		return Vector3.SqrMagnitude(pursuerPos-targetPos);
	}
	
	public List<Transform> SortedPursuerList()
    {
		SortByDistance();
		return _pursuerList;
	}
	
	public Transform ClosestPursuer (Vector3 ThisLocation)
    {
		SortByDistanceToPoint(ThisLocation);
		if (_pursuerList.Count > 0)
			return _pursuerList[0];
		return null;
	}
	
	public Transform ClosestPurserToPoint (Vector3 ThisLocation)
    {
		SortByDistanceToPoint(ThisLocation);
		if (_pursuerList.Count > 0)
			return _pursuerList[0];
		return null;
	}
	
	public int WhichPursuerAmI(Transform pursuer, Vector3 targetPoint)
    {
		// For example, with squared distances 4, 1 and 9 to the point, the sorted order is 1, 4,
		// 9, and the pursuer at 4 returns 1. An unregistered transform returns -1.
		SortByDistanceToPoint(targetPoint);
		for (int i = 0; i < _pursuerList.Count; i++)
		{
			if(_pursuerList[i].Equals(pursuer))
				return i;
		}
		return -1;
	}
	
	public int WhichPursuerAmI(Transform pursuer)
    {
		return WhichPursuerAmI(pursuer, transform.position);
	}
	
	public Transform GetPursuer(Vector3 closestToThisPoint, int pursuerNumber)
    {
		// The count is checked before sorting, so an out-of-range number returns null without
		// reordering the list. A negative number passes this check and then throws.
		if (_pursuerList.Count > pursuerNumber)
        {
			SortByDistanceToPoint(closestToThisPoint);
			return _pursuerList[pursuerNumber];
		}
		return null;
	}
	
	public Transform PursuerAtIndex(int index)
    {
		// This method does not sort, so the index refers to the order left by the previous query.
		if(_pursuerList.Count > index)
			return _pursuerList[index];
		return null;
	}

    protected override IEnumerator PreSnapStart()
    {
        ResetPursuerList();

        yield return null;
    }

    protected override IEnumerator PlayEnd()
    {
        ResetPursuerList();
        yield return null;
    }
}
