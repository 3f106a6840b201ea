// Stand-in for the Unity player (not Unity API): the host's handle on the engine stand-in — scene, frames, input, pause, reset.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static NetworkReachability Reachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static List<string> OpenedUrls { get; } = new List<string>();

        public static IEnumerable<GameObject> Roots
        {
            get { return new List<GameObject>(World.s_roots); }
        }

        public static void Reset()
        {
            World.Reset();
            Resources.Reset();
            Time.Reset();
            Input.Reset();
            OpenedUrls.Clear();
            Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            PlayerPrefs.Reset();
            Random.InitState(0);
            SystemInfo.supportsVibration = true;
        }

        public static GameObject LoadScene(string resourcePath)
        {
            GameObject view = (GameObject)Resources.Load(resourcePath);
            return (GameObject)World.Clone(view, null, false, view.name);
        }

        public static void Frame(float deltaTime = 1f / 60f)
        {
            World.Frame(deltaTime);
        }

        public static void SetHeld(bool held)
        {
            Input.SetHeld(held);
        }

        public static void Pause(bool paused)
        {
            World.Pause(paused);
        }
    }
}
