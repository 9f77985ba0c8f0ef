using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

public class ServicesTests : GameTest
{
	[Fact]
	public void J21_ScheduledNotificationIdsAreKeptInPrefsAndCancelledAfterARestart()
	{
		GT_NotificationsWrapper.ScheduleLocalNotification(3600, "Your energy is full", "Play");
		NotificationsController.TestNotifications();
		string[] ids = PlayerPrefs.GetString("PendingNotificationIDs").Split(',');
		Assert.Equal(2, ids.Length);
		Assert.All(ids, id => Assert.Contains(EtceteraAndroid.notifications, n => n.id.ToString() == id));

		Simulation.Reset();
		GT_NotificationsWrapper.CancelAllLocalNotifications();

		Assert.Equal("", PlayerPrefs.GetString("PendingNotificationIDs"));
		Assert.DoesNotContain(EtceteraAndroid.notifications, n => ids.Contains(n.id.ToString()));
	}
}
