// Stand-in for the Unity engine (UnityEngine.Input): button 0 held, pressed and released as the host sets it.
namespace UnityEngine
{
    public static class Input
    {
        private static bool s_held;
        private static bool s_pressedPending;
        private static bool s_releasedPending;
        private static bool s_down;
        private static bool s_up;

        /// <summary>
        /// Only button 0 is tracked, so buttons 1 and 2, which Unity reports, always give false
        /// here.
        /// </summary>
        public static bool GetMouseButton(int button)
        {
            return button == 0 && s_held;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && s_down;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && s_up;
        }

        internal static void SetHeld(bool held)
        {
            if (held != s_held)
            {
                s_held = held;
                if (held)
                {
                    s_pressedPending = true;
                }
                else
                {
                    s_releasedPending = true;
                }
            }
        }

        internal static void BeginFrame()
        {
            s_down = s_pressedPending;
            s_up = s_releasedPending;
            s_pressedPending = false;
            s_releasedPending = false;
        }

        internal static void EndFrame()
        {
            s_down = false;
            s_up = false;
        }

        internal static void Reset()
        {
            s_held = false;
            s_pressedPending = false;
            s_releasedPending = false;
            EndFrame();
        }
    }
}
