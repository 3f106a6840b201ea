using Core.Utils;
using LanneVik;

namespace Evrario
{
    /// <summary>
    /// How many times each cross-promotion ad has been shown, kept in save data across boots and
    /// shared by all locations.
    /// </summary>
    public class CrossPromotionCache
    {
        private const string SHOWN_KEY = "cross_promotion_shown_";

        public void Init()
        {
            // The counts are read from save data as they are asked for; nothing to load.
        }

        public int GetTimesShown(CrossPromotionAd ad)
        {
            return SaveDataManager.GetInt(SHOWN_KEY, ad.objectID, 0);
        }

        public void AddShown(CrossPromotionAd ad)
        {
            SaveDataManager.SetInt(SHOWN_KEY + ad.objectID, GetTimesShown(ad) + 1);
        }
    }
}
