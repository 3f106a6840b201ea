namespace Core.Debugging
{
    /// <summary>
    /// Logging for the game's own code, handed to the engine's log by severity.
    /// </summary>
    public static class Debugger
    {
        public enum Severity
        {
            MESSAGE,
            WARNING,
            ERROR
        }

        public enum IMPORTANCE
        {
            LOW,
            HIGH
        }

        /// <summary>
        /// Importance is carried for the callers' reading; every message is logged whatever it is.
        /// </summary>
        public static void Log(string message, Severity severity = Severity.MESSAGE, IMPORTANCE importance = IMPORTANCE.LOW)
        {
            switch (severity)
            {
                case Severity.WARNING:
                    UnityEngine.Debug.LogWarning(message);
                    break;
                case Severity.ERROR:
                    UnityEngine.Debug.LogError(message);
                    break;
                default:
                    UnityEngine.Debug.Log(message);
                    break;
            }
        }
    }
}
