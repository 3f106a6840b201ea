using Core.Utils;
using LanneVik;

namespace Evrario.Market
{
    /// <summary>
    /// The player's currency balances: the backend's bank plus the bank mutations not yet confirmed.
    /// </summary>
    public class BankManager : MonoSingleton<BankManager>
    {
        private Bank m_bank = new Bank();

        public int GetBalance(string currency)
        {
            int balance = 0;
            if (m_bank.balances != null)
            {
                m_bank.balances.TryGetValue(currency, out balance);
            }
            return balance + MonoSingleton<MutationHistoryManager>.Instance.GetBankMutation(currency);
        }

        public bool CanAffordProduct(Product product)
        {
            return GetBalance(product.GetCostCurrency()) >= product.GetCost();
        }

        /// <summary>
        /// The backend's bank, as fetched or as answered to the mutations sent.
        /// </summary>
        public void SetBank(Bank bank)
        {
            if (bank != null)
            {
                m_bank = bank;
            }
        }
    }
}
