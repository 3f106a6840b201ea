/*
 * Declares the game settings document as a tree of nested serializable sections. In each section,
 * AddMappings pairs a string key with a getter for one field. The top-level AddMappings maps every
 * section field, and each section maps its own fields and sub-sections in turn. For example,
 * XPSystemSettings holds an XPGiveAways object and an XPLevelSettings array, and each level holds
 * a CategoryChance array. Fields with an initialiser start non-null. The push notification array,
 * the cross-promotion and quest sections, and the string and level arrays inside XPSystemSettings
 * all start null.
 */
using System;
using Evrario;

namespace LanneVik
{
    /// <summary>
    /// The game settings document. Each section keeps its defaults until the server sends it;
    /// the sections read without a null check start filled.
    /// </summary>
    [Serializable]
    public class GameSettings : ServerObjectDocument
    {
        #region ----- + SECTIONS +

        [Serializable]
        public class AdSettings : ServerObjectBase
        {
            /// <summary>
            /// Times are in milliseconds.
            /// </summary>
            public long interstitialStartDelay;
            public long firstTimeInterstitialStartDelay;
            public long rewardAdInterstitialCooldown;
            public long interstitialGlobalCoolDown;
            /// <summary>
            /// Starts as an empty array rather than null, so a loop over the location entries that
            /// runs before any are mapped finds none instead of throwing.
            /// </summary>
            public InterstitialLocationSettings[] interstitialLocationSettings = new InterstitialLocationSettings[0];

            protected override void AddMappings()
            {
                // Each key is a typed string equal to its field name. Renaming a field through the
                // lambda leaves its key string unchanged, so the two drift apart unless both are
                // edited together.
                AddMapping("interstitialStartDelay", () => interstitialStartDelay);
                AddMapping("firstTimeInterstitialStartDelay", () => firstTimeInterstitialStartDelay);
                AddMapping("rewardAdInterstitialCooldown", () => rewardAdInterstitialCooldown);
                AddMapping("interstitialGlobalCoolDown", () => interstitialGlobalCoolDown);
                AddMapping("interstitialLocationSettings", () => interstitialLocationSettings);
            }
        }

        [Serializable]
        public class InterstitialLocationSettings : ServerObjectBase
        {
            public string location;
            public bool canShow;

            /// <summary>
            /// Like every nested section here, this maps only its own fields and makes no call to a
            /// base AddMappings, unlike the GameSettings document itself.
            /// </summary>
            protected override void AddMappings()
            {
                AddMapping("location", () => location);
                AddMapping("canShow", () => canShow);
            }
        }

        [Serializable]
        public class XPSystemSettings : ServerObjectBase
        {
            public float xpBarValueToGivePerFrame;
            public float xpBarMaxWaitTime;
            public bool giveRemainingXpAfterLevelUp;
            public int videoForLevelUpXPRange;
            public bool giveXpForever;
            public string[] groupIDsToExcludeFromCustomisationScreen;
            public string[] groupIDsToExcludeFromRewardSequence;
            /// <summary>
            /// Created up front, while the two string arrays and the level array beside it start
            /// null, so code reading those three must check for null first.
            /// </summary>
            public XPGiveAways xpGiveAways = new XPGiveAways();
            public XPLevelSettings[] xpLevelSettings;

            protected override void AddMappings()
            {
                AddMapping("xpBarValueToGivePerFrame", () => xpBarValueToGivePerFrame);
                AddMapping("xpBarMaxWaitTime", () => xpBarMaxWaitTime);
                AddMapping("giveRemainingXpAfterLevelUp", () => giveRemainingXpAfterLevelUp);
                AddMapping("videoForLevelUpXPRange", () => videoForLevelUpXPRange);
                AddMapping("giveXpForever", () => giveXpForever);
                AddMapping("groupIDsToExcludeFromCustomisationScreen", () => groupIDsToExcludeFromCustomisationScreen);
                AddMapping("groupIDsToExcludeFromRewardSequence", () => groupIDsToExcludeFromRewardSequence);
                AddMapping("xpGiveAways", () => xpGiveAways);
                AddMapping("xpLevelSettings", () => xpLevelSettings);
            }
        }

        [Serializable]
        public class XPGiveAways : ServerObjectBase
        {
            public string giveAwayID;
            public string rateUs;

            protected override void AddMappings()
            {
                AddMapping("giveAwayID", () => giveAwayID);
                AddMapping("rateUs", () => rateUs);
            }
        }

        [Serializable]
        public class XPLevelSettings : ServerObjectBase
        {
            public int levelNumber;
            public int xpToComplete;
            public string unlockClientIDOverride;
            /// <summary>
            /// Starts null until a value is mapped, as does unlockClientIDOverride; each entry
            /// pairs a category name with a whole-number percentage.
            /// </summary>
            public CategoryChance[] categoryChance;

            protected override void AddMappings()
            {
                AddMapping("levelNumber", () => levelNumber);
                AddMapping("xpToComplete", () => xpToComplete);
                AddMapping("unlockClientIDOverride", () => unlockClientIDOverride);
                AddMapping("categoryChance", () => categoryChance);
            }
        }

        [Serializable]
        public class CategoryChance : ServerObjectBase
        {
            public string category;
            /// <summary>
            /// Held as an int, so a percentage such as 12.5 cannot be stored here.
            /// </summary>
            public int percentage;

            protected override void AddMappings()
            {
                AddMapping("category", () => category);
                AddMapping("percentage", () => percentage);
            }
        }

        [Serializable]
        public class GDPRSettings : ServerObjectBase
        {
            public bool allowNoConsent;

            protected override void AddMappings()
            {
                AddMapping("allowNoConsent", () => allowNoConsent);
            }
        }

        [Serializable]
        public class PushNotificationInfo : ServerObjectBase
        {
            /// <summary>
            /// Held as a long, like the ad delays, because a millisecond count passes int's limit
            /// of 2,147,483,647 at about 24.9 days.
            /// </summary>
            public long timeInMilliSeconds;
            public string title;
            public string message;

            protected override void AddMappings()
            {
                AddMapping("timeInMilliSeconds", () => timeInMilliSeconds);
                AddMapping("title", () => title);
                AddMapping("message", () => message);
            }
        }

        [Serializable]
        public class MutationHistorySettings : ServerObjectBase
        {
            public int defaultTimeOut;
            public int defaultPositiveMutationsCount;

            protected override void AddMappings()
            {
                AddMapping("defaultTimeOut", () => defaultTimeOut);
                AddMapping("defaultPositiveMutationsCount", () => defaultPositiveMutationsCount);
            }
        }

        [Serializable]
        public class CrossPromotionSettings : ServerObjectBase
        {
            /// <summary>
            /// In milliseconds.
            /// </summary>
            public long maxAdDownloadTime;

            protected override void AddMappings()
            {
                AddMapping("maxAdDownloadTime", () => maxAdDownloadTime);
            }
        }

        [Serializable]
        public class QuestSettings : ServerObjectBase
        {
            public bool shouldQuestsBeRandom;

            protected override void AddMappings()
            {
                AddMapping("shouldQuestsBeRandom", () => shouldQuestsBeRandom);
            }
        }

        [Serializable]
        public class SubscriptionSettings : ServerObjectBase
        {
            public string productID;

            protected override void AddMappings()
            {
                AddMapping("productID", () => productID);
            }
        }

        #endregion

        #region ----- + VARIABLES +

        /// <summary>
        /// Starts as an empty string rather than null, so it can be compared or logged before a
        /// server value is mapped.
        /// </summary>
        public string abGroup = string.Empty;
        public AdSettings adSettings = new AdSettings();
        public XPSystemSettings xpSystemSettings = new XPSystemSettings();
        public GDPRSettings gdpr = new GDPRSettings();
        /// <summary>
        /// Starts null, as do crossPromotionSettings and questSettings below, so these three need a
        /// null check; every other section field here is created at construction and is non-null
        /// until reassigned.
        /// </summary>
        public PushNotificationInfo[] pushNotificationInfos;
        public MutationHistorySettings mutationHistorySettings = new MutationHistorySettings();
        public CrossPromotionSettings crossPromotionSettings;
        public QuestSettings questSettings;
        public SubscriptionSettings subscriptionSettings = new SubscriptionSettings();

        #endregion

        protected override void AddMappings()
        {
            // Runs first, so the mappings that ServerObjectDocument adds come before the nine
            // section keys added below.
            base.AddMappings();
            AddMapping("abGroup", () => abGroup);
            AddMapping("adSettings", () => adSettings);
            AddMapping("xpSystemSettings", () => xpSystemSettings);
            AddMapping("gdpr", () => gdpr);
            AddMapping("pushNotificationInfos", () => pushNotificationInfos);
            AddMapping("mutationHistorySettings", () => mutationHistorySettings);
            AddMapping("crossPromotionSettings", () => crossPromotionSettings);
            AddMapping("questSettings", () => questSettings);
            AddMapping("subscriptionSettings", () => subscriptionSettings);
        }
    }
}
