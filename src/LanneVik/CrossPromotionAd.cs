using System;
using Evrario;
using System.Linq.Expressions;

namespace LanneVik
{
    /// <summary>
    /// This class represents an ad
    /// </summary>
    [System.Serializable]
    public class CrossPromotionAd : Evrario.ServerObjectDocument
    {
        public CrossPromotionAd()
        {
        }

        /// <summary>
        /// Binds each backend key to its field. Some key names differ from the field names.
        /// </summary>
        protected override void AddMappings()
        {
            base.AddMappings();
            this.AddMapping<string>("location_id", () => this.locationId, false);
            this.AddMapping<string>("name", () => this.name, false);
            // Maps "ad_index" to adIndex.
            this.AddMapping<int>("ad_index", () => this.adIndex, false);
            this.AddMapping<string>("video_url", () => this.videoUrl, false);
            // Maps "loop_count" to loopCount.
            this.AddMapping<int>("loop_count", () => this.loopCount, false);
            this.AddMapping<string>("status", () => this.status, false);
            // The backend key "actioned_url" fills actionUrl.
            this.AddMapping<string>("actioned_url", () => this.actionUrl, false);
            this.AddMapping<string>("backup_image_url", () => this.backupImageUrl, false);
            // "timer_ms" is in milliseconds and is read as a long, so 5 seconds arrives as 5000.
            this.AddMapping<long>("timer_ms", () => this.timer, false);
        }

        /// <summary>
        /// Id of the crosspromotion location
        /// </summary>
        public string locationId;

        /// <summary>
        /// Name of the ad
        /// </summary>
        public string name;

        /// <summary>
        /// Index of the ad
        /// </summary>
        public int adIndex;

        /// <summary>
        /// URL of the video to download
        /// </summary>
        public string videoUrl;

        /// <summary>
        /// How many times to loop the video
        /// </summary>
        public int loopCount;

        /// <summary>
        /// Status of the ad
        /// </summary>
        public string status;

        /// <summary>
        /// URL to open when the ad is actioned
        /// </summary>
        public string actionUrl;

        /// <summary>
        /// URL of a backup image to show in the ad
        /// </summary>
        public string backupImageUrl;

        /// <summary>
        /// Time actively showing in milliseconds
        /// </summary>
        public long timer;
    }
}
