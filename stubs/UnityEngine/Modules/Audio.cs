// Stand-in for the Unity engine's audio module (UnityEngine, UnityEngine.Audio): clips are blank placeholders, sources and mixers are plain state, nothing is heard.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        private AudioClip m_clip;
        private float m_volume = 1f;
        private bool m_loop;
        private bool m_mute;
        private bool m_isPlaying;
        private float m_time;
        private Audio.AudioMixerGroup m_outputAudioMixerGroup;

        public AudioClip clip { get { return m_clip; } set { m_clip = value; } }
        public float volume { get { return m_volume; } set { m_volume = Mathf.Clamp01(value); } }
        public bool loop { get { return m_loop; } set { m_loop = value; } }
        public bool mute { get { return m_mute; } set { m_mute = value; } }
        public float time { get { return m_time; } set { m_time = value; } }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get { return m_outputAudioMixerGroup; } set { m_outputAudioMixerGroup = value; } }

        // A blank clip has no end: the source plays until it is stopped.
        public bool isPlaying { get { return m_isPlaying; } }

        public void Play()
        {
            m_isPlaying = true;
        }

        public void Play(ulong delay)
        {
            m_isPlaying = true;
        }

        public void Stop()
        {
            m_isPlaying = false;
        }

        public void Pause()
        {
            m_isPlaying = false;
        }

        public void UnPause()
        {
            m_isPlaying = true;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            // A one-shot of a blank clip ends at once and leaves the source's state as it was.
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
    }

    public class AudioMixerGroup : Object
    {
    }

    public class AudioMixerSnapshot : Object
    {
        public void TransitionTo(float timeToReach)
        {
            // Nothing is heard: the mixer has no state to move.
        }
    }
}
