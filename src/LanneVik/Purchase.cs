/*
 * Declares a purchase document carrying a product code, mapped under product_code after the base
 * document's mappings.
 */
using System;
using Evrario;

namespace LanneVik
{
    [Serializable]
    public class Purchase : ServerObjectDocument
    {
        public string productCode;

        protected override void AddMappings()
        {
            base.AddMappings();
            AddMapping("product_code", () => productCode);
        }
    }
}
