/*
 * Drives a pooled football under physics: it spins in flight, pulls itself back above the ground,
 * predicts where and when a throw lands, and reports its first ground, target or goal-post contact
 * to Messenger as a ball event. Throwers store launch values with setInitialValues, and
 * BallPositionAndTime turns them into a landing point and time. A spawn from the pool runs Revert
 * to restore physics, collider, mesh and trail colour, and Despawn sends the ball back to
 * FootballSpawnPool. Subclasses override the virtual hooks; EngageSpecial does nothing here.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;
 
public class Football : MessengerEnabledBehavior {

	public enum FootballStates {
		None,
		Carried,
		InAir,
		Incomplete,
		Thrown,
		Snapped,
		Engaged,
		Armed
	}

	public enum FootballType {
		Standard,
		ClusterBall,
		BlastBall	
	}

	#region Protected Instance Variables

	protected Vector3 _initialLocalRotation;
	protected float _intialForce;
	protected float _initialTime;
	protected Vector3 _initialPosition;
	protected float _landingTime;
	protected Vector3 _landingPos;
	/// <summary>
	/// Set by the first ground, target or goal-post contact so later bounces do not report again;
	/// cleared by Revert, setInitialValues and the IsTipped setter.
	/// </summary>
	protected bool _hitSomething;
	
	protected Pursuers _pursuers;
	/// <summary>
	/// Captured in Awake so Revert can undo colour changes made to the bullet trail, such as the
	/// blast-ball tint.
	/// </summary>
	protected Color _initialBulletTrailColor;

	#endregion

	#region Public Instance Variables

	[SerializeField]
	protected bool _ballIsLive = true;
	[SerializeField]
	protected bool _isTipped;

	#endregion

	#region Static Protected Instance Variables

	protected const float xRotateSpeed = 30f;
	protected const float zRotateSpeed = -960f;

	#endregion

	#region Protected Properties

	protected FootballStates _currentFootballState;

	#endregion

	#region Protected Instance Variables

	/// <summary>
	/// Sampled in LateUpdate; OnCollisionEnter uses it as the speed before impact, because by then
	/// the rigidbody's own velocity has already been changed by the collision.
	/// </summary>
	protected Vector3 _lastVelocity;
	protected Rigidbody _rigidBody;

	#endregion

	#region Public Instance Properties

	public GameObject footballMesh;

	public GameObject blastBallMesh;

	public Transform ballRotatorZTransform;

	public GameObject normalTrail;
	public GameObject bulletTrail;

	public FootballType footballType;

	public Material footballMaterial;
	public Material blastBallMaterial;

	public virtual Pursuers PursuersInstance {
		get { return _pursuers; }
	}

	public virtual bool BallIsLive {
		get { return _ballIsLive; }
		set { _ballIsLive = value; }
	}

	public virtual bool IsTipped{
		get{ return _isTipped;}
		// Clearing _hitSomething lets a tipped ball report a new contact.
		set{ 
			_hitSomething = false;
			_isTipped = value;}
	}

	public Vector3 InitialRotation{
		get{return _initialLocalRotation;}
		set{_initialLocalRotation = value;}
	}

	public float InitialForce{
		get{return _intialForce;}
		set{_intialForce = value;}
	}

	public float InitialTime {
		get{return _initialTime;}
		set{_initialTime = value;}
	}

	public float LandingTime {
		get{return _landingTime;}
		set{_landingTime = value;}
	}

	public Vector3 LandingPosition {
		get{return _landingPos;}
		set{_landingPos = value;}
	}

	public Vector3 InitialPosition{
		get{return _initialPosition;}
		set{_initialPosition = value;}
	}


	#endregion

	void dummy() {
		Debug.Log(_lastVelocity);
	}
	
	#region Public Instance Methods

	public virtual void Awake () {
		_pursuers = GetComponent<Pursuers>();
		_initialLocalRotation = transform.localRotation.eulerAngles;
		_initialPosition = transform.localPosition;
		_rigidBody = GetComponent<Rigidbody>();

		_intialForce = 0f;
		// Awake needs bulletTrail to carry a ParticleSystem.
		_initialBulletTrailColor = bulletTrail.GetComponent<ParticleSystem>().startColor;
	}

	public virtual IEnumerator Start ()	{
		yield return null;
	}

	public virtual void Update(){
		if (rotateBall){
			BallRotation();
		}

	}

	/// <summary>
	/// Called when the pool spawns this ball, so a reused ball starts from a clean state.
	/// </summary>
	public virtual void OnSpawned() {
		Revert();
	}

	public virtual void Revert() {


		_rigidBody.velocity = Vector3.zero;
		_rigidBody.angularVelocity = Vector3.zero;

		// Undoes what the specials switch off: kinematic mode, collisions and gravity are all put
		// back.
		_rigidBody.isKinematic = false;

		_rigidBody.detectCollisions = true;

		_rigidBody.useGravity = true;

		rotateBall = true;
		
		transform.localRotation = Quaternion.Euler(_initialLocalRotation);

		(transform.Find("FootballZTransform/FootballMesh").GetComponent<MeshRenderer>()).enabled = true;
		(GetComponent<MeshCollider>()).isTrigger = false;

		BallIsLive = true;
		IsTipped = false;
		GetComponent<MeshCollider>().enabled = true;
		_hitSomething = false;

		
		bulletTrail.GetComponent<ParticleSystem>().startColor = _initialBulletTrailColor;
	}

	void OnDespawned() {
		_rigidBody.detectCollisions = false;
	}

	public virtual void Despawn() {
		Despawn (0f);
	}

	public virtual void Despawn(float delayTime) {
		// The ball is parented under the pool's own transform; with a delay of 0 it goes back at
		// once.
		Transform spawnNode = PoolManager.Pools["FootballSpawnPool"].transform;
		PoolManager.Pools["FootballSpawnPool"].Despawn(this.transform, delayTime, spawnNode);
	}

	void OnDestroy() {
	}

	public virtual void LateUpdate()	{
		if (_currentFootballState != FootballStates.Engaged) {
			// Kept frozen while Engaged, so the last velocity before engaging is kept.
			_lastVelocity = _rigidBody.velocity;
		}
	}

	public virtual void FixedUpdate () {
		CheckFallThrough();
	}

	public virtual void CheckFallThrough() {
		// Any position below -0.025 is snapped to y = 0 with x and z kept, so a ball that slips
		// through the ground stays on the field.
		if (_rigidBody.position.y < -.025f) {
			_rigidBody.position = new Vector3(_rigidBody.position.x, 0f, _rigidBody.position.z);
		}
	}

	public virtual void BallRotation(){
		// Spins the child about z at -960 degrees per second, then clears z so the rotation
		// applied to the ball itself carries only the 30 degrees per second about x.
		ballRotation.z = zRotateSpeed * Time.deltaTime;		
		ballRotatorZTransform.Rotate(ballRotation);		
		ballRotation.z = 0;
		
		ballRotation.x = xRotateSpeed * Time.deltaTime;
		transform.Rotate(ballRotation);

	}	

		
	public virtual void setInitialValues(Vector3 iRotation, Vector3 iPosition, float initForce, float iTime){
		InitialRotation = iRotation;
		InitialPosition = iPosition;
		InitialForce = initForce;
		InitialTime = iTime;
		_hitSomething = false;
		BallIsLive = true;
	}

	public virtual void SetTrailsOff () {
		SetTrailRenderActive(true, false);
		SetTrailRenderActive(false, false);
	}

	public virtual void SetTrailRenderActive (bool isNormalTrail, bool visibility) {
		if (isNormalTrail) {
			normalTrail.SetActive(visibility);
		} else {
			bulletTrail.SetActive(visibility);
		}
	}

	public virtual void OnTriggerEnter(Collider other) {
		// A target trigger reports a hit and leaves the ball in place for 1 second before it goes
		// back to the pool.
		if (other.tag == "Target") {
			Messenger.ReportBallEvent(Messenger.BallEvents.TargetHit, this);
			Despawn(1f);
			BallIsLive = false;
		}
	}

	/// <summary>
	/// Unity runs this as a coroutine because it returns IEnumerator.
	/// </summary>
	public virtual IEnumerator OnCollisionEnter(Collision collision){
		
		transform.Find("TrailRenderer_B").gameObject.SetActive(false);
		transform.Find("TrailRenderer_N").gameObject.SetActive(false);
		
		PlayCollisionSound(collision.collider);

		// Only the first contact with the ground, a target or a goal post is reported; the ground
		// and goal posts both count as Incomplete.
		if (collision.collider.tag == "GroundPlane" && !_hitSomething){
			if (Input.GetKey("r")) {
				Debug.Log("Oh this fucker here");
			}
			Messenger.ReportBallEvent(Messenger.BallEvents.Incomplete, this);
			BallIsLive = false;
			_hitSomething = true;
		}
		
		if (collision.collider.tag == "Target" && !_hitSomething){
			Messenger.ReportBallEvent(Messenger.BallEvents.TargetHit, this);
			BallIsLive = false;
			_hitSomething = true;
		}

		if (collision.collider.tag == "FieldGoal" && !_hitSomething) {
			Messenger.ReportBallEvent(Messenger.BallEvents.Incomplete, this);
			BallIsLive = false;
			_hitSomething = true;
		}

		if (collision.collider.tag.Contains("FracturedObject")) {
			// Adds 20% of the speed before impact as a velocity change, so the ball keeps moving
			// through breakable objects.
			_rigidBody.AddForce(_lastVelocity * .2f, ForceMode.VelocityChange);
		}

		rotateBall = false;
		
		yield return null;
	}

	protected virtual void PlayCollisionSound (Collider other) {

		if (other.tag == "FieldGoal") {
			AudioController.Play("GoalPostClang");
		} else if (!AudioController.IsPlaying("BallBounce")) {
			AudioController.Play("BallBounce");
		}
	}

	#endregion

	#region Public Static Methods

	public virtual Vector4 BallPositionAndTime(float height) {
		// The normalized length is 1 for any non-zero rotation and 0 for a zero one, so the speed
		// is InitialForce, or 0 when InitialRotation is zero.
		float initialMagnitude = InitialForce * InitialRotation.normalized.magnitude;
		return BallPositionAndTime(InitialRotation, initialMagnitude, InitialPosition, InitialTime, height);
	}

	public virtual Vector4 BallPositionAndTime(Vector3 launchRotation, float launchMagnitude, Vector3 launchOrigin, float iTime, float finalHeight) {

		//Height at t1 (Launch) is launchOrigin
		//Height at t2 is target height
		//(t2-t1) = ((-vZ + Sqrt(vZ2-2*(gravity/2)*(yT-y0)))/gravity + ((-vZ - Sqrt(vZ2-2*(gravity/2)*(yT-y0)))/gravity)

		float a,b,c;
		float t1 = 0f;
		float t2 = 0f;
		

		// Solves -4.9t² + vt + (y0 - h) = 0, where -4.9 is half of gravity's 9.8 and v is the
		// upward launch speed.
		a = -4.9f;
		// Unity pitches upward for negative x angles, so negating the sine gives a positive upward
		// speed for a rising throw.
		b = -launchMagnitude * Mathf.Sin(launchRotation.x * Mathf.Deg2Rad);
		c = launchOrigin.y - finalHeight;

		// Example: speed 20 at pitch -30 with equal start and end heights gives b = 10 and c = 0,
		// so the roots are 0 and about 2.04 s; t2 is used as the flight time.
		GT_Helpers.SolveQuadratic(a,b,c,out t1,out t2);

		// Horizontal range is the horizontal speed times the flight time; in the example 17.32 ×
		// 2.04 is about 35.3.
		float distanceToTravel = launchMagnitude * Mathf.Cos(launchRotation.x * Mathf.Deg2Rad) * t2;
		
		float xDistanceToTravel = Mathf.Sin(launchRotation.y * Mathf.Deg2Rad) * distanceToTravel;
		// Yaw splits the range into x and z, and Abs keeps z ahead of the origin; at yaw 0 all
		// 35.3 goes to z.
		float zDistanceToTravel = Mathf.Abs(Mathf.Cos(launchRotation.y * Mathf.Deg2Rad) * distanceToTravel);
		
		float y = finalHeight;

		Vector3 start = new Vector3(launchOrigin.x, y, launchOrigin.z);
		Vector3 mid = new Vector3(start.x, start.y, start.z + zDistanceToTravel);
		Vector3 end = new Vector3(start.x + xDistanceToTravel, start.y, mid.z);

		bool debugmodebasic = true;

		if (Application.isEditor) {
			if (debugmodebasic) {
				Debug.DrawLine(start, mid, Color.red, 3f);
				Debug.DrawLine(mid, end, Color.blue, 3f);
			}
		}


		// LandingTime holds only the flight time, while the w component adds the launch time
		// iTime.
		LandingTime = t2;
		Vector4 landingPosAndTime = new Vector4(end.x, end.y, end.z, t2 + iTime);

		return landingPosAndTime;
	}

	#endregion



	#region MessengerEnabledBehavior Interface

	override protected IEnumerator GameQuit	() {
		Despawn();
		yield return null;
	}
	
	override protected IEnumerator GameEndedFromSS() {
		Despawn();
		yield return null;
	}

	#endregion

	#region Protected Instance Variables

	protected bool rotateBall = true;
	protected Vector3 ballRotation = Vector3.zero;

	#endregion

	#region Public Virtual Methods

	public virtual void EngageSpecial(Football.FootballType specialFootballType) {
	}
	#endregion

}
