// Stand-in for the Unity engine (UnityEngine.Application): an Android player whose data folder the host chooses.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("HOOPSMASH_DATA");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Directory.GetCurrentDirectory(), "data");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static NetworkReachability internetReachability
        {
            get { return EngineHost.Reachability; }
        }

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static string version
        {
            // Fixed here, whereas Unity returns the version set in the player settings.
            get { return "1.0.0"; }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url)
        {
            EngineHost.OpenedUrls.Add(url);
        }
    }
}
