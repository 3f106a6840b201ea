/*
 * Declares a document holding an array of quest level IDs, mapped under quest_level_ids; the array
 * starts null.
 */
using System;
using Evrario;

namespace LanneVik
{
    [Serializable]
    public class QuestOrder : ServerObjectDocument
    {
        public string[] questLevelIDs;

        protected override void AddMappings()
        {
            base.AddMappings();
            AddMapping("quest_level_ids", () => questLevelIDs);
        }
    }
}
