using UnityEngine;
using System.Collections;
using TMPro;

/// <summary>
/// Notifications of the game: each notice reported through Messenger is logged and shown on the notice label for
/// showTime seconds (a newer one replaces it); local notifications are scheduled through GT_NotificationsWrapper.
/// </summary>
public class NotificationsController : MessengerEnabledBehavior
{
	public TextMeshProUGUI noticeLabel;
	public float showTime = 3f;

	protected override void HandleGenericEventOccurred(Messenger.GenericEvents genericEvent, ArrayList objs)
	{
		if (genericEvent != Messenger.GenericEvents.Notification)
			return;

		string notice = (string)objs[0];
		Debug.Log("Notice: " + notice);
		noticeLabel.text = notice;
		noticeLabel.gameObject.SetActive(true);
		CancelInvoke("HideNotice");
		Invoke("HideNotice", showTime);
	}

	void HideNotice()
	{
		noticeLabel.gameObject.SetActive(false);
	}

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
