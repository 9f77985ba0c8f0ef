/*
 * Records what the current play produced and, once it ends, makes every player react to it. The
 * result is reset at PlayStart. Catch, Intercepted, Safety, Incomplete and Score set it from
 * messenger hooks. PlayEnd then resolves a completion, a first down or a turnover on downs, and
 * starts each player's reaction coroutine. Instance gives access to a single shared controller,
 * and OnEnable destroys any other copy.
 */
using UnityEngine;
using System.Collections;

public class ReactionController : MessengerEnabledBehavior
{
	private static ReactionController _instance;

	public enum PlayResults { None, Touchdown, FirstDown, Interception, Incomplete, Completion, TuroverOnDowns, Safety };
	public enum ReactionTypes { None, GoodGeneric, GoodFirstDown, GoodTouchdown, BadGeneric, BadTouchdown };
	
	public GameObject reactionCameraRig;
	public float reactionCamDelay = 0.5f;
	
	/// <summary>
	/// Intercepted, Safety and Incomplete only set this while it is still None, so the first of
	/// them wins. Score and PlayEnd overwrite it.
	/// </summary>
	private PlayResults _playResult;
	/// <summary>
	/// This is turned into Completion at PlayEnd only if no other result was recorded.
	/// </summary>
	private bool _wasCompletion;
	/// <summary>
	/// The line of scrimmage at the snap, which PlayEnd compares with where the ball ended.
	/// </summary>
	private float _playStartPosition;
	
	// Use this for initialization
	void Start()
    {
		if (reactionCameraRig == null)
			reactionCameraRig = GT_Helpers.FindInactiveObject("Cameras","ReactionCameraRig");

	}
	
	public override void OnEnable()
    {
		base.OnEnable();

		ReactionController[] objectArray = FindObjectsOfType(typeof(ReactionController)) as ReactionController[];
		// An extra copy removes its whole GameObject, not only this component.
		if (objectArray.Length>1 && Instance != this)
			Destroy(gameObject);
	}
	
	public override void OnDisable()
    {
		base.OnDisable();
	}
	
	public static ReactionController Instance
    {
		get
        {
			// Unity's bool conversion also treats a destroyed instance as missing, so a new search
			// runs after destruction.
			if(!_instance)
			{
				ReactionController[] objectArray = FindObjectsOfType(typeof(ReactionController)) as ReactionController[];
				if (objectArray.Length>0)
					_instance = objectArray[0];
			}

			if(_instance==null)
			{

                GameObject Gameplay = GameObject.Find("__GameplayControllers");
				if (Gameplay == null)
				{
					Gameplay = new GameObject();
					Gameplay.name = "__GameplayControllers";
                    Debug.LogError("We are spawning a reaction Controller!!!");
				}
				
				// A controller is only created when the scene has none. It is attached to
				// __GameplayControllers, and that object is created too if it is absent.
				_instance = Gameplay.AddComponent<ReactionController>();
			}
			
			return _instance;
		}
	}

    public virtual ReactionTypes GetReaction(FP_Controller_Base player)
    {
        //Returns the right reaction based on what happened with the rest of the play.
        if(player.transform.tag == "OffensivePlayer")
        {
            return GetOffenseReaction(player);
        }
        else
        {
            return GetDefenseReaction(player);
        }
    }
	
	public virtual Vector3 GetReactionDestination(FP_Controller_Base player)
    {
		float LOS = DownAndDistanceController.Instance.BallFieldPosition;
		if(player.transform.tag == "OffensivePlayer") //Offense
        {
			if (player.Attributes.Position == FP_PlayerAttributes.Positions.QB)
            {
				// The z offset is drawn between -4 and -7, which puts the QB behind the line of
				// scrimmage.
				return new Vector3(Random.Range(-2.0f, 2.0f), 0f, LOS + Random.Range(-4f, -7f));
			}
            else if(PlayResult == PlayResults.Touchdown)
            {
				// Random.Range(-2f, -2f) yields -2, so the z value is 38, with x spread by up to 3
				// either way.
				return new Vector3(Random.Range(-3.0f, 3.0f), 0f, 40f + Random.Range(-2f, -2f));
			}
            else
            {
				return new Vector3(Random.Range(-3.0f, 3.0f), 0f, LOS + Random.Range(-6f, -9f));
			}

		} else //Defense
        {
			if(PlayResult == PlayResults.Touchdown)
            {
				return new Vector3(Random.Range(-3.0f, 3.0f), 0f, 43f + Random.Range(-2f, -2f));
			} else
            {
				// For example, with the ball at 20, a defender heads to a z value between 26 and
				// 30.
				return new Vector3(Random.Range(-3.0f, 3.0f), 0f, LOS + Random.Range(+6f, +10f));
			}
		}
	}
	
	ReactionTypes GetOffenseReaction(FP_Controller_Base player)
    {
		if(_playResult == PlayResults.FirstDown) {
			return ReactionTypes.GoodGeneric;
		}
        else if(_playResult == PlayResults.Touchdown)
        {
			return ReactionTypes.GoodTouchdown;
		} else if(_playResult == PlayResults.Completion && Random.value > 0.9f) {
			return ReactionTypes.GoodGeneric;
		}
        else if(_playResult == PlayResults.Interception)
        {
			return ReactionTypes.BadGeneric;
		}
        else if(_playResult == PlayResults.TuroverOnDowns)
        {
			return ReactionTypes.BadGeneric;
		} else if(_playResult == PlayResults.Safety) {
			return ReactionTypes.BadGeneric;
		} else {
			return ReactionTypes.None;
		}
	}
	
	ReactionTypes GetDefenseReaction(FP_Controller_Base player)
    {
		if(_playResult == PlayResults.FirstDown || _playResult == PlayResults.Touchdown)
        {
			return ReactionTypes.BadGeneric;
		}
        else if(_playResult == PlayResults.Interception)
        {
			return ReactionTypes.GoodGeneric;
		} else if(_playResult == PlayResults.Completion && Random.value > 0.5f) {
			return ReactionTypes.BadGeneric;
		}
        else if(_playResult == PlayResults.TuroverOnDowns)
        {
			return ReactionTypes.GoodGeneric;
		} else if(_playResult == PlayResults.Safety) {
			return ReactionTypes.GoodGeneric;
		} else {
			return ReactionTypes.None;
		}
	}
	
	public void TurnReactionCameraOff()
    {
		// reactionCameraRig must be set by this point, since this method does not check it for
		// null.
		Camera ReactionCamera = reactionCameraRig.GetComponentInChildren<Camera>();
		if (ReactionCamera!=null)
			ReactionCamera.enabled = false;
	}
	
	public PlayResults PlayResult
    {
		get {
			return _playResult;
		}
		set {
			_playResult = value;
		}
	}
	
	protected override IEnumerator PlayStart()
    {
		_playStartPosition = DownAndDistanceController.Instance.LineOfScrimmage;
		_playResult = PlayResults.None;
		_wasCompletion = false;
		
		yield return base.PlayStart();
	}
	
	protected override IEnumerator PlayEnd()
	{
		if (_wasCompletion && _playResult == PlayResults.None)
			_playResult = PlayResults.Completion;
		
		// This runs only when the down counter reads 1 after the play, no touchdown, interception
		// or safety happened, and no conversion attempt is underway. The two branches depend on
		// TurnOverOnDowns in opposite ways, so at most one of them runs.
		if(DownAndDistanceController.Instance.Down == 1
            && _playResult != PlayResults.Touchdown
            && _playResult != PlayResults.Interception
            && _playResult != PlayResults.Safety
            && ScoreKeeper_Base.Instance.ConvertMode == ScoreKeeper_Base.ConvertModes.None)
        {
			// The ball ended past where the play started and did not turn over on downs, so this
			// is a first down, not a change of possession.
			if (DownAndDistanceController.Instance.BallFieldPosition > _playStartPosition && !DownAndDistanceController.Instance.TurnOverOnDowns)
            {
				_playResult = PlayResults.FirstDown;
				
				// The wait delays the text and cameras, and because it suspends this coroutine,
				// the player reactions below also start after it.
				yield return new WaitForSeconds(reactionCamDelay);
				
				PanelController2.Instance.ShowFirstDownText();
				
				ScoreBoardCameraController.Instance.ShowRandomFieldCamerass();
				
				StartReactionCameraSequence(GameBallController_Base.Instance.BallCarrier,false);
			}
			if(DownAndDistanceController.Instance.TurnOverOnDowns)
            {
				_playResult = PlayResults.TuroverOnDowns;
				
				yield return new WaitForSeconds(reactionCamDelay);
				
				var availablePlayers = Team_Defense.Instance.AvailablePlayers();
				StartReactionCameraSequence(availablePlayers[Random.Range(0,availablePlayers.Count)],false);
				
				PanelController2.Instance.ShowFailedConversionText();
				
				ScoreBoardCameraController.Instance.ShowRandomFieldCamerass();
				
			}
		}
		
		// Once the result is known (on a first down or a turnover, after the reaction camera's delay), every player
		// on the field takes his reaction and goes to his reaction destination.
		var players = Team_Offense.Instance.AvailablePlayers();
		players.AddRange(Team_Defense.Instance.AvailablePlayers());
		foreach (FP_Controller_Base player in players)
			player.StartCoroutine(player.React(GetReaction(player), GetReactionDestination(player)));
	}
	
	protected override IEnumerator Score()
    {
		// A score always overrides whatever result was recorded earlier.
		_playResult = PlayResults.Touchdown;
		
		// The carrier is read before the wait, so the camera follows the player who scored even if
		// the ball changes hands during the 0.75 s.
		Transform ballCarrier = GameBallController_Base.Instance.BallCarrier.transform;
		
		yield return new WaitForSeconds(0.75f);
		
		if (reactionCameraRig!=null)
        {
            // This is true about one time in four.
            bool faceTowardsScoreboard = (Random.value > 0.75f) ? true : false;
            reactionCameraRig.GetComponent<ReactionCamera>().StartReactionSequence(ballCarrier,faceTowardsScoreboard);
		}
		
		ScoreBoardCameraController.Instance.ShowRandomScoreCamera();
		
		yield return base.Score();
	}
	protected override IEnumerator Catch(FP_Controller_Base ballCarrier)
	{
		// This method has no yield, so the flag is set as soon as it is called, not when the
		// returned enumerator is first stepped.
		if (ballCarrier.transform.tag == "OffensivePlayer")
			_wasCompletion = true;

		return base.Catch(ballCarrier);
	}

    protected override IEnumerator Intercepted(Football football)
	{
		if(_playResult == PlayResults.None)
        {
			_playResult = PlayResults.Interception;
			
			yield return new WaitForSeconds(reactionCamDelay);
			
			// The camera goes to the intercepting ball carrier or to the offense's QB, with equal
			// chance.
			if (Random.value > 0.5f) //Ball Carrier
            {
				StartReactionCameraSequence(GameBallController_Base.Instance.BallCarrier,false);
			}
            else
            {
				StartReactionCameraSequence(Team_Offense.Instance.QB,false);
			}
			
			PanelController2.Instance.ShowInterceptionText();
		}
		// The field camera is shown even when an earlier result made this hook skip the block
		// above.
		ScoreBoardCameraController.Instance.ShowRandomFieldCamerass();
		yield return base.Intercepted(football);
	}
	
	protected override IEnumerator Safety()
    {
		if(_playResult == PlayResults.None)
        {
			_playResult = PlayResults.Safety;
			
			yield return new WaitForSeconds(reactionCamDelay);
			
			var availablePlayers = Team_Defense.Instance.AvailablePlayers();
			var defensivePlayer = availablePlayers[Random.Range(0,availablePlayers.Count)];
			
			// Leaving here also skips the safety text and the field camera below.
			if (defensivePlayer == null)
				yield break;
			
			StartReactionCameraSequence(defensivePlayer,false);
			
			PanelController2.Instance.ShowSafetyText();
		}
		ScoreBoardCameraController.Instance.ShowRandomFieldCamerass();
		yield return null;
	}
	
	protected override IEnumerator Incomplete(Football football)
	{
		if(_playResult == PlayResults.None)
        {
			_playResult = PlayResults.Incomplete;

		}
		yield return base.Incomplete(football);
	}

    void StartReactionCameraSequence(FP_Controller_Base player, bool faceTowardsScoreboard)
    {
		// A missing rig or player makes this a silent no-op.
		if (reactionCameraRig!=null && player != null)
			reactionCameraRig.GetComponent<ReactionCamera>().StartReactionSequence(player.transform,faceTowardsScoreboard);
	}
}
