using UnityEngine;

namespace LanneVik{
    public static class CrossPromotionLocationExtension{
        /// <summary>
        /// Retrieves integer value from data
        /// </summary>
        /// <param name="config"></param>
        /// <param name="param"></param>
        /// <param name="fallbackValue"></param>
        /// <returns></returns>
        public static int GetIntParam(this CrossPromotionLocationInfo config, string param, int fallbackValue = 0){
            // Returns the fallback when there are no settings or the key is absent.
            if (config.customSettings == null || config.customSettings.ContainsKey(param) == false)
                return fallbackValue;

            // A key that is present but set to null also yields the fallback.
            if (config.customSettings[param] == null)
                return fallbackValue;

            return (int)config.customSettings[param];
        }
    }

}
