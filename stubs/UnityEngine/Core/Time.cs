// Stand-in for the Unity engine (UnityEngine.Time): driven by EngineHost.Frame.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>
        /// This moves only when Advance runs, while Unity's real time keeps rising within a frame.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Reset()
        {
            time = 0f;
            deltaTime = 0f;
            unscaledTime = 0f;
            unscaledDeltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }

        internal static void Advance(float delta)
        {
            unscaledDeltaTime = delta;
            deltaTime = delta * timeScale;
            unscaledTime += delta;
            time += deltaTime;
            frameCount++;
        }
    }
}
