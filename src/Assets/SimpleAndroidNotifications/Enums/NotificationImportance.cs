namespace Assets.SimpleAndroidNotifications.Enums
{
    /// <summary>
    /// default(NotificationImportance) is 0, which matches no member.
    /// </summary>
    public enum NotificationImportance
    {
        /* Special constant used to indicate that no importance was set.For internal use only.*/
        Unspecified = -1000,
        /* No sound and does not appear in the shade. */
        None, 
        /* No sound and does not appear in the status bar. */
        Min, 
        /* No sound. */
        Low, 
        /* Shows up everywhere, but is not intrusive. */
        Default, 
        /* Makes noise, but does not visually intrude. */
        High, 
        /* Makes noise and peeks. */
        Max 
    }
}
