using System.Collections.Generic;
using LanneVik;

namespace Evrario
{
    /// <summary>
    /// The cross-promotion ads of one screen location, with that location's settings.
    /// </summary>
    public class CrossPromotionLocation
    {
        private string m_location;
        private CrossPromotionLocationInfo m_info;
        private List<CrossPromotionAd> m_ads;
        private CrossPromotionCache m_cache;

        public CrossPromotionLocation(string location, CrossPromotionLocationInfo info, List<CrossPromotionAd> ads, CrossPromotionCache cache)
        {
            m_location = location;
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

        public void Init()
        {
        }

        public bool CanShow()
        {
            return false;
        }
    }
}
