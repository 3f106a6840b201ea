namespace Assets.SimpleAndroidNotifications.Enums
{
    /// <summary>
    /// Values are implicitly 0, 1 and 2 in declaration order, so inserting or reordering members
    /// changes the number of each existing mode.
    /// </summary>
    public enum NotificationExecuteMode
    {
        /** Default value. Inexact time. System optimizes time to save the battery. Prefer to use exactness of notification */
        Inexact,

        /** Precise time. Battery savings are ignored, notification start when the system expects. */
        Exact, 

        /** Precise time. Battery savings are ignored, notification start when the system expects. Notification starts even when system has entered the low-power idle mode. Available on Android Marshmellow®(Android 6)  and higher. */
        ExactAndAllowWhileIdle 
    }
}
