/*
 * Server-side document holding a dictionary of string keys to integer balances, which AddMappings
 * exposes under the name "balances".
 */
using System;
using System.Collections.Generic;
using Evrario;
using System.Linq.Expressions;

namespace LanneVik
{
    [System.Serializable]
    public class Bank : Evrario.ServerObjectDocument
    {
        public Bank()
        {
        }

        protected override void AddMappings()
        {
            // Keeps the base class mappings before adding this type's own.
            base.AddMappings();
            this.AddMapping<Dictionary<string,int>>("balances", () => this.balances, false);
        }

        public Dictionary<string,int> balances;
    }
}
