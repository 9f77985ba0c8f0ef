// Stand-in for Ultimate Fracturing's FracturedObject: exploding hides the object and records it.
using UnityEngine;

public class FracturedObject : MonoBehaviour
{
	public bool exploded { get; private set; }

	public void Explode(Vector3 explosionPosition, float explosionForce)
	{
		exploded = true;
		gameObject.SetActive(false);
	}
}
