using UnityEngine;


/// <summary>
/// Will introduce a random range integer parameter into an animation state machine on enter.
/// </summary>
public class RandomStateMachineTest : StateMachineBehaviour {

	public string Parameter;
	public int NumberOfClips;


	/// <summary>
	/// Raises the state enter event.
	/// </summary>
	/// <param name="animator">Animator.</param>
	/// <param name="stateInfo">State info.</param>
	/// <param name="layerIndex">Layer index.</param>
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
	}
	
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
