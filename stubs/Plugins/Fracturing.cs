// Stand-in for Ultimate Fracturing's FracturedObject: exploding hides the object.
using UnityEngine;

public class FracturedObject : MonoBehaviour
{
	public void Explode(Vector3 explosionPosition, float explosionForce)
	{
		gameObject.SetActive(false);
	}
}
