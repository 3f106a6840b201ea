using UnityEngine;

namespace Core.Audio
{
    /// <summary>
    /// The asset that holds the game's audio clips, found by name.
    /// </summary>
    public class AudioClipGroup : ScriptableObject
    {
        [SerializeField]
        private AudioClip[] m_clips;

        public AudioClip GetClip(string clipName)
        {
            for (int i = 0; i < m_clips.Length; i++)
            {
                if (m_clips[i].name == clipName)
                {
                    return m_clips[i];
                }
            }
            return null;
        }

        public AudioClip GetClipAtIndex(int index)
        {
            return m_clips[index];
        }
    }
}
