/*
 * Keeps cross-promotion ads grouped by location and says whether one can be shown at a location. A
 * request goes out at start, for each new player and when the server receives a country code. Each
 * answer that reaches the success handler empties the ads of every known location and regroups the
 * returned ads by their location's name. It then initialises the shared cache, and after it each
 * location that got ads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Evrario.Utils;
using LanneVik;
using EvrarioRequests;
using Core.Debug;
using Core.Utils;

namespace Evrario
{
	public class CrossPromotionManager : MonoSingleton<CrossPromotionManager>
	{
		private static long s_maxWaitTime;
		#region INTERFACE

		public static long MaxWaitTime { get { return s_maxWaitTime; } }
		
		protected override void Init()
		{
			RequestCrossPromotion();

			EvrarioEvents.NewPlayer += HandleNewPlayer;
			EvrarioEvents.ServerRecievedCountryCode += HandleServerRecievedCountryCode; 

			LanneVik.GameSettings settings = MonoSingleton<GameSettingsManager>.Instance.GetGameSettings();

			LanneVik.GameSettings.CrossPromotionSettings crossPromotionSettings = settings.crossPromotionSettings;
			if (crossPromotionSettings != null)
			{
				// Integer division by 1000 truncates, so 2500 gives 2 and anything under 1000
				// gives 0; with no cross-promotion settings the value stays 0.
				s_maxWaitTime = crossPromotionSettings.maxAdDownloadTime / 1000L;
			}
		}

		private void HandleNewPlayer(Player player)
		{
			RequestCrossPromotion();
		}

		private void HandleServerRecievedCountryCode()
		{
			RequestCrossPromotion();
		}

		private void RequestCrossPromotion()
		{
			EvrarioRequests.BaseOptions options = new EvrarioRequests.BaseOptions();
			// The same success handler is passed for both of the last two callbacks, so either
			// kind of answer rebuilds the ads the same way.
			CrossPromotion.RequestCrossPromotion(options, HandleRequestFail, HandleRequestSuccess, HandleRequestSuccess);
		}

		/// <summary>
		/// Keyed by the location's name, not by the ad's locationId; every location is given the
		/// one shared cache.
		/// </summary>
		private Dictionary<string, CrossPromotionLocation> m_locationInfo = new Dictionary<string, CrossPromotionLocation>();
		private CrossPromotionCache m_cache = new CrossPromotionCache();

		public CrossPromotionLocation GetLocationSettings(string location)
		{
			if (location != null && m_locationInfo.ContainsKey(location))
			{
				return m_locationInfo[location];
			}

			return null;
		}

		private void ClearLocationAds()
		{
			foreach (KeyValuePair<string, CrossPromotionLocation> kvp in m_locationInfo)
			{
				kvp.Value.ClearAds();
			}
		}

		private void AddLocation(string location, CrossPromotionLocationInfo info, CrossPromotionAd ad)
		{
			if (!m_locationInfo.ContainsKey(location))
			{
				CrossPromotionLocation temp = new CrossPromotionLocation(location, info, new List<CrossPromotionAd>() {ad}, m_cache);
				m_locationInfo.Add(location, temp);
			}
			else
			{
				m_locationInfo[location].AddAd(ad);
			}
		}

		public void HandleRequestFail(Hashtable errorTable)
		{

		}

		public void HandleRequestSuccess(ResponseObjectHandler objHandler)
		{
			int numHits = objHandler.GetNumHits();
			string[] order = objHandler.GetOrder();
			List<string> locationList = new List<string>();
			// Locations absent from this answer keep their entry but hold no ads, and are not
			// initialised again below.
			ClearLocationAds();
			for (int i = 0; i < numHits; ++i)
			{
				string key = order[i];
				CrossPromotionAd obj = objHandler.GetHit<CrossPromotionAd>(key);

				string locationId = obj.locationId;
				CrossPromotionLocationInfo location = objHandler.GetHelperObject<CrossPromotionLocationInfo>(locationId);
				
				string helperKey = location.name;
				// Each name is recorded once, in the order first seen, so a location with several
				// ads is initialised only once.
				if(!locationList.Contains(helperKey))
				{
					locationList.Add(helperKey);
				}
				
				AddLocation(helperKey, location, obj);
			}

			// The shared cache is initialised after all ads are added and before the locations
			// that use it.
			m_cache.Init();

			for (int i = 0; i < locationList.Count; ++i)
			{
				string locationName = locationList[i];
				m_locationInfo[locationName].Init();
			}
		}

		public bool CanShowCrossPromotionAtLocation(string location)
		{
			// Also returns false for a null or unknown location, not only when the location itself
			// cannot show.
			CrossPromotionLocation locationData = MonoSingleton<CrossPromotionManager>.Instance.GetLocationSettings(location);
			if (locationData != null && locationData.CanShow())
			{
				return true;
			}

			return false;
		}
		#endregion
	}
}
