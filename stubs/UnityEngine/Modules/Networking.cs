// Stand-in for the Unity engine's web and asset bundle module (UnityEngine): state only, nothing is fetched yet.
using System;
using System.Net;

namespace UnityEngine
{
    public static class Caching
    {
        public static bool ready { get { return true; } }
    }

    public class AssetBundle : Object
    {
        private Object m_mainAsset;

        public Object mainAsset { get { return m_mainAsset; } }

        public Object LoadAsset(string name)
        {
            // A bundle holds no assets until real fetching exists.
            return null;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            // Nothing is loaded from a bundle, so nothing is unloaded.
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        private string m_error;
        private AssetBundle m_assetBundle;

        public string error { get { return m_error; } }
        public AssetBundle assetBundle { get { return m_assetBundle; } }

        // Nothing is fetched yet: the download never completes.
        public override bool keepWaiting { get { return true; } }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW();
        }

        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }

        public void Dispose()
        {
        }
    }
}
