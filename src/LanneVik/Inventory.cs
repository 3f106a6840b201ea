using System;
using System.Collections.Generic;
using Evrario;

namespace LanneVik
{
    /// <summary>
    /// What the player owns: item code → amount.
    /// </summary>
    [Serializable]
    public class Inventory : ServerObjectDocument
    {
        public Dictionary<string, int> items = new Dictionary<string, int>();

        protected override void AddMappings()
        {
            base.AddMappings();
            AddMapping("items", () => items);
        }
    }
}
