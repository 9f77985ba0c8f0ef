// Stand-in for Prime31 Etcetera (Android): notifications are recorded, not shown; the progress dialog shows nothing.
using System.Collections.Generic;

namespace Prime31
{
	/// <summary>
	/// Returned ids count up from 1 in each run, and a notification lives only in this list.
	/// </summary>
	public static class EtceteraAndroid
	{
		public class Notification
		{
			public int id;
			public long secondsFromNow;
			public string title, subtitle, tickerText, extraData;
			public int requestCode;
		}

		static int _lastId;

		/// <summary>Scheduled notifications not yet cancelled.</summary>
		public static readonly List<Notification> notifications = new List<Notification>();

		public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData, int requestCode)
		{
			Notification n = new Notification { id = ++_lastId, secondsFromNow = secondsFromNow, title = title, subtitle = subtitle, tickerText = tickerText, extraData = extraData, requestCode = requestCode };
			notifications.Add(n);
			return n.id;
		}

		public static void cancelNotification(int notificationId)
		{
			notifications.RemoveAll(n => n.id == notificationId);
		}

		public static void showProgressDialog(string title, string message) { }

		public static void hideProgressDialog() { }
	}
}
