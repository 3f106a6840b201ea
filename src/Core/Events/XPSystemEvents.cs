namespace Core.Events
{
    /// <summary>
    /// Static XP system events. Each Send method raises its event only when a handler is
    /// subscribed.
    /// </summary>
    public static class XPSystemEvents
    {
        public delegate void IntEvent(int value);
        public delegate void BoolEvent(bool value);
        public delegate void BasicEvent();

        /// <summary>
        /// Carries the new XP total, not the amount earned.
        /// </summary>
        public static event IntEvent XPUpdated;
        public static void SendXPEarnedEvent(int xp)
        {
            if (XPUpdated != null)
            {
                XPUpdated(xp);
            }
        }

        public static event BasicEvent LevelUp;
        public static void SendLevelUpEvent()
        {
            if (LevelUp != null)
            {
                LevelUp();
            }
        }

        public static event BoolEvent DoubleXPLevelUp;
        public static void SendDoubleXPLevelUp(bool doubleXP)
        {
            if (DoubleXPLevelUp != null)
            {
                DoubleXPLevelUp(doubleXP);
            }
        }

        public static event BoolEvent XPBarFinishedFilling;
        public static void SendXPBarFinishedFilling(bool leveledUp)
        {
            if (XPBarFinishedFilling != null)
            {
                XPBarFinishedFilling(leveledUp);
            }
        }
    }
}
