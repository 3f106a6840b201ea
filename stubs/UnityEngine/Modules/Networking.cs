// Stand-in for the Unity engine's web and asset bundle module (UnityEngine): WWW fetches http:// and file:// URLs; an asset bundle is a file holding a JSON array of views.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Caching
    {
        public static bool ready { get { return true; } }
    }

    public class AssetBundle : Object
    {
        private JArray m_views;
        private List<Object> m_loaded = new List<Object>();

        internal AssetBundle(JArray views)
        {
            m_views = views;
        }

        // The first view of the file.
        public Object mainAsset { get { return m_views.Count > 0 ? Load((JObject)m_views[0]) : null; } }

        public Object LoadAsset(string name)
        {
            foreach (JObject view in m_views)
            {
                if ((string)view["name"] == name)
                {
                    return Load(view);
                }
            }
            return null;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (Object loaded in m_loaded)
                {
                    World.DestroyNow(loaded);
                }
            }
            m_loaded.Clear();
        }

        private Object Load(JObject view)
        {
            Object loaded = ViewLoader.Load(view, (string)view["name"] ?? "");
            m_loaded.Add(loaded);
            return loaded;
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient s_client = new HttpClient();

        private volatile bool m_done;
        private string m_error;
        private byte[] m_bytes;
        private AssetBundle m_assetBundle;

        public string error { get { return m_error; } }

        public AssetBundle assetBundle
        {
            get
            {
                if (m_assetBundle == null && m_bytes != null)
                {
                    m_assetBundle = new AssetBundle(JArray.Parse(Encoding.UTF8.GetString(m_bytes)));
                }
                return m_assetBundle;
            }
        }

        public override bool keepWaiting { get { return !m_done; } }

        private WWW(string url)
        {
            Task.Run(() => Fetch(url));
        }

        /// <summary>
        /// Always downloads: nothing is kept on disk between runs.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url);
        }

        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }

        /// <summary>
        /// Does nothing, so a running fetch still completes, unlike Unity, which aborts the
        /// download.
        /// </summary>
        public void Dispose()
        {
        }

        private async Task Fetch(string url)
        {
            try
            {
                Uri uri = new Uri(url);
                if (uri.IsFile)
                {
                    m_bytes = File.ReadAllBytes(uri.LocalPath);
                }
                else
                {
                    HttpResponseMessage response = await s_client.GetAsync(uri);
                    if (response.IsSuccessStatusCode)
                    {
                        m_bytes = await response.Content.ReadAsByteArrayAsync();
                    }
                    else
                    {
                        m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                m_error = e.GetBaseException().Message;
            }
            m_done = true;
        }
    }
}
