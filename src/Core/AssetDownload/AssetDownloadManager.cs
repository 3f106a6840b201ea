/*
 * Downloads asset bundles through Unity's WWW cache and keeps every loaded bundle in memory. Each
 * bundle is keyed by URL plus version, so a later fetch of the same pair is answered at once
 * without a coroutine. FetchAsset also loads one asset from the bundle and, for a GameObject,
 * checks its DownloadedAsset type tag; FetchAssetBundle hands back the bundle itself. Both
 * download paths store the bundle before the time-limit check, so a download that runs too long
 * still reports an error but stays cached. The two DeleteAssetBundle overloads unload a bundle
 * together with its loaded objects and drop it from the table.
 */
using System;
using System.Collections;
using UnityEngine;
using Core.Utils;
using Utils;

namespace Core.AssetDownload
{
    public class AssetDownloadManager : MonoSingleton<AssetDownloadManager>
    {
        /// <summary>
        /// Joined between URL and version to form the table key, e.g. "maps/a" with version 2 gives
        /// "maps/a:VERSION-2".
        /// </summary>
        const string VERSION_EXTENSION = ":VERSION-";
        /// <summary>
        /// Key string to AssetBundle; created in Init, so no fetch or delete may run before Init.
        /// </summary>
        Hashtable m_bundleLookup = null;

        protected override void Init()
        {
            m_bundleLookup = new Hashtable();
        }
        public void FetchAsset(string url, string assetType, float timeLimit, string assetName, Action<string, UnityEngine.Object> successCallback, Action<string> errorCallback, int version = 1)
        {
            string bundleURLWithVersion = URLWithVersionNumber(url, version);
            // On a hit the callback runs before FetchAsset returns, with the asset as loaded, and
            // without the null and type checks of the download path.
            if (m_bundleLookup.ContainsKey(bundleURLWithVersion))
            {
                UnityEngine.Object asset = AssetFromAssetBundle((AssetBundle)m_bundleLookup[bundleURLWithVersion], assetName);

                successCallback(url, asset);
                return;
            }
            // A second fetch of the same key that starts before the first one finishes downloads
            // again, and its bundle replaces the stored one.
            StartCoroutine(DownloadAndCacheAsset(url, assetType, timeLimit, assetName, successCallback, errorCallback, version));
        }

        /// <summary>
        /// Order: wait for the cache, download, report an error, or store the bundle, then check
        /// time, load the asset, validate it, and succeed. Each path calls exactly one of the two
        /// callbacks.
        /// </summary>
        IEnumerator DownloadAndCacheAsset(string bundleURL, string assetType, float timeLimit, string assetName, Action<string, UnityEngine.Object> successCallback, Action<string> errorCallback, int version)
        {
            // Wait for the Caching system to be ready
            while (!Caching.ready)
            {
                yield return null;
            }

            // Start the download
            using (WWW www = WWW.LoadFromCacheOrDownload(bundleURL, version))
            {
                // Show how fast the AssetBundle is downloaded,
                // only correct if it actually needs to be downloaded, not cached.
                float timeBefore = Time.unscaledTime;
                // Suspends the coroutine until the request finishes, whether from the disk cache
                // or the network.
                yield return www;
                float dt = Time.unscaledTime - timeBefore;
                // On failure nothing is stored, so the next fetch of this key tries again.
                if (www.error != null)
                {
                    errorCallback(bundleURL);
                }
                else
                {
                    AssetBundle bundle = www.assetBundle;
                    // Stored before the time check, e.g. with timeLimit 5 and dt 5.2 the caller
                    // gets an error but a later fetch gets this bundle from memory.
                    m_bundleLookup[URLWithVersionNumber(bundleURL, version)] = bundle;

                    // When dt reaches timeLimit, the request reports an error.
                    if (dt < timeLimit)
                    {
                        UnityEngine.Object asset = AssetFromAssetBundle(bundle, assetName);

                        if (asset == null)
                        {
                            errorCallback(bundleURL);
                            yield break;
                        }

                        // Assets that are not GameObjects, such as textures, skip the tag check.
                        GameObject objAsset = asset as GameObject;
                        if (objAsset != null)
                        {
                            DownloadedAsset downloaded = objAsset.GetComponent<DownloadedAsset>();
                            // A GameObject passes only with a DownloadedAsset whose id equals
                            // assetType.
                            if (downloaded == null || !downloaded.IsAssetType(assetType))
                            {
                                errorCallback(bundleURL);
                                yield break;
                            }
                        }

                        successCallback(bundleURL, asset);
                    }
                    else
                    {
                        errorCallback(bundleURL);
                    }
                }
            }
        }

        UnityEngine.Object AssetFromAssetBundle(AssetBundle bundle, string assetName)
        {
            // An empty name selects the bundle's main asset instead of loading one by name.
            if (assetName == string.Empty)
            {
                return bundle.mainAsset;
            }

            return bundle.LoadAsset(assetName);
        }

        /// <summary>
        /// Same caching and timing rules as FetchAsset, but hands back the whole bundle with no
        /// per-asset checks.
        /// </summary>
        public void FetchAssetBundle(string url, float timeLimit, Action<string, AssetBundle> successCallback, Action<string> errorCallback, int version = 1)
        {
            string bundleURLWithVersion = URLWithVersionNumber(url, version);
            if (m_bundleLookup.ContainsKey(bundleURLWithVersion))
            {
                successCallback(url, (AssetBundle)m_bundleLookup[bundleURLWithVersion]);
                return;
            }
            StartCoroutine(DownloadAndCacheAssetBundle(url, timeLimit, successCallback, errorCallback, version));
        }

        IEnumerator DownloadAndCacheAssetBundle(string bundleURL, float timeLimit, Action<string, AssetBundle> successCallback, Action<string> errorCallback, int version)
        {
            // Wait for the Caching system to be ready
            while (!Caching.ready)
            {
                yield return null;
            }

            // Start the download
            using (WWW www = WWW.LoadFromCacheOrDownload(bundleURL, version))
            {
                // Show how fast the AssetBundle is downloaded,
                // only correct if it actually needs to be downloaded, not cached.
                float timeBefore = Time.unscaledTime;
                yield return www;
                float dt = Time.unscaledTime - timeBefore;
                if (www.error != null)
                {
                    errorCallback(bundleURL);
                }
                else
                {
                    AssetBundle bundle = www.assetBundle;
                    // As in DownloadAndCacheAsset, the bundle stays cached even when the time
                    // limit sends the caller to errorCallback.
                    m_bundleLookup[URLWithVersionNumber(bundleURL, version)] = bundle;
                    if (dt < timeLimit)
                    {
                        successCallback(bundleURL, bundle);
                    }
                    else
                    {
                        errorCallback(bundleURL);
                    }
                }
            }
            yield break;
        }

        string URLWithVersionNumber(string url, int version)
        {
            return url + VERSION_EXTENSION + version;
        }

        /// <summary>
        /// Deletes from memory the asset bundle. Give a url and a version
        /// </summary>
        /// <param name="url"></param>
        /// <param name="version"></param>
        /// <returns></returns>
        public bool DeleteAssetBundle(string url, int version = 1)
        {
            // Builds the same key as the fetch methods, so the version must match the one fetched.
            string bundleURLWithVersion = URLWithVersionNumber(url, version);
            if (m_bundleLookup.ContainsKey(bundleURLWithVersion))
            {
                AssetBundle assetBundle = (AssetBundle)m_bundleLookup[bundleURLWithVersion];
                // Unload(true) also destroys the objects already loaded from the bundle. If the
                // key is absent, nothing is unloaded and false is returned.
                assetBundle.Unload(true);
                m_bundleLookup.Remove(bundleURLWithVersion);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Finds the asset bundle in memory and deletes it
        /// </summary>
        /// <param name="bundle"></param>
        /// <returns></returns>
        public bool DeleteAssetBundle(AssetBundle bundle)
        {
            string key = null;
            //Find the bundle's key in the lookup table 
            foreach (System.Collections.DictionaryEntry keyValuePair
             in m_bundleLookup)
            {
                // Matches by reference. The key is removed after the loop because a Hashtable
                // cannot be changed while it is being enumerated.
                if ((AssetBundle)keyValuePair.Value == bundle)
                {
                    key = (string)keyValuePair.Key;
                }
            }
            // The bundle is unloaded even when no entry refers to it; the return value only tells
            // whether an entry was removed.
            bundle.Unload(true);

            if (key != null)
            {
                m_bundleLookup.Remove(key);
                return true;
            }
            return false;
        }
    }
}
