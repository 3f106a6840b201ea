// Stand-in for Unity Ads (UnityEngine.Monetization): the content of a placement.
namespace UnityEngine.Monetization
{
    public class PlacementContent
    {
        public PlacementContent(string placementId)
        {
            this.placementId = placementId;
        }

        public string placementId { get; private set; }
    }
}
