using UnityEngine;

namespace Core.Audio
{
    /// <summary>
    /// The asset that holds the game's audio clips.
    /// </summary>
    public class AudioClipGroup : ScriptableObject
    {
    }
}
