using System.Collections.Generic;
using Core;
using Core.Utils;
using LanneVik;

namespace Evrario
{
    /// <summary>
    /// The cross-promotion ads of one screen location, with that location's settings. Its custom
    /// setting "min_boots" (default 1) is the boot from which it can show.
    /// </summary>
    public class CrossPromotionLocation
    {
        private const string MIN_BOOTS = "min_boots";

        private CrossPromotionLocationInfo m_info;
        private List<CrossPromotionAd> m_ads;
        private CrossPromotionCache m_cache;

        public CrossPromotionLocation(string location, CrossPromotionLocationInfo info, List<CrossPromotionAd> ads, CrossPromotionCache cache)
        {
            m_info = info;
            m_ads = ads;
            m_cache = cache;
        }

        public void AddAd(CrossPromotionAd ad)
        {
            m_ads.Add(ad);
        }

        public void ClearAds()
        {
            m_ads.Clear();
        }

        /// <summary>
        /// Puts the ads in their ad_index order.
        /// </summary>
        public void Init()
        {
            m_ads.Sort((a, b) => a.adIndex.CompareTo(b.adIndex));
        }

        public bool CanShow()
        {
            return m_ads.Count > 0 && MonoSingleton<UseStatsManager>.Instance.GetNumberOfBoots() >= m_info.GetIntParam(MIN_BOOTS, 1);
        }

        /// <summary>
        /// The least shown ad (the first in ad_index order among equals), counted as shown.
        /// </summary>
        public CrossPromotionAd ShowNextAd()
        {
            CrossPromotionAd next = m_ads[0];
            for (int i = 1; i < m_ads.Count; i++)
            {
                if (m_cache.GetTimesShown(m_ads[i]) < m_cache.GetTimesShown(next))
                {
                    next = m_ads[i];
                }
            }

            m_cache.AddShown(next);
            return next;
        }
    }
}
