using UnityEngine;
using System.Collections;
using TMPro;

public class TargetScoreAction : MonoBehaviour {
	/// <summary>
	/// FadeTextOn controls if the text will fade on.
	/// </summary>
	public bool fadeTextOn = true;

	/// <summary>
	/// FadeTextOff controls if the text will fade off.
	/// </summary>
	public bool fadeTextOff = true;

	/// <summary>
	/// Assign a TextMesh Text.
	/// </summary>
	public TextMeshPro textMeshObj;
	/// <summary>
	/// Delay before the animation starts
	/// </summary>
	public float delayAction;

	/// <summary>
	/// Controls how fast the text fades on (if desired)
	/// </summary>
	public float fadeTextOnDuration;
	/// <summary>
	/// Controls the time after the initialized time that the text will begin its fade in animation.
	/// </summary>
	public float fadeTextOnDelay;

	/// <summary>
	/// Controls the fade out speed of the text if fade off is enabled.
	/// </summary>
	public float fadeTextOffDuration;
	/// <summary>
	/// Controls the wait time before the animaiton will begin the text's fade off animation.
	/// </summary>
	public float fadeTextOffDelay;

	/// <summary>
	/// _intialTextColor, holds the color of the initial text.
	/// </summary>
	private Color    _intialTextColor;
	/// <summary>
	/// _initialOutlineColor, holds the color of the initial outline.
	/// </summary>
	private Color    _initialOutlineColor;

	/// <summary>
	/// The value to keep text Z distabce from the main cam.
	/// </summary>
	public float    zDistFromCam;

	private bool _initialized;

	// Use this for initialization
	void Awake()
	{
		if (!_initialized)
		{
			_initialized = true;
			_intialTextColor    = textMeshObj.color;
			_initialOutlineColor = textMeshObj.outlineColor;
		}
	}

	IEnumerator Start()
	{
		yield return null;
	}

	public void ResetToInitialState()
	{
		// Before Awake has stored the colors there is nothing to restore.
		if (!_initialized) {
			return;
		}

		textMeshObj.color = _intialTextColor;
		// outlineColor takes a Color32, so the stored Color is converted.
		textMeshObj.outlineColor = (UnityEngine.Color32)_initialOutlineColor;
		// Lets components on children reset too, without an error if none listen.
		this.gameObject.BroadcastMessage("ResetMe", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Start this instance if actor comes enabled.
	/// </summary>
	void OnEnable()
	{
		// Runs on every enable, so each respawn from the pool replays the cycle.
		StartCoroutine(ActionLifeCycle());
	}

	/// <summary>
	/// Called when actor is disabled.
	/// Used to reset this actor to initial state.
	/// </summary>
	void OnDisable()
	{
		ResetToInitialState();
	}


	/// <summary>
	/// Sets the action text.
	/// </summary>
	/// <param name="scoreValue">Score value.</param>
	public void SetActionText(int scoreValue)
	{
		SetActionText(scoreValue.ToString());
	}

	/// <summary>
	/// Sets the action text.
	/// </summary>
	/// <param name="scoretext">Scoretext.</param>
	public void SetActionText(string scoretext)
	{
		textMeshObj.text         = scoretext;
	}

	/// <summary>
	/// Actions the life cycle.
	/// </summary>
	/// <returns>The life cycle.</returns>
	IEnumerator ActionLifeCycle()
	{
		// Waiting a frame lets text set just after enabling apply first.
		yield return null;

		var toColor = GT_Helpers.Color32toColor(textMeshObj.color);
		toColor.a   = 0.0f;

		// With fade-on, hidden before the delay so the text is never seen early.
		if (fadeTextOn)
		{
			textMeshObj.color =  toColor ;
		}

		// Zero or negative leaves the z position alone.
		if(zDistFromCam>0)
		{
			// This loop never ends on its own; stopping this behaviour's coroutines, as
			// deactivation does, ends it.
			StartCoroutine(MaintainZDistanceFromCam());
		}

		yield return new WaitForSeconds(delayAction);

		//begin associated animations - e.g. uv gradient scrolling on texture
		this.gameObject.BroadcastMessage("StartAnimationSequence");

		if (fadeTextOn)
		{
			yield return new WaitForSeconds(fadeTextOnDelay);
			toColor.a = 0.0f;
			// Fades from transparent up to the color captured in Awake.
			yield return StartCoroutine(ChangeTextColor(toColor, _intialTextColor, fadeTextOnDuration));
		}

		if (fadeTextOff)
		{
			yield return new WaitForSeconds(fadeTextOffDelay);
			// Fades out from whatever color the text has now.
			toColor       = GT_Helpers.Color32toColor(textMeshObj.color);
			var fromColor = toColor;
			toColor.a     = 0.0f;
			yield return StartCoroutine(ChangeTextColor(fromColor, toColor, fadeTextOffDuration));
		}

		// Despawning normally deactivates the object, which triggers OnDisable and the color
		// reset.
		PathologicalGames.PoolManager.Pools["ActionSpawnPool"].Despawn(this.transform);
		yield return null;
	}

	/// <summary>
	/// Maintains the Z distance from cam.
	/// </summary>
	/// <returns>The Z distance from cam.</returns>
	IEnumerator MaintainZDistanceFromCam()
	{
		while (true)
		{
			if(Camera.main!=null)
			{
				// Keeps x and y; e.g. camera z -10 with offset 4 gives z -6.
				this.transform.position =
					new Vector3(this.transform.position.x,
					            this.transform.position.y,
					            Camera.main.transform.position.z + zDistFromCam);
			}

			yield return null;
		}

	}

	/// <summary>
	/// Changes the color of the text.
	/// </summary>
	/// <returns>The text color.</returns>
	/// <param name="fromColor">From color.</param>
	/// <param name="destColor">Destination color.</param>
	/// <param name="duration">Duration.</param>
	IEnumerator ChangeTextColor(Color fromColor, Color destColor, float duration)
	{
		// Covers duration seconds, e.g. 0.5 s is about 30 frames at 60 fps; zero finishes after
		// one frame.
		for (var t = 0.0f; t < 1.0f; t += Time.deltaTime / duration)
		{   textMeshObj.color = Color.Lerp(fromColor, destColor, t);
			yield return null;
		}

		// The loop can stop short of 1, so the exact end color is set.
		textMeshObj.color = destColor;
	}
}
