using UnityEngine;

namespace Evrario
{
    /// <summary>
    /// The setting asset Settings/Server: where the backend is.
    /// </summary>
    public class ServerSettings : ScriptableObject
    {
        public string url;
    }
}
