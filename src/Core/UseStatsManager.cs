using Core.Utils;

namespace Core
{
    /// <summary>
    /// Counts the boots of the game and tells whether this run is the first of a new app version.
    /// </summary>
    public class UseStatsManager : MonoSingleton<UseStatsManager>
    {
        private const string NUMBER_OF_BOOTS_KEY = "number_of_boots";
        private const string LAST_VERSION_KEY = "last_app_version";

        private int m_numberOfBoots;

        public bool IsNewVersion { get; private set; }

        protected override void Init()
        {
            m_numberOfBoots = SaveDataManager.GetInt(NUMBER_OF_BOOTS_KEY, 0) + 1;
            SaveDataManager.SetInt(NUMBER_OF_BOOTS_KEY, m_numberOfBoots);

            string version = UnityEngine.Application.version;
            // A first install has no saved version, so it counts as a new version too.
            IsNewVersion = SaveDataManager.GetString(LAST_VERSION_KEY, string.Empty) != version;
            SaveDataManager.SetString(LAST_VERSION_KEY, version);
        }

        public int GetNumberOfBoots()
        {
            return m_numberOfBoots;
        }
    }
}
