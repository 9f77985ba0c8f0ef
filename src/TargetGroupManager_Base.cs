using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Root of a spawned mini-game target or bonus. A football (or a blast) that hits it while it is live reports
/// the Scoreable on it to the score keeper and, for a Target, tells TargetController_Base that it is complete.
/// It answers the messages TargetController_Base sends: SetDestroyEvent, SetDestroyDelay, SelfDestruct,
/// Disengage and StartLevoduction.
/// </summary>
public class TargetGroupManager_Base : TargetRigNode
{
	#region Fields
	public TargetTypes targetType;

	TargetSpawnItem.DestroyEvent _destroyEvent;
	float _destroyDelay = -1f;
	#endregion

	#region Unity Methods
	public virtual void OnCollisionEnter(Collision collision)
	{
		if (collision.collider.tag == "Football")
			Hit();
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Blast")
			Hit();
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// A hit on a live target: scores (or gives its bonus) once. A target that goes on Completed leaves
	/// after the destroy delay; one that goes on NextSpawnGroup stays until its wave is cleared.
	/// </summary>
	protected virtual void Hit()
	{
		if (!_isLive)
			return;

		_isLive = false;
		Scoreable scoreable = GetComponent<Scoreable>();
		if (scoreable != null)
			scoreable.ReportHit();

		if (targetType == TargetTypes.Target)
			TargetController_Base.Instance.ReportTargetComplete(gameObject);

		if (_destroyEvent == TargetSpawnItem.DestroyEvent.Completed)
			Remove();
	}

	public void SetDestroyEvent(TargetSpawnItem.DestroyEvent destroyEvent)
	{
		_destroyEvent = destroyEvent;
	}

	public void SetDestroyDelay(float destroyDelay)
	{
		_destroyDelay = destroyDelay;
	}

	/// <summary>
	/// Leaves after `delay` seconds unless hit before; the delay comes as a float or an int.
	/// A target that leaves unhit tells TargetController_Base, which may spawn the next wave.
	/// </summary>
	public void SelfDestruct(object delay)
	{
		StartCoroutine(SelfDestruct_CR(Convert.ToSingle(delay)));
	}

	/// <summary>
	/// The game is over: the target takes no more hits.
	/// </summary>
	public void Disengage()
	{
		_isLive = false;
	}

	/// <summary>
	/// The target's wave is cleared away: it takes no more hits and leaves after the destroy delay.
	/// </summary>
	public void StartLevoduction()
	{
		_isLive = false;
		Remove();
	}
	#endregion

	#region Helpers
	IEnumerator SelfDestruct_CR(float delay)
	{
		if (delay > 0f)
			yield return new WaitForSeconds(delay);

		bool wasLive = _isLive;
		_isLive = false;
		Destroy(gameObject);
		if (wasLive)
			TargetController_Base.Instance.ReportTargetSelfDestruct(gameObject);
	}

	void Remove()
	{
		Destroy(gameObject, Mathf.Max(_destroyDelay, 0f));
	}
	#endregion
}
