using UnityEngine;
using UnityEngine.Audio;
using Core.Utils;
using System.Collections.Generic;

namespace Core.Audio
{
    public class AudioManager : MonoSingleton<AudioManager>
    {
        #region Constants
        // prefab name
        public const string PREFAB_NAME = "Prefabs/AudioManager";

        // Used for playing oneshot sounds (can be played on top of other sounds)
        public const int CHANNEL_ONESHOT = -1;

        /// <summary>
        /// These channel numbers are the default arguments of Play, Stop and the pause methods.
        /// </summary>
        public const int CHANNEL_MASTER = 0;
        public const int CHANNEL_MUSIC = 1;
        public const int CHANNEL_SFX = 2;

        private const string SAVE_FILE = "audio_settings.txt";
        private const string SFX_KEY = "sfx_key";
        private const string MUSIC_KEY = "music_key";
        private const string AUDIO_KEY = "audio_key";

        #endregion

        #region Serialized Attributes
        [SerializeField]
        private AudioClipGroup m_audioClips;

        [SerializeField]
        private AudioMixer m_audioMixer;

        // Mixer snapshots (affects pitch, volume, sfx, etc)

        [SerializeField]
        private AudioMixerSnapshot m_allSnapshot;
        [SerializeField]
        private AudioMixerSnapshot m_noneSnapshot;
        [SerializeField]
        private AudioMixerSnapshot m_musicSnapshot;
        [SerializeField]
        private AudioMixerSnapshot m_sfxSnapshot;

        // Number of max sounds that can be played on top of each other
        [SerializeField]
        private AudioMixerGroup[] m_oneShotGroups;

        #endregion

        #region Non-Serialized Attributes

        // A list of channels we use to play sounds
        // Music, master, sfx, etc.
        private List<AudioChannel> m_channels = new List<AudioChannel>();

        // Max number of sounds playing simulaneously
        private List<AudioChannel> m_oneShotChannels = new List<AudioChannel>();

        // The position of the music thats playing in seconds
        private float m_musicPausePosition;

        // index into one shot channels
        private int m_oneShotIndex;

        #endregion

        #region Audio Enabled/Disabled

        private bool m_sfxEnabled = true;
        private bool m_musicEnabled = true;
        private bool m_audioEnabled = true;

        public bool AudioEnabled { get { return m_audioEnabled; } }
        public bool MusicEnabled { get { return m_musicEnabled; } }
        public bool SFXEnabled { get { return m_sfxEnabled; } }

        #endregion

        #region Functions

        public static void Instantiate()
        {
            // method left empty to instantiate audio manager in Awake()
        }

        // To be called when you interact with the GUI
        public void SetAudioEnable(bool enable, bool save = false, bool sendAnalytic = true)
        {
            m_audioEnabled = enable;
            ApplySwitch(save);
        }

        // To be called when you interact with the GUI
        public void SetSFXEnable(bool enable, bool save = false)
        {
            m_sfxEnabled = enable;
            ApplySwitch(save);
        }

        // To be called when you interact with the GUI
        public void SetMusicEnable(bool enable, bool save = false)
        {
            m_musicEnabled = enable;
            ApplySwitch(save);
        }

        private void ApplySwitch(bool save)
        {
            UpdateChannels();
            if (save)
            {
                WriteAudioSettingsToFile();
            }
        }

        /// <summary>
        /// Moves the mixer to the snapshot of the switches and mutes the channels they turn off.
        /// </summary>
        public void UpdateChannels()
        {
            bool music = m_audioEnabled && m_musicEnabled;
            bool sfx = m_audioEnabled && m_sfxEnabled;

            AudioMixerSnapshot snapshot = music ? (sfx ? m_allSnapshot : m_musicSnapshot) : (sfx ? m_sfxSnapshot : m_noneSnapshot);
            snapshot.TransitionTo(0);

            m_channels[CHANNEL_MASTER].Source.mute = !m_audioEnabled;
            m_channels[CHANNEL_MUSIC].Source.mute = !music;
            m_channels[CHANNEL_SFX].Source.mute = !sfx;
            foreach (AudioChannel oneShot in m_oneShotChannels)
            {
                oneShot.Source.mute = !sfx;
            }
        }

        /// <summary>
        /// Silences everything while an ad plays; UpdateChannels brings the switches back.
        /// </summary>
        public void MuteForAds()
        {
            m_noneSnapshot.TransitionTo(0);
            foreach (AudioChannel channel in m_channels)
            {
                channel.Source.mute = true;
            }
            foreach (AudioChannel oneShot in m_oneShotChannels)
            {
                oneShot.Source.mute = true;
            }
        }
        #endregion

        #region Unity Methods

        /// <summary>
        /// Awake is called when the script instance is being loaded.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Start()
        {
            base.Start();
        }

        protected override void Init()
        {
            PopulateChannels();
            CreateOneShotChannels();
            ReadAudioSettingsFromFile();
            UpdateChannels();
        }

        /// <summary>
        /// The master, music and sfx channels, in the order of their channel numbers.
        /// </summary>
        private void PopulateChannels()
        {
            for (int channel = CHANNEL_MASTER; channel <= CHANNEL_SFX; channel++)
            {
                m_channels.Add(new AudioChannel(gameObject.AddComponent<AudioSource>()));
            }
        }

        /// <summary>
        /// The game is written out when it goes to the background or closes, so the switches are
        /// kept across runs.
        /// </summary>
        private void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                WriteAudioSettingsToFile();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            WriteAudioSettingsToFile();
        }


        private void CreateOneShotChannels()
        {
            foreach (AudioMixerGroup group in m_oneShotGroups)
            {
                AudioSource source = gameObject.AddComponent<AudioSource>();
                source.outputAudioMixerGroup = group;
                m_oneShotChannels.Add(new AudioChannel(source));
            }
        }


        public void SetLooping(int channel, bool looping, GameObject instigator = null)
        {
            m_channels[channel].Source.loop = looping;
        }

        /// <summary>
        /// Play the specified clipName and channel.
        /// </summary>
        /// <param name='clipName'>
        /// Clip name.
        /// </param>
        /// <param name='channel'>
        /// Channel.
        /// </param>
        /// <param name='delay'>
        /// Delay.
        /// </param>
        /// <param name='force'>
        /// Force.
        /// </param>
        public void Play(string clipName, int channel = 0, ulong delay = 0, bool force = true, bool looping = false, System.Action callback = null, GameObject instigator = null)
        {
            AudioClip clip = m_audioClips.GetClip(clipName);
            AudioSource source = m_channels[channel].Source;

            // Without force a clip already playing on the channel goes on from where it is.
            if (clip == null || (!force && source.isPlaying && source.clip == clip))
            {
                return;
            }

            source.clip = clip;
            source.loop = looping;
            source.Play(delay);
        }

        public void Play(AudioClipReference clipRef, int channel = 0, ulong delay = 0, bool force = true, bool looping = false, System.Action callback = null, GameObject instigator = null)
        {
            Play(clipRef.Name, channel, delay, force, looping, callback, instigator);
        }

        public void Stop(int channel = 0)
        {
            m_channels[channel].Source.Stop();
        }

        public void PlayOneShot(string clipName, int channel, float volume = 1)
        {
            PlayOneShot(new AudioClipReference(clipName), channel, volume);
        }

        public void PlayOneShot(AudioClipReference clip, int channel = 0, float volume = 1)
        {
            if (channel == CHANNEL_ONESHOT)
            {
                PlayOneShotChannel(clip, volume);
            }
            else
            {
                m_channels[channel].Source.PlayOneShot(m_audioClips.GetClip(clip.Name), volume);
            }
        }

        /// <summary>
        /// Takes the one-shot channels in turn, so up to their number of sounds overlap.
        /// </summary>
        private void PlayOneShotChannel(AudioClipReference clip, float volume)
        {
            m_oneShotChannels[m_oneShotIndex].Source.PlayOneShot(m_audioClips.GetClip(clip.Name), volume);
            m_oneShotIndex = (m_oneShotIndex + 1) % m_oneShotChannels.Count;
        }

        /// <summary>
        /// The clip plays at once on a one-shot channel; the sounds are not placed in space.
        /// </summary>
        public void PlayClipAtPoint(AudioClipReference clip, Vector3 position = default(Vector3))
        {
            PlayOneShotChannel(clip, 1);
        }
        #endregion

        #region Properties
        public AudioClipReference GetClipAtIndex(int i)
        {
            return m_audioClips.GetClipAtIndex(i).name;
        }
        #endregion

        #region Loading + Saving

        /// <summary>
        /// One "key=0|1" line a switch; a missing file or key leaves that switch on.
        /// </summary>
        private void ReadAudioSettingsFromFile()
        {
            string path = System.IO.Path.Combine(Application.persistentDataPath, SAVE_FILE);
            if (!System.IO.File.Exists(path))
            {
                return;
            }

            foreach (string line in System.IO.File.ReadAllLines(path))
            {
                string[] pair = line.Split('=');
                bool enabled = pair.Length < 2 || pair[1] != "0";
                switch (pair[0])
                {
                    case AUDIO_KEY: m_audioEnabled = enabled; break;
                    case MUSIC_KEY: m_musicEnabled = enabled; break;
                    case SFX_KEY: m_sfxEnabled = enabled; break;
                }
            }
        }

        #endregion

        #region Volume
        public void SetChannelVolumeInTime(int channel, float volume, float time)
        {
            StartCoroutine(SetVolumeInTime(m_channels[channel].Source, volume, time));
        }

        /// <summary>
        /// Fades linearly from the current volume to the target. From 1.0 to 0 over 2 s at 0.5 s
        /// frames gives 0.75, 0.5, 0.25, then 0. The final assignment sets the exact target after
        /// the last step. With time 0 or below the loop is skipped and the volume is set at once,
        /// so there is no division by zero.
        /// </summary>
        System.Collections.IEnumerator SetVolumeInTime(AudioSource source, float volume, float time)
        {
            float initialVolume = source.volume;
            float timer = 0;
            while (timer < time)
            {
                // Scaled deltaTime, so while Time.timeScale is 0 the timer never advances and the
                // fade does not progress.
                timer += Time.deltaTime;
                source.volume = Mathf.Lerp(initialVolume, volume, timer / time);
                yield return null;
            }
            source.volume = volume;
        }

        #endregion

        #region Saving
        private void WriteAudioSettingsToFile()
        {
            string path = System.IO.Path.Combine(Application.persistentDataPath, SAVE_FILE);
            System.IO.File.WriteAllLines(path, new string[]
            {
                AUDIO_KEY + "=" + (m_audioEnabled ? 1 : 0),
                MUSIC_KEY + "=" + (m_musicEnabled ? 1 : 0),
                SFX_KEY + "=" + (m_sfxEnabled ? 1 : 0)
            });
        }

        #endregion

        #region Pause Music

        /// <summary>
        /// With the defaults this acts on the master channel with a time of 0.
        /// </summary>
        public void PauseChannel(int channel = CHANNEL_MASTER, float time = 0)
        {
            AudioSource source = m_channels[channel].Source;
            if (channel == CHANNEL_MUSIC)
            {
                m_musicPausePosition = source.time;
            }
            source.Pause();
        }

        /// <summary>
        /// The music goes on from where it was paused, fading back in over the time given.
        /// </summary>
        public void UnpauseChannel(int channel = CHANNEL_MASTER, float time = 0)
        {
            AudioSource source = m_channels[channel].Source;
            if (channel == CHANNEL_MUSIC)
            {
                source.time = m_musicPausePosition;
            }
            float volume = source.volume;
            source.volume = 0;
            source.UnPause();
            StartCoroutine(SetVolumeInTime(source, volume, time));
        }

        #endregion
    }
}
