// Stand-in for Unity Ads (UnityEngine.Monetization): how a shown ad ended.
namespace UnityEngine.Monetization
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }
}
