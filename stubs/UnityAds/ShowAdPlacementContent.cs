// Stand-in for Unity Ads (UnityEngine.Monetization): a blank ad that finishes on the next frame.
namespace UnityEngine.Monetization
{
    public class ShowAdPlacementContent : PlacementContent
    {
        public ShowAdPlacementContent(string placementId) : base(placementId)
        {
        }

        /// <summary>
        /// Callers store their own completion callback after Show returns, so the result comes later.
        /// </summary>
        public void Show(ShowAdCallbacks callbacks)
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                if (callbacks != null && callbacks.finishCallback != null)
                {
                    callbacks.finishCallback(ShowResult.Finished);
                }
            });
        }
    }
}
