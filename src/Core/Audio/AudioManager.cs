using UnityEngine;
using UnityEngine.Audio;
using Core.Utils;
using System.Collections.Generic;

namespace Core.Audio
{
    /// <summary>
    /// Nearly every method has an empty body, so playing, stopping, pausing and saving currently
    /// have no effect.
    /// </summary>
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

        /// <summary>
        /// These always return false, whatever the m_audioEnabled, m_musicEnabled and m_sfxEnabled
        /// fields hold.
        /// </summary>
        public bool AudioEnabled { get { return false; } }
        public bool MusicEnabled { get { return false; } }
        public bool SFXEnabled { get { return false; } }

        #endregion

        #region Functions

        public static void Instantiate()
        {
            // method left empty to instantiate audio manager in Awake()
        }

        // To be called when you interact with the GUI
        public void SetAudioEnable(bool enable, bool save = false, bool sendAnalytic = true)
        {

        }

        // To be called when you interact with the GUI
        public void SetSFXEnable(bool enable, bool save = false)
        {

        }

        // To be called when you interact with the GUI
        public void SetMusicEnable(bool enable, bool save = false)
        {

        }

        public void UpdateChannels()
        {
        }

        public void MuteForAds()
        {
        }
        #endregion

        #region Unity Methods

        /// <summary>
        /// Awake is called when the script instance is being loaded.
        /// </summary>
        protected override void Awake()
        {

        }

        protected override void Start()
        {

        }

        protected override void Init()
        {
        }

        private void PopulateChannels()
        {

        }


        private void CreateOneShotChannels()
        {

        }


        public void SetLooping(int channel, bool looping, GameObject instigator = null)
        {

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

        }

        public void Play(AudioClipReference clipRef, int channel = 0, ulong delay = 0, bool force = true, bool looping = false, System.Action callback = null, GameObject instigator = null)
        {

        }

        public void Stop(int channel = 0)
        {

        }

        public void PlayOneShot(string clipName, int channel, float volume = 1)
        {

        }

        public void PlayOneShot(AudioClipReference clip, int channel = 0, float volume = 1)
        {

        }

        private void PlayOneShotChannel(AudioClipReference clip, float volume)
        {

        }

        public void PlayClipAtPoint(AudioClipReference clip, Vector3 position = default(Vector3))
        {

        }
        #endregion

        #region Properties
        public AudioClipReference GetClipAtIndex(int i)
        {
            return null;
        }
        #endregion

        #region Loading + Saving

        private void ReadAudioSettingsFromFile()
        {
        }

        #endregion

        #region Volume
        public void SetChannelVolumeInTime(int channel, float volume, float time)
        {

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
        }

        #endregion

        #region Pause Music

        /// <summary>
        /// With the defaults this acts on the master channel with a time of 0.
        /// </summary>
        public void PauseChannel(int channel = CHANNEL_MASTER, float time = 0)
        {

        }

        public void UnpauseChannel(int channel = CHANNEL_MASTER, float time = 0)
        {
        }

        #endregion
    }
}
