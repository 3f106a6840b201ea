namespace Evrario
{
    /// <summary>
    /// The downloaded media of the cross-promotion ads, shared by all locations.
    /// </summary>
    public class CrossPromotionCache
    {
        public void Init()
        {
        }
    }
}
