/*
 * Declares a product category document that adds one field, code, mapped under the key code.
 */
using System;
using Evrario;

namespace LanneVik
{
    [Serializable]
    public class ProductCategory : ServerObjectDocument
    {
        public string code;

        protected override void AddMappings()
        {
            base.AddMappings();
            AddMapping("code", () => code);
        }
    }
}
