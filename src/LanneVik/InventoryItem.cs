using System;
using Evrario;

namespace LanneVik
{
    [Serializable]
    public class InventoryItem : ServerObjectDocument
    {
        public string code;
        public string clientID;
        public float prizeChance;

        protected override void AddMappings()
        {
            base.AddMappings();
            AddMapping("code", () => code);
            AddMapping("client_id", () => clientID);
            AddMapping("prize_chance", () => prizeChance);
        }
    }
}
