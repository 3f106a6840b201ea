/*
 * Postcard loaded as a downloaded asset that reports how it was closed. Init stores the URL and
 * the callback. Each press then passes the URL and the button ID to the callback, or null when
 * closed through OnContinuePressed.
 */
using Core.AssetDownload;
using Core.Utils;
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace UI
{
    public class Postcard : DownloadedAsset
    {
        private const string CONTINUE_BUTTON_ID = "CONTINUE";

        private Action<string, string> m_closedCallback;
        private string m_url;

        public void OnContinuePressed()
        {
            Destroy(gameObject);
            
            if(m_closedCallback != null)
            {
                m_closedCallback(m_url, null);
            }
        }

        public void OnButtonPressed(string buttonID)
        {
            // Only the CONTINUE ID destroys the postcard; any other ID leaves it open but is still
            // reported to the callback.
            if(string.Compare(buttonID, CONTINUE_BUTTON_ID) == 0)
            {
                Destroy(gameObject);
            }

            if(m_closedCallback != null)
            {
                m_closedCallback(m_url, buttonID);
            }
        }

        public void Init(string url, Action<string, string> closedCallback = null)
        {
            m_closedCallback = closedCallback;
            m_url = url;
        }
    }
}
