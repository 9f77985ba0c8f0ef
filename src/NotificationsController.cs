using UnityEngine;

/// <summary>
/// Local notifications of the game, scheduled through GT_NotificationsWrapper.
/// </summary>
public class NotificationsController
{
	#region Testing
	/// <summary>
	/// Schedules one notification ten seconds ahead, kept with the other pending ids so it can be cancelled.
	/// </summary>
	public static void TestNotifications()
	{
		GT_NotificationsWrapper.ScheduleLocalNotification(10, "Test notification: your team is waiting!", "Play");
	}
	#endregion
}
