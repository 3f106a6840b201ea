using System;
using Assets.SimpleAndroidNotifications;
using UnityEngine;

namespace Core
{
    /// <summary>
    /// Schedules and cancels the device's local notifications through Simple Android
    /// Notifications.
    /// </summary>
    public static class LocalPushNotification
    {
        /// <summary>
        /// The notification fires delayInMilliSeconds from now, with the app icon. The data
        /// argument is not carried by Android notifications.
        /// </summary>
        public static void SendLocalPushNotification(long delayInMilliSeconds, string title, string message, string data)
        {
            NotificationManager.SendWithAppIcon(TimeSpan.FromMilliseconds(delayInMilliSeconds), title, message, Color.white);
        }

        public static void CancelAllLocalNotifications()
        {
            NotificationManager.CancelAll();
        }
    }
}
