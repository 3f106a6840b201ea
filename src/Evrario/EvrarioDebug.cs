/*
 * Declares named debug flags; PRODUCTS is the only one.
 */
namespace Evrario
{
    public static class EvrarioDebug
    {
        public enum Flags
        {
            PRODUCTS
        }
    }
}
