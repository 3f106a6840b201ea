using Core.Utils;
using LanneVik;

namespace Evrario.Market
{
    /// <summary>
    /// The player's currency balances.
    /// </summary>
    public class BankManager : MonoSingleton<BankManager>
    {
        public bool CanAffordProduct(Product product)
        {
            return false;
        }
    }
}
