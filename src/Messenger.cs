/*
 * Acts as a static event hub. Each category (scene, gameplay, ball, tutorial, ball carrier and
 * generic) has a delegate type, a static event, an enum of event kinds and a Report method. That
 * method calls the subscribers synchronously and does nothing when there are none. Because the
 * events are static, subscriptions belong to the class, not to any Messenger instance, so
 * subscribers must remove themselves. Generic events carry their payload in an ArrayList. The
 * Instance property finds, reuses or creates a Messenger component.
 */
using UnityEngine;
using System.Collections;
using System;

public class Messenger : MonoBehaviour {
	
	private static Messenger _instance;
#region Scene Event ---
	public delegate void SceneEvent(SceneEvents sceneEvent);
	public static event SceneEvent SceneEventOccurred;
	
	public enum SceneEvents
	{
		IntroStarted,
		InstructionsStarted,
		GameStartedFromSS,
		GameEndedFromSS,
		GameSummaryStarted,
		GameQuit
	}
	
	public static void ReportSceneEvent(SceneEvents sceneEvent)
	{
		// The null check is required because raising an event that has no subscribers throws a
		// NullReferenceException.
		if (SceneEventOccurred != null)
			SceneEventOccurred(sceneEvent);
	}
	
	public static void ShowSceneCountInvocationCount()
	{
		if (SceneEventOccurred == null)
		{
			Debug.Log("Scene Event Is Empty");
		} else 
		{
			// A debug aid that logs how many handlers are subscribed and counts any null entries
			// in the invocation list.
			Debug.Log ("Invocation Length" + SceneEventOccurred.GetInvocationList().Length);
			
			int nullCount = 0;
			
			foreach (Delegate del in SceneEventOccurred.GetInvocationList()) 
			{
				if (del == null) nullCount++;
			}
			
			Debug.Log("NumNulls: " + nullCount);
			
		}
	}
#endregion

#region Gameplay Event
	public delegate void GameplayEvent(GameplayEvents gameplayEvent);
	public static event GameplayEvent GameplayEventOccurred;
	
	public enum GameplayEvents
	{
		KickOff,
		PlaySelection,
		PreSnapStart,
		PlayStart,
		PlayEnd,
		GameOver,
		Score,
		TurnOverOnDowns,
		TimeExpired,
		PassRushStarted,
		TimeOut,
		SuddenDeathStarted,
		ObjectiveCompleted,
		Safety
	}
	
	public static void ReportGameplayEvent(GameplayEvents gamePlayEvent)
	{
		if (GameplayEventOccurred != null)
			GameplayEventOccurred(gamePlayEvent);
	}
#endregion
#region Ball Event

	/// <summary>
	/// Handlers can receive a null football; for example, the menu controller reports Snapped with
	/// null.
	/// </summary>
	public delegate void BallEvent(BallEvents ballEvent, Football football);
	public static event BallEvent BallEventOccurred;
	
	public enum BallEvents
	{
		Idle,
		Snapped,
		Passed,
		Incomplete,
		Intercepted,
		Tipped,
		TargetHit
	}
	
	public static void ReportBallEvent(BallEvents ballEvent, Football football)
	{
		
		if (BallEventOccurred != null)
			BallEventOccurred(ballEvent, football);
	}


#endregion
#region Tutorial Event
	public delegate void TutorialEvent(TutorialEvents tutorialEvent, Football football, FP_Controller_Base player);
	/// <summary>
	/// TutorialEvenOccurred is the event name that subscribers must use as spelled.
	/// </summary>
	public static event TutorialEvent TutorialEvenOccurred;
	
	public enum TutorialEvents
	{
		BulletPass,
		Dive,
		SwipeJukeLeft,
		SwipeJukeRight,
		SwipeSpinLeft,
		SwipeSpinRight,
		SwipeJump,
		SwipeTruck,
		Turbo,
		Joystick
	}
	
	public static void ReportTutorialEvent(TutorialEvents tutorialEvent, Football football, FP_Controller_Base player)
	{
		if (TutorialEvenOccurred != null)
			TutorialEvenOccurred(tutorialEvent, football, player);
	}

	

#endregion
	//Ball Carrier Event
	#region Ball Carrier Event
	public delegate void BallCarrierEvent(BallCarrierEvents ballCarrierEvent, FP_Controller_Base ballCarrier);
	public static event BallCarrierEvent BallCarrierEventOccurred;
	
	public enum BallCarrierEvents
	{
		Idle,
		Retargeting,
		Tackled,
		Scored,
		Catch,
		QBScramble,
		Down,
		Dropped,
		HotRoute
	}
	
	public static void ReportBallCarrierEvent(BallCarrierEvents ballCarrierEvent, FP_Controller_Base ballCarrier)
	{
		if (BallCarrierEventOccurred != null)
			BallCarrierEventOccurred(ballCarrierEvent, ballCarrier);
	}
#endregion	

	public enum PlayerEvents
	{
		ChangedDirection,
		CaughtBall,
		Retargeted
	}

	// Generic Event
	#region Generic Event
	public delegate void GenericEvent(GenericEvents genericEvent, ArrayList objs);
	public static event GenericEvent GenericEventOccurred;
	
		
	public enum GenericEvents
	{
		ShowNotifications,
		HideNotifications,
		ShowIOSNotifications,
		HideIOSNotifications,
        Notification,
        PersonalNotification,
        StartPlayUpgrade,
        ForceCompletePlayUpgrade,
        UpdatePlayUpgradeStatus,

        StartUpgrade,
        ForceCompleteUpgrade,
        UpdateUpgradeStatus,

        UpgradeComplete,

        AccountBalanceChanged,
        CareerBalanceChanged,
        UISelectPlayer,

        PlayerReward,
        CashPanelOpen,
        CashPanelClosed,
        NotEnoughEnergy,
	}
	
	/// <summary>
	/// This overload passes null, not an empty list, so handlers must check objs before reading it.
	/// </summary>
	public static void ReportGenericEvent(GenericEvents genericEvent)
	{
		if (GenericEventOccurred != null)
			GenericEventOccurred(genericEvent, null);
	}

    public static void ReportGenericEvent(GenericEvents genericEvent, ArrayList objs)
    {
        if (GenericEventOccurred != null)
            GenericEventOccurred(genericEvent, objs);
    }

    /// <summary>
    /// Wraps one value in a new single-item list. For example, ReportNotification("Saved") gives
    /// handlers a list whose only element is "Saved". Value types are boxed when added.
    /// </summary>
    public static void ReportGenericEvent<T>(GenericEvents genericEvent, T obj)
    {
        if (GenericEventOccurred != null)
        {
            // The list is built only when there is at least one subscriber, so a report with no
            // listeners allocates nothing.
            ArrayList arrayList = new ArrayList();
            arrayList.Add(obj);
            GenericEventOccurred(genericEvent, arrayList);
        }
    }

    public static void ReportNotification(string msg)
    {
        ReportGenericEvent<string>(GenericEvents.Notification, msg);
    }
	
	public static Messenger Instance
	{
		get
		{
		    if (!_instance)
		    {
		        // check if a Messenger is already available in the scene graph
		        Messenger[] controllers = FindObjectsOfType(typeof(Messenger)) as Messenger[];
		        if (controllers.Length > 0)
		        {
		            // set _instance to the found object
		            _instance = controllers[0];
		        } 
				else
				{
					// When no Messenger exists, it reuses an object already named "__Messenger" if
					// there is one, and adds the component there; otherwise it creates that
					// object.
					GameObject go = GameObject.Find("__Messenger");
					if (go == null) 
					{
						go = new GameObject();
						go.name = "__Messenger";
					}
					_instance = go.AddComponent<Messenger>();
				}
		    }
		
			return _instance;
		}
	}
	#endregion

    void Awake()
    {   
        PlayerPrefs.SetInt("MyInt", 8);
        PlayerPrefs.GetInt("MyInt");
    }

    void OnDestroy()
    {
    }
}
