/*
 * Passes trigger contacts on this collider to the Football_MiniGameRoot above it, which records a
 * target hit for the blast ball.
 */
using UnityEngine;
using System.Collections;

public class BlastBall_Trigger : MonoBehaviour {

	Football_MiniGameRoot mgRoot;

	// Use this for initialization
	void Start () {
		mgRoot = GetComponentInParent<Football_MiniGameRoot>();
	}
	

	IEnumerator ScaleExplosion() {
		float timer = 0f;
		float duration = 2f;

		while (timer < duration) {
			yield return null;
		}
	}

	void OnTriggerEnter(Collider other) {
		if (mgRoot != null) {
			mgRoot.BBTriggerEnter(other);
		}
	}

}
