/*
 * Tracks the football in play, its status and its carrier through game messages. PreSnapStart
 * clears the status and carrier and despawns every object tagged Football. Snapped gives the ball
 * to the offense's QB, Passed records the thrown football, and Catch or QBScramble hand it to the
 * offense with the new carrier. Event subscriptions follow the component's enable state.
 */
using UnityEngine;
using System.Collections;

public class GameBallController_Base : MessengerEnabledBehavior
{

    #region PropertiesEnums
    public enum GameBallStatuses
    {
        None,
        QBPass,
        InAir,
        Tipped,
        CaughtByOffense,
        CaughtByDefense
    }
    #endregion

    #region PropertiesMemberVariables
    static GameBallController_Base _instance;
    FP_Controller_Base _ballCarrier;
    GameBallStatuses _ballStatus;

    protected Football _football;
    #endregion

    #region PropertiesPublicGetSet
    public Football ActiveBall
    {
        get { return _football; }
    }

    public GameBallStatuses BallStatus
    {
        get { return _ballStatus; }
        set { _ballStatus = value; }
    }

    public FP_Controller_Base BallCarrier
    {
        get { return _ballCarrier; }
        set { _ballCarrier = value; }
    }

    /// <summary>
    /// The base class has no ball count: it always reads -1 and only logs on writes.
    /// GameBallController_MiniGame overrides this property.
    /// </summary>
    public virtual int BallsRemaining
    {
        get
        {
            return -1;
        }
        set
        {
            Debug.Log("Should not be using " + value.ToString());
        }
    }

    public virtual void ReportBonusBalls(int ballBonus)
    {
        
    }
    #endregion

    #region LifeCycleMethods
    void Start()
    {
        BallCarrier = null;
    }

    public override void OnEnable()
    {
        EnableEventSubscriptions();
    }

    public override void OnDisable()
    {
        DisableEventSubscriptions();
    }
    #endregion

    #region Overridden Virtual Methods
    protected override IEnumerator Passed(Football football)
    {        
        _football = football;
        yield return null;
    }

    protected override IEnumerator Catch(FP_Controller_Base ballCarrier)
    {
        BallStatus = GameBallStatuses.CaughtByOffense;
        BallCarrier = ballCarrier;

        yield return null;
    }

    protected override IEnumerator Snapped(Football football)
    {
        // The base handler runs first; the status and carrier are set after it finishes.
        yield return base.Snapped(football);
        BallStatus = GameBallStatuses.QBPass;
        BallCarrier = Team_Offense.Instance.QB;
    }

    protected override IEnumerator QBScramble(FP_Controller_Base ballCarrier)
    {
        BallStatus = GameBallStatuses.CaughtByOffense;
        BallCarrier = ballCarrier;

        yield return null;
    }

    protected override IEnumerator PassRushStarted()
    {
        yield return null;
    }

    protected override IEnumerator PreSnapStart()
    {
        yield return base.PreSnapStart();

        BallStatus = GameBallStatuses.None;
        BallCarrier = null;
        // Every tagged object with a Football component is despawned, so each play starts without
        // leftover balls.
        GameObject[] footballs = GameObject.FindGameObjectsWithTag("Football");
        foreach (GameObject footballGO in footballs)
        {
            Football football = footballGO.GetComponent<Football>();
            if (football != null)
            {
                football.Despawn();
            }
        }
    }
    #endregion


    #region PropertiesSingleton
    public static GameBallController_Base Instance
    {
        get
        {
            if (!_instance)
            {
                // First we try to find any active instances of this, in the event that there
                // are any active instances, we pull one of them and set it to our _instance
                GameBallController_Base[] managers = FindObjectsOfType(typeof(GameBallController_Base)) as GameBallController_Base[];

                if (managers.Length > 0)
                {
                    _instance = managers[0];
                }
            }
            if (_instance == null) // If our instance is stil null, then we add it to the scene manually.
            {
                // Unlike the other singletons, this one reuses an existing "__GameplayControllers"
                // object found by name and creates one only if none exists.
                GameObject gameManagerControllerParent = GameObject.Find("__GameplayControllers");

                if (gameManagerControllerParent == null)
                {
                    gameManagerControllerParent = new GameObject();
                    gameManagerControllerParent.name = ("__GameplayControllers");
                }

                _instance = gameManagerControllerParent.AddComponent<GameBallController_Base>();

            }

            return _instance;
        }
    }
    #endregion
}
