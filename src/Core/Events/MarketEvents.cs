/*
 * Static, parameterless notice that products have been fetched, raised through
 * SendProductsFetchedEvent.
 */
namespace Core.Events
{
    public class MarketEvents
    {
        public delegate void ProductsFetchedDelegate();

        public static event ProductsFetchedDelegate ProductsFetched;

        public static void SendProductsFetchedEvent()
        {
            // Invoking an event with no subscribers would throw, so it is skipped.
            if (ProductsFetched != null)
            {
                ProductsFetched();
            }
        }
    }
}
