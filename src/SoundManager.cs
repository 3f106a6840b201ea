/*
 * Persistent singleton that plays looping background music and one-shot effects, gated by a static
 * sound-on flag saved in PlayerPrefs. Awake loads the flag, defaulting to on, and Start begins the
 * music only if the flag is on. PlayClip maps each AudioClipName to its clip and volume and skips
 * playback when sound is off.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public enum AudioClipName
{
	ballSmashClip,
	ringSmashClip,
	levelCompleteClip,
}

public class SoundManager : MonoBehaviour {

	//Static------------------------------
	public static SoundManager Instance { get; private set;}

	private static bool _isSoundOn;
	//------------------------------------

	//Serializefeilds---------------
	[Header("AudioSource")]
	public AudioSource bgSource;
	public AudioSource clipSource; 

	[Header("AudioClip")]
	public AudioClip bgClip;
	public AudioClip ballSmashClip;
	public AudioClip ringSmashClip;
	public AudioClip levelCompleteClip;

	//-------------------------------

	//Custom Propeties---------------
	public static bool IsSoundOn {
		get {
			return _isSoundOn;
		}

		// Setting the flag also saves it as 1 or 0. It does not touch the music already playing;
		// RefreshSoundSource applies that.
		set {
            _isSoundOn = value;

            if (_isSoundOn)
				PlayerPrefs.SetInt("IsSoundOn",1);
			else
				PlayerPrefs.SetInt("IsSoundOn",0);
		}
	}
	//-------------------------------


	//Awake------------
	void Awake()
	{
		if(Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(this.gameObject);
		}
		else
		{
			Destroy(this.gameObject);
		}


        // This line also runs on a duplicate being destroyed. The default of 1 turns sound on at
        // first launch.
        IsSoundOn = PlayerPrefs.GetInt("IsSoundOn",1) == 1 ? true : false;
    }
	//-----------------

	void Start()
	{
		PlayBackgroumdMusic ();
	}

	public void PlayClip(AudioClipName clipName)
	{
		switch(clipName)
		{
		case AudioClipName.ballSmashClip:
			_playClip (ballSmashClip, 0.4f);
			break;

		case AudioClipName.ringSmashClip:
			_playClip (ringSmashClip, 0.6f);
			break;

		case AudioClipName.levelCompleteClip:
			_playClip (levelCompleteClip, 1f);
			break;
		}
	}

	public void RefreshSoundSource()
	{
		// Muting keeps the music playing silently, so turning sound back on resumes it without
		// restarting.
		bgSource.mute = !IsSoundOn;
	}

	private void _playClip(AudioClip audioClip, float volume = 0.8f)
	{
		if (!IsSoundOn)
			return;

		clipSource.PlayOneShot (audioClip, volume);
	}

	private void PlayBackgroumdMusic()
	{
        if (!IsSoundOn)
            return;

		// Stopping first ensures a call restarts the music from the beginning.
		bgSource.Stop ();

		bgSource.loop = true;
		bgSource.clip = bgClip;
		bgSource.Play ();
	}
}
