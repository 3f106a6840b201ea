/*
 * Declares a document holding one integer index, mapped under current_mutation_index after the
 * base document's mappings.
 */
using System;
using Evrario;

namespace LanneVik
{
    [Serializable]
    public class MutationHistoryData : ServerObjectDocument
    {
        public int currentMutationIndex;

        protected override void AddMappings()
        {
            base.AddMappings();
            AddMapping("current_mutation_index", () => currentMutationIndex);
        }
    }
}
