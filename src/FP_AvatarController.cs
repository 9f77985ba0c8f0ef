using UnityEngine;

/// <summary>
/// Animation state of a player's model, kept in the parameters of the Animator under the player: the integers
/// "Stance" (pre-snap stance), "Idle" (idle pose) and "Reaction", and one trigger per action.
/// </summary>
public class FP_AvatarController : MonoBehaviour
{
	Animator _animator;

	void Awake()
	{
		_animator = GetComponentInChildren<Animator>();
	}

	public void ForcePreSnapStance(int stance)
	{
		SetInteger("Stance", stance);
	}

	/// <summary>
	/// Sets the idle pose; with playNow the idle is entered at once instead of after the current action.
	/// </summary>
	public void Idle(int idleIndex, bool playNow)
	{
		SetInteger("Stance", 0);
		SetInteger("Idle", idleIndex);
		if (playNow)
			Trigger("Idle");
	}

	public void PassIdle()
	{
		SetInteger("Stance", 0);
		Trigger("PassIdle");
	}

	public void ResetReactions()
	{
		SetInteger("Reaction", 0);
	}

	/// <summary>
	/// Plays the reaction to the play's result until ResetReactions.
	/// </summary>
	public void React(ReactionController.ReactionTypes reaction)
	{
		SetInteger("Reaction", (int)reaction);
	}

	public void StopWave()
	{
		Trigger("StopWave");
	}

	/// <summary>
	/// Plays a one-off action such as "Throw", "Catch" or "Tackled".
	/// </summary>
	public void Trigger(string action)
	{
		if (_animator != null)
			_animator.SetTrigger(action);
	}

	void SetInteger(string parameter, int value)
	{
		if (_animator != null)
			_animator.SetInteger(parameter, value);
	}
}
