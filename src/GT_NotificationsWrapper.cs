/*
 * Schedules Android local notifications through the plugin and keeps every returned ID in one
 * comma-separated PlayerPrefs string, so that all pending notifications can be cancelled together
 * later. AddNotificationID appends each new ID to that string. CancelAllLocalNotifications parses
 * the string, cancels each ID and then empties it.
 */
using UnityEngine;

public class GT_NotificationsWrapper {

    public static void RegisterForNotifications()
    {
       
    }

    public static void ScheduleLocalNotification(int secondsFromNow, string message, string action)
    {
        int notificationID = Prime31.EtceteraAndroid.scheduleNotification(secondsFromNow, "WelsaRix Football", message, message, null, -1);
        AddNotificationID(notificationID);
    }

    public static void CancelAllLocalNotifications()
    {
        string[] notificationIDs = PlayerPrefs.GetString("PendingNotificationIDs").Split(',');
        int idResult;
        bool valid = false;
        foreach (var notificationID in notificationIDs)
        {
            // Entries that fail to parse are skipped. This includes the single empty entry that
            // Split returns when the stored string is empty.
            valid = int.TryParse(notificationID, out idResult);
            if(valid)
                Prime31.EtceteraAndroid.cancelNotification(idResult);
        }

        PlayerPrefs.SetString("PendingNotificationIDs", string.Empty);
    }

    public static void AddNotificationID(int notificationIDToAdd)
    {
        string currentNotifications = PlayerPrefs.GetString("PendingNotificationIDs");
        
        // The first ID is stored without a separator, so two IDs such as 5 and 9 are stored as
        // "5,9".
        if (currentNotifications == string.Empty)
            currentNotifications += notificationIDToAdd.ToString();
        else
            currentNotifications += "," + notificationIDToAdd.ToString();

        PlayerPrefs.SetString("PendingNotificationIDs", currentNotifications); 
    }
}
