using System;
using System.Collections.Generic;
using Evrario;

namespace LanneVik
{
    /// <summary>
    /// A screen location that can show cross-promotion ads, with its own free-form settings.
    /// </summary>
    [Serializable]
    public class CrossPromotionLocationInfo : ServerObjectDocument
    {
        public string name;
        public Dictionary<string, object> customSettings;

        protected override void AddMappings()
        {
            base.AddMappings();
            AddMapping("name", () => name);
            AddMapping("custom_settings", () => customSettings);
        }
    }
}
