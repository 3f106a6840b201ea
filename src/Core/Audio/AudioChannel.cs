using UnityEngine;

namespace Core.Audio
{
    /// <summary>
    /// One channel the AudioManager plays sounds on (master, music, sfx or a one-shot slot), over
    /// an AudioSource of its own.
    /// </summary>
    public class AudioChannel
    {
        private AudioSource m_source;

        public AudioChannel(AudioSource source)
        {
            m_source = source;
        }

        public AudioSource Source
        {
            get { return m_source; }
        }
    }
}
