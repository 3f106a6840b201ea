/*
 * Holds the game settings and refreshes them from the server lazily. Reading them starts a request
 * when the last live answer is more than ten minutes old and none is in flight, and the stored
 * copy is returned at once either way. A new player invalidates the settings and requests them
 * straight away. A cached answer only replaces the settings; a live one also stamps the time,
 * clears the in-flight flag, writes out the server cache and announces the update.
 */
using UnityEngine;
using System.Collections;

using Core.Debug;
using Core.Utils;
using EvrarioRequests;
using Evrario.Utils;
using LanneVik;
using System.Collections.Generic;

namespace Evrario
{
    public class GameSettingsManager : MonoSingleton<GameSettingsManager>
	{
        // If Disk Cache is over 9 mins old, invalidate and refresh
        private const int GAME_SETTINGS_REQUEST_CACHE_TIME = 540000;
        // If App Memory Cache is over 10 mins old, make request
        private const int GAME_SETTINGS_REQUEST_DELAY = 600000;

        protected LanneVik.GameSettings m_gameSettings;
        /// <summary>
        /// Epoch milliseconds of the last live answer; it is 0 until one arrives, so the first
        /// GetGameSettings call sends a request.
        /// </summary>
        private long m_lastGameSettingsRequestTime;
        /// <summary>
        /// Set from sending until a live answer or a failure; a cached answer leaves it set.
        /// </summary>
        private bool m_requestSent;
        
		private bool m_hasSettings;

        #region INTERFACE

        protected override void Init()
        {
	        EvrarioEvents.NewPlayer += HandleNewPlayer;
            Initialize();
        }

        protected virtual void Initialize()
        {
	        // An empty settings object, so callers get a value before any answer arrives.
	        m_gameSettings = new LanneVik.GameSettings();
        }

        /// <summary>
        /// Invalidates the game settings. Next time game setting are request, they are re retrieved from server
        /// </summary>
        public void InvalidateSettings()
        {
            m_lastGameSettingsRequestTime = 0;
	        m_hasSettings = false;
        }

        public bool HasSettings()
        {
            return m_hasSettings;
        }

        public LanneVik.GameSettings GetGameSettings()
        {
            long currentTime = Date.GetEpochTimeMills();
            // With the last answer at t, a call at t + 600001 ms sends a request, while the caller
            // still gets the current settings.
            if (currentTime - m_lastGameSettingsRequestTime > GAME_SETTINGS_REQUEST_DELAY && m_requestSent == false)
            {
                RequestGameSettings();
            }

            return m_gameSettings;
        }

		private void HandleNewPlayer(Player player)
		{
			InvalidateSettings();
			RequestGameSettings();
		}
		
        private IEnumerator RepeatGameSettings()
        {
            // Polls once per frame until the request in flight ends, then lets GetGameSettings
            // decide whether to ask again.
            while (m_requestSent)
            {
                yield return null;                
            }

            GetGameSettings();
        }


        // Request completed
        public void HandleGameSettingsRequestFail(Hashtable errorTable)
        {
            m_requestSent = false;            
        }
       
        public void HandleGameSettingsCacheSuccess(ResponseObjectHandler objHandler)
        {
	        m_hasSettings = true;
            HandleResponse("settings", objHandler);
        }

        /// <summary>
        /// Handles the game settings request success.
        /// SETS LAST REQUEST settings to NOW
        /// </summary>
        /// <param name="objHandler">Object handler.</param>
        public void HandleGameSettingsRequestSuccess(ResponseObjectHandler objHandler)
        {
	        m_requestSent = false;
	        m_hasSettings = true;
	        m_lastGameSettingsRequestTime = Date.GetEpochTimeMills();

            HandleResponse("settings", objHandler);
            
            MonoSingleton<Server>.Instance.WriteOutCache(true);
            EvrarioEvents.SendGameSettingsUpdatedEvent();
        }

        protected virtual void HandleResponse(string key, ResponseObjectHandler objHandler)
        {
            // The settings are looked up as a helper object under the key first, and as a hit only
            // if that gives null.
            m_gameSettings = objHandler.GetHelperObject<LanneVik.GameSettings>(key);
            if (m_gameSettings == null)
            {
                m_gameSettings = objHandler.GetHit<LanneVik.GameSettings>(key);    
            }
	    }

        private void RequestGameSettings()
        {
	        BaseOptions options = new BaseOptions();
	        // Without settings a timeout of 0 rules out any cached copy; once settings exist the
	        // disk-cache limit applies.
	        if(!m_hasSettings)
		        options.cacheTimeOut = 0;
	        else
		        options.cacheTimeOut = GAME_SETTINGS_REQUEST_CACHE_TIME;
	        
	        m_requestSent = true;
	        EvrarioRequests.GameSettings.RequestGameSettings(options,
		        HandleGameSettingsRequestFail,
		        HandleGameSettingsRequestSuccess,
		        HandleGameSettingsCacheSuccess);
        }
        #endregion

        #region UTIL
        #endregion
    }
}
