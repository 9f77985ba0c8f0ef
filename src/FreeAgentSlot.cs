/*
 * Holds the star and time icon objects of a slot for other code to assign.
 */
using UnityEngine;

public class FreeAgentSlot : MonoBehaviour {
	public 	GameObject							starIcon;
	public 	GameObject							timeIcon;

	public void SetStarVisibility(bool visibility)
	{

	}
}
