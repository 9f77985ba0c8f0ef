/*
 * Shows a short orbiting camera shot of a player after a play. StartReactionSequence picks a
 * target: the one passed in, else the ball carrier, else the quarterback. It then starts
 * CamReactionStart, which swaps out the gameplay camera and randomises height, dolly and orbit
 * speeds. While reactionCamEnabled is set, Update calls AnimateCamera each frame, where pivot
 * spins and camMovement slides inside it as those speeds decay. PreSnapStart, IntroStarted and
 * PlayStart call DisableCam to restore the gameplay camera and stop the fireworks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ReactionCamera : MessengerEnabledBehavior 
{
    public Transform camMovement;
    public Transform pivot;
    public Camera reactionCamera;
    public GameObject cameraLookTarget;

    public Transform playerTarget;

    public float rotateSpeed;
    public float dollySpeed;
	public float heightSpeed;
	public float initialCamYRot;
    public float initialCamHeightPos = 0.5f;

	/// <summary>
	/// When true, the starting orbit angle is limited to 30 degrees either side before its offset,
	/// and the look target is pushed toward the scoreboard.
	/// </summary>
	bool _limitAimTowardsScoreboard = false;
    /// <summary>
    /// Taken from an FP_RootBoneLocator child, else the target transform itself.
    /// </summary>
    Transform _playerBoneRoot;

    public Vector3 testPlayerPos = new Vector3(0f,0f,52f);

    bool reactionCamEnabled = false;
    Vector3 _scoreBoardLocation;

	void Start () 
    {
	}
	
    public override void OnEnable()
    {
        base.OnEnable();     
        reactionCamEnabled = false;
    }

    public override void OnDisable()
    {
        base.OnDisable();
    }

    public void StartReactionSequence()
    {
        StartReactionSequence(null);
    }
	public void StartReactionSequence(Transform pTarget, bool towardsScoreboard = true){

		_limitAimTowardsScoreboard = towardsScoreboard;		
        if (pTarget != null)
        {
            playerTarget = pTarget;
        }
        else
        {
            playerTarget = GameBallController_Base.Instance.BallCarrier != null ? GameBallController_Base.Instance.BallCarrier.transform : null;
        }

        if (playerTarget == null)
            playerTarget = Team_Offense.Instance.QB.transform;
		
		StartCoroutine("CamReactionStart");
        
        // The scoreboard variant also starts the fireworks visuals and sound.
        if (towardsScoreboard)
        {
            SceneScript_Base.Instance.StartFireworks();
            AudioController.Play("Fireworks", 0.8f,0,0);
        }
        
	}
    IEnumerator CamReactionStart()
    {
        if (playerTarget == null)
        {
            Debug.LogError("No Target Found");
            yield break;
        }

        pivot.gameObject.SetActive(true);
        reactionCamera.gameObject.SetActive(true);

        // DisableCam re-enables the gameplay camera only when reactionCamEnabled is true.
        SceneScript_Base.Instance.GameplayCamera.enabled = false;

        reactionCamera.enabled = true;
        reactionCamEnabled = true;
        
        transform.position = playerTarget.position;

        FP_RootBoneLocator rootBoneLocator = playerTarget.GetComponentInChildren<FP_RootBoneLocator>();

        if (rootBoneLocator != null)
        {
            _playerBoneRoot = rootBoneLocator.transform;
        }
        else
        {
            _playerBoneRoot = playerTarget;
            print("In player Target Instead");
        }
			
        SetReactionCamTarget(cameraLookTarget);

        SetInitialAnimValues();
        reactionCamera.gameObject.GetComponent<SmoothLookAt>().smooth = true;

        // The skip panel appears one second after the shot starts.
        yield return new WaitForSeconds(1f);
        
        PanelController2.Instance.ShowPanel("Skip");

        yield return null;

    }
    void SetInitialAnimValues()
    {
        Vector3 tempCamMovementPos = camMovement.localPosition;

        tempCamMovementPos.y = UnityEngine.Random.Range(0.5f, 1.4f);
        tempCamMovementPos.y = initialCamHeightPos;

        // A start above 0.9 sets a downward drift, otherwise upward; with the default 0.5 the
        // camera rises at 0.05 to 0.2.
        if (tempCamMovementPos.y > 0.9f)
        	heightSpeed = UnityEngine.Random.Range(-0.2f, -0.05f);
		else
        	heightSpeed = UnityEngine.Random.Range(0.05f, 0.2f);


        dollySpeed = UnityEngine.Random.Range(0.75f, 1.5f);
        // The start distance grows with the dolly speed: a speed of 1.0 starts at 5.5, and the
        // dolly then moves inward.
        tempCamMovementPos.z = (dollySpeed*5)+0.5f;

        camMovement.localPosition = tempCamMovementPos;

        rotateSpeed = UnityEngine.Random.Range(20f, 30f);

        float maxCamAngleFromMiddle = 180f;
		if (_limitAimTowardsScoreboard)
			maxCamAngleFromMiddle = 30f;


		Vector3 PivotRotation = new Vector3(0f, UnityEngine.Random.Range(0f, maxCamAngleFromMiddle), 0f);
        // The sign of the start angle is random. A positive angle reverses rotateSpeed, and the
        // angle is then pushed outward by 1.3 times the speed. For example, +20 with speed 25
        // gives a speed of -25 and an angle of 52.5, and the orbit swings back toward the middle.
        PivotRotation.y = UnityEngine.Random.value > 0.5f ? -PivotRotation.y : PivotRotation.y;

        if (PivotRotation.y > 0) 
		{
            rotateSpeed *= -1;
        }
		PivotRotation.y -= rotateSpeed * 1.3f;

        pivot.localRotation = Quaternion.Euler(PivotRotation);

    }
    public void SetReactionCamTarget(GameObject target)
    {
        if (target == null)
        {
            // A null target makes the camera look at this object.
            target = gameObject;
        }

        reactionCamera.gameObject.SetActive(true);
        reactionCamera.gameObject.GetComponent<SmoothLookAt>().target = target.transform;
        
    }    
	void Update () 
    {
	    
        if (reactionCamEnabled) 
        {
            if (playerTarget == null)
                return;

            AnimateCamera();
        }
	}
	void AnimateCamera(){
	
	
        // The scoreboard position is a fixed world point.
        _scoreBoardLocation = new Vector3(0f, 43f, 140f);
        Vector3 dir = (_scoreBoardLocation - _playerBoneRoot.position).normalized;
        if (_limitAimTowardsScoreboard)
        {
            cameraLookTarget.transform.position = _playerBoneRoot.position +  dir * 1.2f;
        }
        else
        {
            cameraLookTarget.transform.position = _playerBoneRoot.position;
        }

        float moveSpeedMultiplier = 4;
        
        Vector3 camMovementPos = camMovement.localPosition;
        // Each frame scales the speeds by (1 - deltaTime), so they fall to roughly 37% after one
        // second.
        heightSpeed += -heightSpeed * Time.deltaTime;
        dollySpeed += -dollySpeed * Time.deltaTime;

        // The dolly subtracts, so the camera closes in, kept between 2.45 and 10 in z and between
        // 0.4 and 3.25 in height.
        camMovementPos.z = Mathf.Clamp(camMovementPos.z + ((-dollySpeed) * Time.deltaTime * moveSpeedMultiplier), 2.45f, 10f);
        camMovementPos.y = Mathf.Clamp(camMovementPos.y + (heightSpeed * Time.deltaTime * moveSpeedMultiplier), 0.4f, 3.25f);
		
        camMovement.localPosition = camMovementPos;

        pivot.Rotate(Vector3.up, rotateSpeed * Time.deltaTime * moveSpeedMultiplier);
        rotateSpeed -= Time.deltaTime * rotateSpeed;
      
    }

    protected override IEnumerator PreSnapStart()
    {
        DisableCam();
        yield return StartCoroutine(base.PreSnapStart());

    }

    protected override IEnumerator IntroStarted()
    {
        yield return null;
        DisableCam();
    }

    protected override IEnumerator PlayStart()
    {
        // The reaction shot stays on for half a second after the play starts.
        yield return new WaitForSeconds(0.5f);
        DisableCam();
    }

    void DisableCam()
    {
        if (reactionCamEnabled)
            SceneScript_Base.Instance.GameplayCamera.enabled = true;
        reactionCamera.gameObject.SetActive(false);

        AudioController.Stop("Fireworks", 1f);
        SceneScript_Base.Instance.ShutOffFireworks();
        reactionCamEnabled = false;

        pivot.gameObject.SetActive(false);

        reactionCamera.gameObject.GetComponent<SmoothLookAt>().target = null;
    }

    protected override IEnumerator GameOver()
    {
        // Stops Update from animating but leaves the camera objects active.
        reactionCamEnabled = false;
        yield return null;
    }
}
