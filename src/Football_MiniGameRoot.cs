/*
 * A football that can turn into a cluster ball or a blast ball in mid-flight through
 * EngageSpecial. A cluster ball hides its mesh and launches the clusterBalls children as separate
 * bodies. The root then follows their average position, counts as live while any child is live,
 * and sends a single TargetHit or Incomplete once the last child reports. A blast ball is armed on
 * the first call and goes off on the second call or its next collision. It records targets touched
 * by its blast trigger, and after 0.85 seconds it reports the result and despawns. Revert turns it
 * back into a plain football.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

public class Football_MiniGameRoot : Football {

	#region Private Variables

	/// <summary>
	/// Set by any target contact during a special and read when the single result is reported;
	/// cleared in Revert.
	/// </summary>
	private bool _hitTarget;
	#endregion
	#region Public Variables
	public GameObject clusterBallElements;
	public GameObject blastBallElements;

	public List<Football_ClusterBall> clusterBalls;

	#endregion

	#region Public Virtual Methods

	public override void Awake () {
		base.Awake();
	}

	public override IEnumerator Start ()	{
		yield return null;
	}

	public override void Revert () {
		base.Revert();
		_currentFootballState = FootballStates.None;
		footballType = FootballType.Standard;
		clusterBallElements.SetActive(false);
		footballMesh.SetActive(true);
		_hitTarget = false;
	}

	public override void Update(){
		
		if (rotateBall){
			BallRotation();
		}
	}

	public override void FixedUpdate () {
		// An engaged cluster follows its children instead of running the fall-through check.
		if (footballType == FootballType.ClusterBall) {
			CBFixedUpdate();
		} else {
			base.FixedUpdate();
		}
	}


	private void CBFixedUpdate () {
		if (_currentFootballState == FootballStates.Engaged) {
			CBCenterOnLiveBalls();
		} else {
			base.FixedUpdate();
		}

	}

	public override IEnumerator OnCollisionEnter(Collision collision){

		// An armed blast ball goes off on any collision and skips the normal contact handling.
		if (_currentFootballState == FootballStates.Armed) {
			transform.Find("TrailRenderer_B").gameObject.SetActive(false);
			transform.Find("TrailRenderer_N").gameObject.SetActive(false);
			BBEngageSpecial();
			yield return null;
		} else {
			yield return StartCoroutine(base.OnCollisionEnter(collision));
		}


	}

	public override void EngageSpecial (FootballType specialFootballType) {

		footballType = specialFootballType;

		if (specialFootballType == FootballType.ClusterBall){
			CBEngageSpecial();
		}

		if (specialFootballType == FootballType.BlastBall) {
			
			// The first call arms the ball and a second call sets it off.
			if (_currentFootballState == FootballStates.Armed) {
				BBEngageSpecial();
			} else {
				BBArmBall();
			}
			
		}
		
	}

	public override void OnTriggerEnter(Collider other) {
		if (footballType == FootballType.BlastBall) {
			StartCoroutine(BBTriggerEnter_CR(other));
		} else {
			base.OnTriggerEnter(other);
		}
	}

	/// <summary>
	/// For an engaged cluster, liveness comes from the children rather than _ballIsLive.
	/// </summary>
	public override bool BallIsLive {
		get {
			if (footballType == FootballType.ClusterBall) {
				return CBBallIsLive();
			}

			if (footballType == FootballType.BlastBall) {
				return BBIsLive();
			}

			return _ballIsLive; }
		set {base.BallIsLive = value; }
	}

	private void CheckDebugKeys () {

		// These debug keys work only in the editor: x triggers the cluster split and z the blast.
		if (!Application.isEditor) {
			return;
		}

		if (Input.GetKeyUp("x")){
			EngageSpecial(FootballType.ClusterBall);
		}

		if (Input.GetKeyUp("z")){
			EngageSpecial(FootballType.BlastBall);
		}
	}

	#endregion

	#region Private Blast Ball Instance Methods
	private bool BBIsLive () {
		return _ballIsLive;
	}

	public void BBTriggerEnter (Collider other) {
		StartCoroutine(BBTriggerEnter_CR(other));
	}

	private IEnumerator BBTriggerEnter_CR (Collider other) {

		if (other.tag == "Target") {
			_hitTarget = true;
		}

		yield return null;
	}

	private void BBEngageSpecial () {
		StartCoroutine(BBEngageSpecial_CR());
	}

	private IEnumerator BBEngageSpecial_CR () {

		SetTrailsOff();

		rotateBall = false;

		_currentFootballState = FootballStates.Engaged;
		blastBallMesh.SetActive(false);
		blastBallElements.SetActive(true);
		// Collider, gravity and motion are switched off so the root stays in place during the
		// blast animation.
		GetComponent<MeshCollider>().enabled = false;
		_rigidBody.useGravity = false;
		_rigidBody.velocity = Vector3.zero;
		_rigidBody.isKinematic = true;

		blastBallElements.BroadcastMessage("StartAnimationSequence");

		AudioController.Stop("BlastBallWhistle");
		AudioController.Play("BlastBall", transform.position);
		Camera.main.SendMessage("StartShaking");

		// For these 0.85 seconds, trigger contacts can still set _hitTarget before the result is
		// reported.
		yield return new WaitForSeconds(.85f);

		BBCheckAndReportFinish();
		blastBallElements.SetActive(false);
		Despawn();
		yield return null;
		
	}

	public void BBReportHitTarget (Football_ClusterBall clusterBall) {
		_hitTarget = true;
		BBCheckAndReportFinish();
	}

	public void BBReportIncomplete (Football_ClusterBall clusterBall) {
		BBCheckAndReportFinish();
	}

	private void BBArmBall () {

		// Does nothing if the ball is already armed or has gone off, so the whistle and tint are
		// not applied twice.
		if (_currentFootballState == FootballStates.Armed || _currentFootballState == FootballStates.Engaged) {
			return;
		}

		footballType = FootballType.BlastBall;
		_currentFootballState = FootballStates.Armed;
		footballMesh.SetActive(false);
		blastBallMesh.SetActive(true);
		normalTrail.SetActive(false);
		bulletTrail.SetActive(true);
		// An orange-red tint that the base Revert replaces with the saved colour.
		bulletTrail.GetComponent<ParticleSystem>().startColor = new Color(1f, .25f, .1f);

		AudioController.Play("BlastBallWhistle", transform);


	}

	private void BBCheckAndReportFinish () {
	
		if (_hitTarget) {
			Messenger.ReportBallEvent(Messenger.BallEvents.TargetHit, this);
		} else {
			Messenger.ReportBallEvent(Messenger.BallEvents.Incomplete, this);
		}
		
		_ballIsLive = false;
	}


	#endregion

	#region Private Cluster Ball Instance Methods


	private bool CBBallIsLive () {
		if (_currentFootballState == FootballStates.Engaged) {
			return CBBallsRemainActive();
		} else {
			return _ballIsLive;
		}
	}

	private void CBCenterOnLiveBalls () {
			
		Vector3 averagePosition = Vector3.zero;
		int count = 0;
		foreach (Football_ClusterBall ball in clusterBalls) {
			if (ball == null) {continue;}
			count++;
			averagePosition += ball.transform.position;
		}
		
		// Example: children at (0,0,0) and (2,0,4) move the root to (1,0,2); destroyed entries are
		// skipped, and with none left the root stays put.
		if (count > 0) { transform.position = averagePosition/count; }
	}

	private bool CBBallsRemainActive () {
		
		bool ballsActive = false;
		int count = 0;
		foreach (Football_ClusterBall ball in clusterBalls) {
			// Returns true as soon as any child is live.
			if (ball.BallIsLive) {
				ballsActive = true;
				count++;
			}
		}
		return ballsActive;
	}

	public void CBReportHitTarget (Football_ClusterBall clusterBall) {
		_hitTarget = true;
		Debug.Log("Reporting Cluster Target Hit!!");
		CBCheckAndReportFinish();
	}

	public void CBReportIncomplete (Football_ClusterBall clusterBall) {
		CBCheckAndReportFinish();
	}

	private void CBEngageSpecial () {
		// The split runs only once, and only while the ball is still live.
		if(_currentFootballState != FootballStates.Engaged && BallIsLive) {	
			StartCoroutine("CBEngageSpecial_CR");
		}
	}
	

	private IEnumerator CBEngageSpecial_CR () {
	

		SetTrailsOff();
		_currentFootballState = FootballStates.Engaged;
		clusterBallElements.SetActive(true);
		footballMesh.SetActive(false);
		(GetComponent<Collider>()).enabled = false;
		yield return null;

		foreach (Football_ClusterBall ball in clusterBalls) {
			ball.gameObject.SetActive(true);
			Rigidbody ballRigidBody = ball.GetComponent<Rigidbody>();
			ball.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
			
			ball.transform.parent = null;
			
			ballRigidBody.isKinematic = false;
			// Each child takes 90% of the root's velocity plus a push of 60 to 70 away from the
			// root's centre.
			ballRigidBody.velocity = _rigidBody.velocity * .9f;
			ballRigidBody.AddRelativeForce((ball.transform.position - transform.position).normalized * Random.Range(60f, 70f));
			ballRigidBody.angularVelocity = _rigidBody.angularVelocity;
		}
		
		_rigidBody.detectCollisions = false;
		yield return null;
	}

	private void CBCheckAndReportFinish () {
		// Reports only when every child is dead; each child marks itself dead before reporting, so
		// the last report triggers the single event.
		if (!CBBallsRemainActive()) {
	
			if (_hitTarget) {
				Messenger.ReportBallEvent(Messenger.BallEvents.TargetHit, this);
			} else {
				Messenger.ReportBallEvent(Messenger.BallEvents.Incomplete, this);
			}
			
			_ballIsLive = false;
		}

	}
	#endregion

}
