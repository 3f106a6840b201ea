using System;

namespace Evrario
{
    /// <summary>
    /// A top-level server document: a server object with its own id.
    /// </summary>
    [Serializable]
    public class ServerObjectDocument : ServerObjectBase
    {
        public string objectID;

        protected override void AddMappings()
        {
            AddMapping("id", () => objectID);
        }
    }
}
