/*
 * Broadcasts a system back press to subscribers of a static event; with none, sending does
 * nothing.
 */
using System;

namespace Core.Events
{
    public class GeneralEvents
    {
        public static event Action SystemBackPressed;

        public static void SendSystemBackPressed()
        {
            if (SystemBackPressed != null)
            {
                SystemBackPressed();
            }
        }
    }
}
