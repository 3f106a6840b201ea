using Core.XP;

namespace Core.Utils
{
    /// <summary>
    /// The first time user experience is done once BucketXP's has_seen_ftue flag is saved.
    /// </summary>
    public static class FTUE
    {
        public static bool GetDone()
        {
            return SaveDataManager.GetBool(BucketXP.HAS_SEEN_FTUE, false);
        }
    }
}
