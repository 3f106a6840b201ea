// Stand-in for Simple Android Notifications: scheduled and cancelled notifications are recorded for the host to print.
using System;
using System.Collections.Generic;
using Assets.SimpleAndroidNotifications.Enums;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public static class NotificationManager
    {
        public static readonly List<string> Notifications = new List<string>();

        private static int s_lastId;

        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon = NotificationIcon.Bell, bool silent = false)
        {
            s_lastId++;
            // Only recorded as text; unlike the real plugin, no Android notification is scheduled.
            Notifications.Add("#" + s_lastId + " in " + (long)delay.TotalSeconds + "s: " + title + " - " + message);
            return s_lastId;
        }

        public static void CancelAll()
        {
            Notifications.Add("cancel all");
        }
    }
}
