/*
 * Shows on-field and on-screen action text for gameplay events. Score popups and ball-event labels
 * are spawned from the "ActionSpawnPool" pool and placed at a world position. Player-based labels
 * and the touchdown, sudden-death and time-out texts are handed to PanelController2. The
 * overridden coroutines are the base class's event hooks, and a lazily resolved singleton gives
 * other code one shared instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

public class ActionEventController : MessengerEnabledBehavior {
	
	/// <summary>
	/// Not read by any code in this class.
	/// </summary>
	public GameObject actionTextPrefab;
	/// <summary>
	/// Filled in by Start when left unassigned in the inspector.
	/// </summary>
	public GameObject onScreenAnimatedGroup;
	public GameObject targetScorePrefab;
	
	private static ActionEventController _instance;
	
	void Start () {
		// Only looks the group up when none was assigned, so an inspector reference always wins.
		if (onScreenAnimatedGroup == null) {
			onScreenAnimatedGroup = GT_Helpers.FindInactiveObject ("UI Root", "Panel-ActionText");
		}
	}
	
	void Update () {
	
	}
	
	/// <summary>
	/// Returns the first ActionEventController found in the scene. If there is none, it makes a new
	/// "__GameplayControllers" object and adds one, so callers never get null. This creates a new
	/// container object each time rather than reusing an existing one by name.
	/// </summary>
	public static ActionEventController Instance {
		get {
			if(!_instance) {
				ActionEventController[] objs = FindObjectsOfType(typeof(ActionEventController)) as ActionEventController[];
				if (objs.Length > 0) {
					_instance = objs[0];
				}
			}
			if (!_instance) {
				var container = new GameObject();
				_instance = container.AddComponent<ActionEventController>();
				container.name = "__GameplayControllers";
			}
			return _instance;
		}
	}
	
	public void ShowTargetHitScore (int scoreVal, Vector3 spawnLocation) {
		StartCoroutine(ShowTargetHitScore_CR(scoreVal, spawnLocation));
	}

	/// <summary>
	/// A zero score ends the coroutine before anything is spawned, so no "0" popup appears.
	/// </summary>
	private IEnumerator ShowTargetHitScore_CR (int scoreVal, Vector3 spawnLocation) {
		if (scoreVal == 0) {
			yield break;
		}

		Transform t = PoolManager.Pools["ActionSpawnPool"].Spawn("TargetScoreActionPrefab");
		// DontRequireReceiver lets a pooled object without a SetActionText handler be spawned
		// without a runtime error.
		t.SendMessage("SetActionText", scoreVal, SendMessageOptions.DontRequireReceiver);
		t.position = spawnLocation;
		yield return null;
	}

	protected override IEnumerator Catch(FP_Controller_Base ballCarrier) {

        yield return null;
	}
	
	/// <summary>
	/// Used by the Football overloads: the label goes exactly at the ball's position, with no
	/// height offset.
	/// </summary>
	private void StartActionText (Vector3 textPos, string message) {
		Transform t = PoolManager.Pools["ActionSpawnPool"].Spawn("FieldActionPrefab");
		t.SendMessage("SetActionText", message, SendMessageOptions.DontRequireReceiver);
		t.position = textPos;
	}
	
	public void StartPassTipped (FP_Controller_Base player) {
		// The 1.4 upward offset puts the label above the player's position, not at their feet.
		PanelController2.Instance.OpenAndShowActionText("TIPPED!", player.transform.position + new Vector3(0.0f, 1.4f, 0.0f));
	}
	
	public void StartPassTipped (Football football) {
		StartActionText(football.transform.position, "TIPPED!");
	}
	
	public void StartPassDropped (FP_Controller_Base player) {
		PanelController2.Instance.OpenAndShowActionText("DROPPED!", player.transform.position + new Vector3(0.0f, 1.4f, 0.0f));
	}
	
	public void StartPassDropped (Football football) {
		StartActionText(football.transform.position, "DROPPED!");
	}
	
	public void StartPassBrokenUp (FP_Controller_Base player) {
		PanelController2.Instance.OpenAndShowActionText("BROKEN-UP!", player.transform.position + new Vector3(0.0f, 1.4f, 0.0f));
	}
	
	public void StartPassBrokenUp (Football football) {
		StartActionText(football.transform.position, "BROKEN-UP!");
	}
	
	public void StartGetTrucked (FP_Controller_Base player) {
		PanelController2.Instance.OpenAndShowActionText("TRUCKED!!!", player.transform.position + new Vector3(0.0f, 1.4f, 0.0f));
	}

	protected override IEnumerator Tipped(Football football) {
		yield return null;
	}

	protected override IEnumerator Intercepted(Football football) {
		yield return null;
	}

	protected override IEnumerator Score () {

		PanelController2.Instance.ShowTouchdownText();

        yield return null;
	}
	
	/// <summary>
	/// Unlike the other hooks, this one also runs the base class's coroutine after showing its
	/// text.
	/// </summary>
	protected override IEnumerator SuddenDeathStarted() {
		PanelController2.Instance.ShowSuddenDeathText();
		yield return base.SuddenDeathStarted();
	}
	
	protected override IEnumerator TimeOut() {
		PanelController2.Instance.ShowTimeOutText();
		yield return null;
	}
	
	public void ShowFinishGameText () {
		StartCoroutine(ShowOnScreenText("TouchdownText", "WELSARIX HALL OF FAME CHAMPION!!!"));
		
	}
	
	private IEnumerator ShowOnScreenText (string animToPlay, string textLabelMessage) {
		yield break;
		
	}
}
