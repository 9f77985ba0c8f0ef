/*
 * Maps milestone types to methods named Process<type>Event and calls them by name through Unity's
 * SendMessage.
 */
using UnityEngine;

public class CareerPath : MonoBehaviour 
{
	public enum MilestoneTypes
	{
		None = 0,
		Coach,
		Vick,
		Agent,
		Tutorial,
		NewCareer
	}
	
	public static void TestScopeOfThis() 
	{
	}
	
	public void ProcessMilestones(CareerPath.MilestoneTypes milestoneType)
	{
		// Send Message --> Process<type>Event
		SendMessage("Process" + milestoneType.ToString() + "Event");	
	}
	
	private void ProcessCoachEvent()
	{
		
	}
	

}
