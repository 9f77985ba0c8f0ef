using UnityEngine;

//Determines whether an event should be injected immediately into the 
//event queue or after waiting to see if a pointer up event is recieved
public enum SequenceTimings
{
	/// <summary>
	/// Member order fixes the underlying values, 0 and 1.
	/// </summary>
	WithPrevious,
	AfterPrevious
}
