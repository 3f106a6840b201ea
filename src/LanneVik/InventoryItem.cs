/*
 * Declares an inventory item document that maps six fields, from its code to its float prize
 * chance, under snake_case keys such as client_id and prize_chance, after the base document's
 * mappings.
 */
using System;
using Evrario;

namespace LanneVik
{
    [Serializable]
    public class InventoryItem : ServerObjectDocument
    {
        public string code;
        public string clientID;
        public string category;
        public string group;
        public string rarity;
        public float prizeChance;

        protected override void AddMappings()
        {
            base.AddMappings();
            AddMapping("code", () => code);
            AddMapping("client_id", () => clientID);
            AddMapping("category", () => category);
            AddMapping("group", () => group);
            AddMapping("rarity", () => rarity);
            AddMapping("prize_chance", () => prizeChance);
        }
    }
}
