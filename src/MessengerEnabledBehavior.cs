/*
 * Turns the five static Messenger events into coroutine hooks. OnEnable subscribes the handlers
 * and OnDisable removes them. Each handler maps an enum value to a virtual IEnumerator, which Run
 * hands to StartCoroutine. A subclass can override a single hook and keep the dispatch, or
 * override a whole handler and replace the dispatch for that event group. Generic event arguments
 * arrive in an untyped ArrayList and are read by position, mostly through IntArg.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Base of every component that reacts to Messenger events. While enabled it is subscribed to the
/// five Messenger events, and each event value starts the coroutine hook of the same name
/// (KickOff starts KickOffStarted, UISelectPlayer starts SelectPlayer, CashPanelOpen/Closed start
/// CashPanelStatus). Values without a hook are ignored. Base hooks are empty coroutines.
/// </summary>
public class MessengerEnabledBehavior : MonoBehaviour
{
	#region Subscriptions

	/// <summary>
	/// An override that does not call base leaves the component unsubscribed, so none of its hooks
	/// will ever run.
	/// </summary>
	public virtual void OnEnable()
	{
		EnableEventSubscriptions();
	}

	/// <summary>
	/// Unsubscribing here matters because the Messenger events are static. Without it, their
	/// delegates would keep referencing this component and keep calling it after it is disabled.
	/// </summary>
	public virtual void OnDisable()
	{
		DisableEventSubscriptions();
	}

	/// <summary>
	/// Removes before adding, so a second call does not leave a handler subscribed twice.
	/// </summary>
	protected virtual void EnableEventSubscriptions()
	{
		// Removing a handler that was never added does nothing in C#, so this is harmless on the
		// first enable.
		DisableEventSubscriptions();
		Messenger.SceneEventOccurred += HandleSceneEventOccurred;
		Messenger.GameplayEventOccurred += HandleGameplayEventOccurred;
		Messenger.BallEventOccurred += HandleBallEventOccurred;
		Messenger.BallCarrierEventOccurred += HandleBallCarrierEventOccurred;
		Messenger.GenericEventOccurred += HandleGenericEventOccurred;
	}

	protected virtual void DisableEventSubscriptions()
	{
		Messenger.SceneEventOccurred -= HandleSceneEventOccurred;
		Messenger.GameplayEventOccurred -= HandleGameplayEventOccurred;
		Messenger.BallEventOccurred -= HandleBallEventOccurred;
		Messenger.BallCarrierEventOccurred -= HandleBallCarrierEventOccurred;
		Messenger.GenericEventOccurred -= HandleGenericEventOccurred;
	}

	protected void StopAll()
	{
		// StopAllCoroutines stops every coroutine on this behaviour, including ones a subclass
		// started itself, not only the hooks started by Run.
		StopAllCoroutines();
	}

	#endregion

	#region Dispatch

	private void Run(IEnumerator hook)
	{
		// An override may return null instead of an iterator. In that case nothing is started,
		// rather than passing null to StartCoroutine.
		if (hook != null)
			StartCoroutine(hook);
	}

	protected virtual void HandleSceneEventOccurred(Messenger.SceneEvents sceneEvent)
	{
		switch (sceneEvent)
		{
		case Messenger.SceneEvents.IntroStarted: Run(IntroStarted()); break;
		case Messenger.SceneEvents.GameStartedFromSS: Run(GameStartedFromSS()); break;
		case Messenger.SceneEvents.GameEndedFromSS: Run(GameEndedFromSS()); break;
		case Messenger.SceneEvents.GameQuit: Run(GameQuit()); break;
		}
	}

	protected virtual void HandleGameplayEventOccurred(Messenger.GameplayEvents gameplayEvent)
	{
		switch (gameplayEvent)
		{
		case Messenger.GameplayEvents.KickOff: Run(KickOffStarted()); break;
		case Messenger.GameplayEvents.PlaySelection: Run(PlaySelection()); break;
		case Messenger.GameplayEvents.PreSnapStart: Run(PreSnapStart()); break;
		case Messenger.GameplayEvents.PlayStart: Run(PlayStart()); break;
		case Messenger.GameplayEvents.PlayEnd: Run(PlayEnd()); break;
		case Messenger.GameplayEvents.GameOver: Run(GameOver()); break;
		case Messenger.GameplayEvents.Score: Run(Score()); break;
		case Messenger.GameplayEvents.TimeExpired: Run(TimeExpired()); break;
		case Messenger.GameplayEvents.PassRushStarted: Run(PassRushStarted()); break;
		case Messenger.GameplayEvents.TimeOut: Run(TimeOut()); break;
		case Messenger.GameplayEvents.SuddenDeathStarted: Run(SuddenDeathStarted()); break;
		case Messenger.GameplayEvents.ObjectiveCompleted: Run(ObjectiveCompleted()); break;
		case Messenger.GameplayEvents.Safety: Run(Safety()); break;
		}
	}

	/// <summary>
	/// The football argument goes to the hook exactly as the event supplies it. No null check is
	/// made here.
	/// </summary>
	protected virtual void HandleBallEventOccurred(Messenger.BallEvents ballEvent, Football football)
	{
		switch (ballEvent)
		{
		case Messenger.BallEvents.Snapped: Run(Snapped(football)); break;
		case Messenger.BallEvents.Passed: Run(Passed(football)); break;
		case Messenger.BallEvents.Incomplete: Run(Incomplete(football)); break;
		case Messenger.BallEvents.Intercepted: Run(Intercepted(football)); break;
		case Messenger.BallEvents.Tipped: Run(Tipped(football)); break;
		case Messenger.BallEvents.TargetHit: Run(TargetHit(football)); break;
		}
	}

	/// <summary>
	/// The ball carrier is forwarded unchecked, the same way the football is.
	/// </summary>
	protected virtual void HandleBallCarrierEventOccurred(Messenger.BallCarrierEvents ballCarrierEvent, FP_Controller_Base ballCarrier)
	{
		switch (ballCarrierEvent)
		{
		case Messenger.BallCarrierEvents.Tackled: Run(Tackled(ballCarrier)); break;
		case Messenger.BallCarrierEvents.Catch: Run(Catch(ballCarrier)); break;
		case Messenger.BallCarrierEvents.QBScramble: Run(QBScramble(ballCarrier)); break;
		case Messenger.BallCarrierEvents.Down: Run(Down(ballCarrier)); break;
		case Messenger.BallCarrierEvents.Dropped: Run(Dropped(ballCarrier)); break;
		case Messenger.BallCarrierEvents.HotRoute: Run(HotRoute(ballCarrier)); break;
		}
	}

	/// <summary>
	/// Arguments come from the list in the order the reporters add them: (upgrade, player) for
	/// upgrades, (player, type, reward reference) for rewards, (player, upgrade type) for selection.
	/// </summary>
	protected virtual void HandleGenericEventOccurred(Messenger.GenericEvents genericEvent, ArrayList objs)
	{
		switch (genericEvent)
		{
		// A missing list or a missing entry reaches SelectPlayer as 0, the same value as a real 0.
		case Messenger.GenericEvents.UISelectPlayer: Run(SelectPlayer(IntArg(objs, 0), IntArg(objs, 1))); break;
		case Messenger.GenericEvents.CashPanelOpen: Run(CashPanelStatus(true)); break;
		case Messenger.GenericEvents.CashPanelClosed: Run(CashPanelStatus(false)); break;
		case Messenger.GenericEvents.StartUpgrade: Run(StartUpgrade(IntArg(objs, 0), IntArg(objs, 1))); break;
		case Messenger.GenericEvents.ForceCompleteUpgrade: Run(ForceCompleteUpgrade(IntArg(objs, 0), IntArg(objs, 1))); break;
		case Messenger.GenericEvents.StartPlayUpgrade: Run(StartPlayUpgrade(IntArg(objs, 0))); break;
		case Messenger.GenericEvents.ForceCompletePlayUpgrade: Run(ForceCompletePlayUpgrade(IntArg(objs, 0))); break;
		case Messenger.GenericEvents.PlayerReward:
			// The reward type is read with "as", so a non-string value or a list shorter than two
			// entries gives null instead of throwing. The numbers still go through IntArg: a list
			// holding only 7 calls PlayerReward(7, null, 0).
			Run(PlayerReward(IntArg(objs, 0), objs != null && objs.Count > 1 ? objs[1] as string : null, IntArg(objs, 2)));
			break;
		}
	}

	private static int IntArg(ArrayList objs, int index)
	{
		// A null list, an index past the end and a null entry are all read as 0, so a hook cannot
		// tell an absent argument from a real 0.
		if (objs == null || objs.Count <= index || objs[index] == null)
			return 0;
		// Convert.ToInt32 accepts any IConvertible, including boxed longs, floats and numeric
		// strings. Fractions round to the nearest even integer, so 2.5 becomes 2. A non-numeric
		// string or an overflowing value throws, and the exception leaves the handler before any
		// hook starts.
		return Convert.ToInt32(objs[index]);
	}

	#endregion

	#region Scene hooks

	/// <summary>
	/// Every base hook only yields break, so Run starts a coroutine that ends at once. An event
	/// therefore does nothing until a subclass overrides its hook.
	/// </summary>
	protected virtual IEnumerator IntroStarted() { yield break; }
	protected virtual IEnumerator GameStartedFromSS() { yield break; }
	protected virtual IEnumerator GameEndedFromSS() { yield break; }
	protected virtual IEnumerator GameQuit() { yield break; }

	#endregion

	#region Gameplay hooks

	/// <summary>
	/// A gameplay hook runs once per event, so a hook still running when the same event fires again
	/// runs alongside the new one.
	/// </summary>
	protected virtual IEnumerator KickOffStarted() { yield break; }
	protected virtual IEnumerator PlaySelection() { yield break; }
	protected virtual IEnumerator PreSnapStart() { yield break; }
	protected virtual IEnumerator PlayStart() { yield break; }
	protected virtual IEnumerator PlayEnd() { yield break; }
	protected virtual IEnumerator GameOver() { yield break; }
	protected virtual IEnumerator Score() { yield break; }
	protected virtual IEnumerator TimeExpired() { yield break; }
	protected virtual IEnumerator PassRushStarted() { yield break; }
	protected virtual IEnumerator TimeOut() { yield break; }
	protected virtual IEnumerator SuddenDeathStarted() { yield break; }
	protected virtual IEnumerator ObjectiveCompleted() { yield break; }
	protected virtual IEnumerator Safety() { yield break; }

	#endregion

	#region Ball hooks

	/// <summary>
	/// Ball hooks receive the football that came with the event, so an override can act on that
	/// ball without looking it up.
	/// </summary>
	protected virtual IEnumerator Snapped(Football football) { yield break; }
	protected virtual IEnumerator Passed(Football football) { yield break; }
	protected virtual IEnumerator Incomplete(Football football) { yield break; }
	protected virtual IEnumerator Intercepted(Football football) { yield break; }
	protected virtual IEnumerator Tipped(Football football) { yield break; }
	protected virtual IEnumerator TargetHit(Football football) { yield break; }

	#endregion

	#region Ball carrier hooks

	/// <summary>
	/// Ball-carrier hooks receive the controller that came with the event.
	/// </summary>
	protected virtual IEnumerator Tackled(FP_Controller_Base ballCarrier) { yield break; }
	protected virtual IEnumerator Catch(FP_Controller_Base ballCarrier) { yield break; }
	protected virtual IEnumerator QBScramble(FP_Controller_Base ballCarrier) { yield break; }
	protected virtual IEnumerator Down(FP_Controller_Base ballCarrier) { yield break; }
	protected virtual IEnumerator Dropped(FP_Controller_Base ballCarrier) { yield break; }
	protected virtual IEnumerator HotRoute(FP_Controller_Base ballCarrier) { yield break; }

	#endregion

	#region Generic hooks

	/// <summary>
	/// SelectPlayer's arguments are list positions 0 and 1 of the UISelectPlayer event.
	/// </summary>
	protected virtual IEnumerator SelectPlayer(int playerID, int upgradeType) { yield break; }
	/// <summary>
	/// This one hook covers both cash panel events: it gets true for CashPanelOpen and false for
	/// CashPanelClosed.
	/// </summary>
	protected virtual IEnumerator CashPanelStatus(bool isOpen) { yield break; }
	/// <summary>
	/// The upgrade ID is taken from position 0 and the player from position 1.
	/// </summary>
	protected virtual IEnumerator StartUpgrade(int upgradeID, int player) { yield break; }
	protected virtual IEnumerator ForceCompleteUpgrade(int upgradeID, int player) { yield break; }
	/// <summary>
	/// Play upgrades carry only one argument, the play ID at position 0.
	/// </summary>
	protected virtual IEnumerator StartPlayUpgrade(int playID) { yield break; }
	protected virtual IEnumerator ForceCompletePlayUpgrade(int playID) { yield break; }
	/// <summary>
	/// sType is null whenever position 1 holds no string, so an override must handle a null type.
	/// </summary>
	protected virtual IEnumerator PlayerReward(int player, string sType, int nRewardRef) { yield break; }

	#endregion
}
