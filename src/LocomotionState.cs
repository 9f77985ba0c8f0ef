using UnityEngine;


/// <summary>
/// Will introduce a random range integer parameter into an animation state machine on enter.
/// </summary>
public class LocomotionState : StateMachineBehaviour {

	public int NumberOfClips;
	public string Parameter;
	
	/// <summary>
	/// Raises the state machine enter event.
	/// </summary>
	/// <param name="animator">Animator.</param>
	/// <param name="stateMachinePathHash">State machine path hash.</param>
	public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
	{
		animator.SetInteger(Parameter, Random.Range(0, NumberOfClips));
	}
}
