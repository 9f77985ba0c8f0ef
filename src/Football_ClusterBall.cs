/*
 * One of the small balls a Football_MiniGameRoot releases when it splits. It reports target,
 * ground or goal-post contacts back to that root instead of to Messenger. Despawn never returns it
 * to a pool: Revert reattaches it to its first parent at its first local position and makes it
 * kinematic, so it moves with the root until the next split.
 */
using UnityEngine;
using System.Collections;

public class Football_ClusterBall : Football {

	#region Protected Variables

	protected Football_MiniGameRoot _clusterRoot;
	protected Transform _initialParent;

	#endregion


	#region Public Virtual Methods

	public override void Awake () {
		base.Awake();
		_clusterRoot = transform.GetComponentInParent<Football_MiniGameRoot>();
		_initialParent = transform.parent;
	}

	public override IEnumerator Start ()	{
		transform.Find("TrailRenderer_N").gameObject.SetActive(true);
		_hitSomething = false;
		BallIsLive = true;
		yield return null;
	}

	public override void Update(){
		base.Update();
	}

	public override void Revert () {
		base.Revert();
		transform.parent = _initialParent;
		transform.localPosition = _initialPosition;
		transform.localRotation = Quaternion.identity;
		// Set after base.Revert, which clears kinematic mode, so the ball stays fixed to its
		// parent.
		_rigidBody.isKinematic = true;
		gameObject.SetActive(true);
	}

	public override void Despawn(float delayTime) {
		Revert();
	}

	public void OnDestroy() {
		
	}

	public void SetClusterRoot(Football_MiniGameRoot clusterRoot) {

		_clusterRoot = clusterRoot;
	}
	
	public override void OnTriggerEnter(Collider other) {
		// Only the first contact counts, and the root learns of it through CBReportHitTarget.
		if (other.tag == "Target" && !_hitSomething) {
			BallIsLive = false;
			_hitSomething = true;
			_clusterRoot.CBReportHitTarget(this);
		}
		
	}

	public override IEnumerator OnCollisionEnter(Collision collision){

		bool turnOffTrails = false;
		bool playSound = false;

		if (collision.collider.tag == "GroundPlane" && !_hitSomething){

			BallIsLive = false;
			_hitSomething = true;
			turnOffTrails = true;
			playSound = true;

			// The ball is marked dead before it reports, so the root's check already counts it as
			// finished.
			_clusterRoot.CBReportIncomplete(this);
		}
		
		if (collision.collider.tag == "Target" && !_hitSomething){
			BallIsLive = false;
			_hitSomething = true;
			turnOffTrails = true;
			playSound = true;

			_clusterRoot.CBReportHitTarget(this);
		}
		
		// Needs an exact tag match, whereas the base class accepts any tag that contains
		// FracturedObject.
		if (collision.collider.tag == "FracturedObject") {
			_rigidBody.AddForce(_lastVelocity * .2f, ForceMode.VelocityChange);
			turnOffTrails = true;
			playSound = true;
		}

		if (collision.collider.tag == "FieldGoal" && !_hitSomething) {
			BallIsLive = false;
			_hitSomething = true;
			turnOffTrails = true;
			playSound = true;
		}

		if (turnOffTrails) {
			TurnOffTrails();
		}

		if (playSound) {
			PlayCollisionSound(GetComponent<Collider>());
		}
		
		yield return null;
	}
	#endregion

	#region Private Instance Methods

	private void TurnOffTrails () {
		transform.Find("TrailRenderer_B").gameObject.SetActive(false);
		transform.Find("TrailRenderer_N").gameObject.SetActive(false);
	}

	#endregion

}
