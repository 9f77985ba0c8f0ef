using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//This class is used to handle the instance when players compete for the catch on
//contested passes (All non-interceptions currently go through this class)

public class CatchDecider : MessengerEnabledBehavior
{
    /// <summary>
    /// Reuses the first CatchDecider already in the scene; otherwise adds one to the
    /// "__GameplayControllers" object, creating that object if none exists.
    /// </summary>
    static CatchDecider _instance;
    public static CatchDecider Instance
    {
        get
        {
            if (!_instance) //Did the play then scrimmage instantiate it already?
            {
                CatchDecider[] catchDeciders = FindObjectsOfType(typeof(CatchDecider)) as CatchDecider[];
                if (catchDeciders.Length > 0)
                {
                    _instance = catchDeciders[0];
                }
            }
            if (_instance == null) //Was it not instantiated already?
            {
                GameObject go = GameObject.Find("__GameplayControllers");
                if (go == null)
                {
                    go = new GameObject();
                    go.name = "__GameplayControllers";
                }

                _instance = go.AddComponent<CatchDecider>();
            }
            return _instance;
        }
    }

    void Awake()
    {
        // Every catch path reads or clears this list, so it must exist before the first catch
        // call, even one in the frame the component is added.
        _competingPlayersList = new List<FP_Controller_Base>();
    }

    /// <summary>
    /// The first player to touch the ball opens the catch. That player either drops it at once, or
    /// holds it in the hands for _catchTimeThreshold seconds. A different player arriving in that
    /// window is added and settles the ball through CatchBattle.
    /// </summary>
    public void AddPlayerToCompetingPlayers(FP_Controller_Base player, Football football)
    {
		//Is this the first player to attempt a catch?
		if (_competingPlayersList.Count < 1)
		{
			// Clears any leftover competitors before this player becomes entry 0, which
			// CatchBattle treats as player A. The tip count runs on until the next snap.
			ResetCatch();
			_competingPlayersList.Add(player);
			_catchStartTime = Time.time;
			_football = football;
			
			//Check to see if this player drops the ball
			if (BallDropped(player, 1.0f))
			{
				//Does this player have the ball in their possession?
				if (player.tag == "OffensivePlayer")
				{
					//We need to do different things for offense dropped pass
					ActionEventController.Instance.StartPassDropped(player);
					// The ball-carrier drop event is only reported for an offensive player; a
					// defender's miss counts as a tip.
					Messenger.ReportBallCarrierEvent(Messenger.BallCarrierEvents.Dropped, player);
				}
				else
				{
					ActionEventController.Instance.StartPassTipped(player);
				}
				
				TipFootball();
			}
			else//If the player catches it
			{
				//Put the football where the hands are
				Transform handTransform = player.HandTransform();
				// Started by name so the StopCoroutine call below can cancel it when a second
				// player contests.
				StartCoroutine("TrackFootballInHandPosition", handTransform);
				//Time to run with it
				if (player.tag == "OffensivePlayer" && player.CurrentState != FP_Controller_Base.PlayerStates.DiveCatch && player.CurrentState != FP_Controller_Base.PlayerStates.DiveReceptionEndPlay)
				{
					// Dive-catch states are left alone so their own animation and end-of-play
					// handling can run.
					player.CurrentState = FP_Controller_Base.PlayerStates.RunToEndzone;
				} 
			}
		}
		else
		{
            // Cannot compete against yourself
            if (player.GetInstanceID() == _competingPlayersList[0].GetInstanceID())
            {
                // A repeat call from the first player is ignored, so one player can never contest
                // their own catch.
                return;
            }
			//Check to see if another competing player has already caught the ball before making this decision
			_competingPlayersList.Add(player);
			// Stops the hand tracking first, or the coroutine would still award the ball to player
			// A when the window ends.
			StopCoroutine("TrackFootballInHandPosition");
			CatchBattle();
		}
    }

    /// <summary>
    /// Two rolls decide the ball. With Catch A=80 and B=60, the first roll gives A 80*1.25/140 ≈
    /// 0.71. A stronger A can push this above 1, so A always wins that roll. If both Catch values
    /// are 0 the ratio is NaN, the comparison fails and B wins.
    /// </summary>
    void CatchBattle()
    {
        //If no one else was contesting the ball then it is a catch
        if (_competingPlayersList.Count == 1)
        {
            ballCaught(_competingPlayersList[0]);
            return;
        }

        //Who has better catch rating?
        //	First competing player = A
        //	Second competing player = B
        //**********
        FP_Controller_Base playerA = _competingPlayersList[0];
        FP_Controller_Base playerB = _competingPlayersList[1];
        FP_Controller_Base winnerZero = null; //Winner of zero catch
        FP_Controller_Base loserZero = null; //Loser of zero catch

        //Apply Catch Modifier to First Competing Player
        float playerAModifier = 1.25f; //25% better catch chance for first competing player
        float playerACatch = playerA.Attributes.Catch * playerAModifier;

        float zeroChance = (playerACatch / (playerA.Attributes.Catch + playerB.Attributes.Catch)); //New Player A/(Player A + Player B)
        float rand = Random.value;
        if (rand < zeroChance)
        {
            winnerZero = playerA;
            loserZero = playerB;
        }
        else
        {
            winnerZero = playerB;
            loserZero = playerA;
        }
        
        // Apply catch value
        float winnerZeroCatch = winnerZero.Attributes.Strength + winnerZero.Attributes.Catch;        

        float loserZeroCatchValue = loserZero.Attributes.Strength + loserZero.Attributes.Catch;
        
        
        //Calculate catchWinningChance
        float catchWinningChance = winnerZeroCatch / (winnerZeroCatch + loserZeroCatchValue);
        // Second roll: Strength+Catch of the first-roll winner against the loser. For example, 150
        // against 120 gives 150/270 ≈ 0.56; a draw above that breaks the pass up. The break-up is
        // credited to B when A is on offense, otherwise to A.
        rand = Random.value;

        //Check to see if player who starts the contested with the ball loses
        if (rand > catchWinningChance)
        {
            //Pass is broken up
            ActionEventController.Instance.StartPassBrokenUp(playerA.tag == "OffensivePlayer" ? playerB : playerA);
            BreakUpPass();
            Messenger.ReportBallCarrierEvent(Messenger.BallCarrierEvents.Dropped, playerA);

        }
        else
        {
            //Check to see if first player controls ball 
            if (winnerZero.GetInstanceID() == playerA.GetInstanceID())
            {
                //Player A controls ball
                ballCaught(playerA);
            }  
            else
            {
                //Player B controls ball
                float playerDistanceA = Vector3.Distance(playerA.transform.position, _football.transform.position);
                float playerDistanceB = Vector3.Distance(playerB.transform.position, _football.transform.position);
                // If B is not closer to the ball than A, the drop draw is scaled by 0.4. With a
                // 0.2 drop chance, B drops 20% of the time when closer and 50% when not.
                float playerAPositionDropModifier = playerDistanceB < playerDistanceA ? 1.0f : 0.40f;
                if (BallDropped(playerB, playerAPositionDropModifier))
                {
                    ActionEventController.Instance.StartPassBrokenUp(playerB.tag == "OffensivePlayer" ? playerA : playerB);
                    TipFootball();
                }
                else
                {
                    ballCaught(playerB);
                }
            }
        }


    }

    /// <summary>
    /// Every competitor's hand football is removed before the winner gets one, so only one is ever
    /// shown.
    /// </summary>
    void ballCaught(FP_Controller_Base winningPlayer)
    {
        foreach (FP_Controller_Base player in _competingPlayersList)
        {
            //remove all football in hand transforms for competing players
            player.DespawnFootballInHand();
        }

        //Set winning player to have the football
        winningPlayer.SpawnFootballInHand();
        //Set winning player states
        winningPlayer.CaughtPass();
        _football.BallIsLive = false;
        
		if (_football != null) {
			_football.Despawn ();
            _football = null;
		}
    }



    /// <summary>
    /// Returns true when the player drops the ball. Catch mode never drops. Drop mode drops once,
    /// then falls back to Weighted.
    /// </summary>
    bool BallDropped(FP_Controller_Base player, float positionDropModifier)
    {
        //Override for catch modes
        if (Settings.Instance.CatchMode == Settings.CatchingModes.Catch)
        {
            return false;
        }
        else if (Settings.Instance.CatchMode == Settings.CatchingModes.Drop)
        {
            Settings.Instance.CatchMode = Settings.CatchingModes.Weighted;
            return true;
        }
        //Calculate ball drop chance
        float dropChance = (GT_Helpers.RangeValue(dropPassRangeMin, dropPassRangeMax, 100.0f - player.Attributes.Catch) + dropPassRangeMin) * 0.01f;
        // The drop range is turned into a fraction (times 0.01). A dive catch then multiplies it
        // by 1.5.
        if (player.CurrentState == FP_Controller_Base.PlayerStates.DiveCatch)
        {
            dropChance = dropChance * 1.5f;
        }
        if (player.transform.tag == "DefensivePlayer")
        {
            float dropMultiplier = 1.10f; //Increased difficulty and realism has shown this should be less 
            // Defenders use the difficulty multiplier times a further 1.10.
            dropChance = dropChance * DifficultyController.Instance.defenderDropMultiplier * dropMultiplier;

            if (player.transform.position.z < DownAndDistanceController.Instance.LineOfScrimmage)
            {
                // A defender behind the line of scrimmage gets a flat 0.95, replacing everything
                // computed above.
                dropChance = 0.95f;
            }
        }

        //Final calculation
        float f = Random.value * positionDropModifier;
        // In tutorial mode the ball is never dropped, whatever the roll.
        if (SceneScript_Base.Instance.tutorialMode)
        {
            return false;
        }
        if (f < dropChance)
        {
            return true;
        }
        return false;
    }

    //Just for testing if needed
    void TempCatchOverride(Football football, FP_Controller_Base player)
    {
        player.CaughtPass();
        player.SpawnFootballInHand();
        Destroy(football.gameObject);
    }

    /// <summary>
    /// Sends the ball loose again with a random impulse and torque, then clears the catch.
    /// </summary>
    void TipFootball()
    {
        _tipCount++;
        ReactivateFootball();
        // The ball is reactivated first because a kinematic rigidbody ignores AddRelativeForce.
        Rigidbody ballRigidBody = _football.GetComponent<Rigidbody>();
        if (ballRigidBody != null)
        {
            float forceX = 0.0f;
            float forceY = 0.0f;
            float forceZ = 0.0f;

            if (_tipCount == 1)
            {
                forceX = Random.Range(-5.0f, 5.0f);
                forceY = Random.Range(-0.5f, 6.5f);
                // The z impulse opposes the ball's current z velocity, at up to its full size here
                // and up to a fifth of it in the other branch.
                forceZ = Random.Range(0.0f, 1.0f) * -ballRigidBody.velocity.z;
            }
            else //Second tip
            {
                forceX = Random.Range(-4.0f, 4.0f);
                forceY = Random.Range(-1.0f, 2.0f);
                forceZ = Random.Range(0.0f, 0.2f) * -ballRigidBody.velocity.z;
            }

            ballRigidBody.AddRelativeTorque(Random.Range(-100.0f, 100.0f), Random.Range(-300.0f, 300.0f), Random.Range(-20.0f, 20.0f), ForceMode.Impulse);
            ballRigidBody.AddRelativeForce(forceX, forceY, forceZ, ForceMode.Impulse);
        }

        //Play the tipping sound
        AudioController.Play("Tackle", _football.transform);

        // Must run before ResetCatch, which empties the list.
        _competingPlayersList[0].CurrentState = FP_Controller_Base.PlayerStates.ChaseBall;
        _football.IsTipped = true;

        Messenger.ReportBallEvent(Messenger.BallEvents.Tipped, _football);

        ResetCatch();
    }

    /// <summary>
    /// While the ball is held it is hidden, made a trigger and made kinematic, so physics does not
    /// fight the per-frame move to the hand.
    /// </summary>
    void DeactivateFootball()
    {
        _football.transform.Find("FootballZTransform/FootballMesh").GetComponent<MeshRenderer>().enabled = false;
        _football.GetComponent<MeshCollider>().isTrigger = true;
        _football.GetComponent<Rigidbody>().isKinematic = true;
    }
    /// <summary>
    /// Hand footballs are removed first so the live ball and a held copy are never visible
    /// together.
    /// </summary>
    void ReactivateFootball()
    {
        foreach (FP_Controller_Base player in _competingPlayersList)
        {
            //Make sure to remove football from hand of player who was holding it before reactivating
            player.DespawnFootballInHand();
        }
        if (_football != null)
        {
            _football.transform.Find("FootballZTransform/FootballMesh").GetComponent<MeshRenderer>().enabled = true;
            _football.GetComponent<Rigidbody>().isKinematic = false;
            _football.GetComponent<MeshCollider>().isTrigger = false;
            _football.BallIsLive = true;
        }
    }

    void BreakUpPass()
    {
        TipFootball();
        
    }

    //This functions is called when one player has already possessed the ball and has not lost it to the other players
    IEnumerator TrackFootballInHandPosition(Transform handPosition)
    {
        //Deactivation the football while it is in the hand
        DeactivateFootball();

        // Pins the ball to the hand each frame until 0.15 s after the first touch. If the ball is
        // still set when the loop ends, it goes to competitor 0.
        _usePlayersHandPosForFootball = true;

        while (_usePlayersHandPosForFootball)
        {
            _football.transform.position = handPosition.position;
            //Wait to see if other players are catching the ball
            if (Time.time - _catchStartTime > _catchTimeThreshold)
                _usePlayersHandPosForFootball = false;

            yield return null;
        }

        //Check to see if the football is still in the air before reactivating
        //Football Controller will set the football to null if the play died
        if (_football != null)
        {
            ballCaught(_competingPlayersList[0]);
 
        }

        ResetCatch();
    }

    void ResetCatch()
    {
        _competingPlayersList.Clear();
        _usePlayersHandPosForFootball = false;
    }

    /// <summary>
    /// Waits one frame, then clears any catch and tip count left over from the last play.
    /// </summary>
    protected override IEnumerator PreSnapStart()
    {
        yield return null;
        _tipCount = 0;
        ResetCatch();
    }

    float _catchTimeThreshold = 0.15f; /// The amount of time in seconds that players catch the football if not contested
    float _catchStartTime;
    Football _football;
    bool _usePlayersHandPosForFootball;
    int _tipCount;
    /// <summary>
    /// Drop-chance bounds, in percent before the 0.01 scaling.
    /// </summary>
    float dropPassRangeMin = 3.0f;
    float dropPassRangeMax = 20.0f;
    List<FP_Controller_Base> _competingPlayersList;

    public Vector3 tipPower;
}
