using System;
using Evrario;

namespace LanneVik
{
    [Serializable]
    public class Quest : ServerObjectDocument
    {
        /// <summary>
        /// A localisation key whose text takes the goal as {0}.
        /// </summary>
        public string description;

        public int goal;

        public int reward;

        /// <summary>
        /// What the quest counts: rings_smashed, levels_completed or points_scored.
        /// </summary>
        public string counts;

        protected override void AddMappings()
        {
            base.AddMappings();
            AddMapping("description", () => description);
            AddMapping("goal", () => goal);
            AddMapping("reward", () => reward);
            AddMapping("counts", () => counts);
        }
    }
}
