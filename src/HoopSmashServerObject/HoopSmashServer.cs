/*
 * Configures the project's server. RegisterServerObjects binds server type keys to the settings,
 * level, chunk and palette classes. New auth players get the "hoopsmash" game ID, and an available
 * update shows a force-upgrade popup. The HoopSmashServerObject namespace holds the mapped
 * classes, and each one's AddMappings states which server key fills which field.
 */
using UnityEngine;
using Core.Utils;
using Evrario;
using LanneVik;
using Core.Localisation;
using System;
using UI.Popups;

//Actual server object for the project, this should be the call point for registering ALL the required server objects
public class HoopSmashServer : Server
{
    //==========================================================
    # region ----- + INSTANCE +
    //==========================================================
    public static HoopSmashServer Instance
    {
        get
        {
            return MonoSingleton<Server>.GetTypedInstance<HoopSmashServer>();
        }
    }
    # endregion

    /// <summary>
    /// Reports true for every build.
    /// </summary>
    protected override bool IsProjectVersion()
    {
        return true;
    }

    public override void RegisterServerObjects()
    {
        // Base registrations come first, then the project keys; each string is the type name the
        // factory matches to a class.
        base.RegisterServerObjects();

        new ServerObjectDocument();

        // Binds "game" to the project settings subclass, the type that
        // HoopSmashGameSettingsManager casts its settings to.
        ServerObjectFactory.RegisterType<HoopSmashServerObject.HoopSmashGameSettings>("game");

        ServerObjectFactory.RegisterType<HoopSmashServerObject.LevelChunk>("hoop_smash_level_chunk");

        ServerObjectFactory.RegisterType<HoopSmashServerObject.Level>("hoop_smash_level");

        ServerObjectFactory.RegisterType<HoopSmashServerObject.Palette>("hoop_smash_palette");

        ServerObjectFactory.RegisterType<HoopSmashServerObject.PaletteOrder>("hoop_smash_palette_order");

       
    }

    protected override void NewAuthPlayer()
    {
        base.NewAuthPlayer();

        // Set after the base has prepared the new player's auth details, so this value is the one
        // kept.
        AuthDetails.authGameId = "hoopsmash";
    }

    protected override void ProcessUpdateAvailable()
    {
        base.ProcessUpdateAvailable();

        PopupBase.ShowPopup<PopupForceUpgrade>("Prefabs/Popups/ForceUpgradePopup");
    }
}

namespace HoopSmashServerObject
{
    /// <summary>
    /// A project specific game settings server object.
    /// </summary>
    [Serializable]
    public class HoopSmashGameSettings : GameSettings
    {
        # region ----- + VARIABLES +
        /// <summary>
        /// Client ID of the product that removes ads; HoopSmashProducts returns it as the no-ads
        /// product.
        /// </summary>
        public string noAdsClientID;

        public LevelSettings levelSettings;

        public GameplaySettings gameplaySettings;
        # endregion

        protected override void AddMappings()
        {
            // Base mappings first, then the three project fields under keys equal to their names.
            base.AddMappings();

            AddMapping("noAdsClientID", () => noAdsClientID);
            AddMapping("levelSettings", () => levelSettings);
            AddMapping("gameplaySettings", () => gameplaySettings);
        }

        public override bool IsNewer(ServerObjectBase serverObjectBase)
        {
            // Returns true for any object, so received settings are always treated as newer than
            // the current ones.
            return true;
        }

        //==========================================================
        #region --- + HoopSettings +
        //==========================================================

        [Serializable]
        public class GameplaySettings : ServerObjectBase
        {
            # region ----- + VARIABLES +
            public ShieldSettings shieldSettings;

            public RingSettings ringSettings;

            public ScoreSettings scoreSettings;

            /// <summary>
            /// When true, an unspent shield is kept into the next level; when false, starting a
            /// level drops it.
            /// </summary>
            public bool shieldPersists;

            public bool firstShieldFree;

            public string oneLastChanceText;
            # endregion

            protected override void AddMappings()
            {               
                AddMapping("ringSettings", () => ringSettings);

                AddMapping("shieldSettings", () => shieldSettings);

                AddMapping("scoreSettings", () => scoreSettings);

                AddMapping("shieldPersists", () => shieldPersists);

                AddMapping("oneLastChanceText", () => oneLastChanceText);

                AddMapping("firstShieldFree", () => firstShieldFree);
            }
        }
        #endregion

        //==========================================================
        #region --- + LevelSettings +
        //==========================================================

        [Serializable]
        public class LevelSettings : ServerObjectBase
        {
            # region ----- + VARIABLES +
            /// <summary>
            /// Starting values are one last chance per level and 15 hoops.
            /// </summary>
            public int numberOfOneLastChancePerLevel = 1;

            public int excessLevelsNumHoops = 15;
            # endregion

            protected override void AddMappings()
            {
                AddMapping("numberOfOneLastChancePerLevel", () => numberOfOneLastChancePerLevel);

                AddMapping("excessLevelsNumHoops", () => excessLevelsNumHoops);
            }
        }
        #endregion
    }

    #region ---- + Map Server Objects + ----

    /// <summary>
    /// Level definition received from the server; its own mapped fields are added after the
    /// ServerObjectDocument mappings.
    /// </summary>
    [Serializable]
    public class Level : ServerObjectDocument
    {
        public int numHoops;

        public float easySegmentChance;

        public float mediumSegmentChance;

        public float hardSegmentChance;

        public int seed;

        public int patternChance;

        public bool chunkOverride;

        public string[] chunks;

        protected override void AddMappings()
        {
            base.AddMappings();

            // Server keys differ from the field names: "max_hoops" fills numHoops, the "weight_"
            // keys fill the three segment chances, "override_client_ids" fills chunks, and
            // "chance_pattern" fills patternChance.
            AddMapping("max_hoops", () => numHoops);
            AddMapping("weight_easy", () => easySegmentChance);
            AddMapping("weight_medium", () => mediumSegmentChance);
            AddMapping("weight_hard", () => hardSegmentChance);

            AddMapping("seed", () => seed);

            AddMapping("chunkOverride", () => chunkOverride);
            AddMapping("override_client_ids", () => chunks);

            AddMapping("chance_pattern", () => patternChance);
        }
    }

    #endregion
}
