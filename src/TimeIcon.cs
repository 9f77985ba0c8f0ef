/*
 * Shows a clock icon whose filled highlight color and fill amount reflect one of three urgency
 * states.
 */
using UnityEngine;

public class TimeIcon : MonoBehaviour {
	public enum ClockStates
	{
		None,
		PlentyOTime,
		Caution,
		TimeRunningOut
	}

	public	UIFilledSprite					highlight;
	public	UISprite						frame;

	/// <summary>
	/// Maps each state to a color and fill: green at 0.84, yellow at 0.56 and red at 0.12. None
	/// leaves the icon unchanged.
	/// </summary>
	public void SetClockState(ClockStates clockState)
	{
		switch(clockState)
		{
			case ClockStates.PlentyOTime:
				SetHighlightColor(GT_Colors.GTBrightGreen);
				SetClockValue(0.84f);
				break;
			case ClockStates.Caution:
				SetHighlightColor(Color.yellow);
				SetClockValue(0.56f);
				break;
			case ClockStates.TimeRunningOut:
				SetHighlightColor(Color.red);
				SetClockValue(0.12f);
				break;
			default:
				break;
		}
	}

	public void SetHighlightColor(Color hColor)
	{
		highlight.color							= hColor;
	}

	public void SetClockValue(float percentComplete)
	{
		highlight.fillAmount					= percentComplete;
	}
}
