/*
 * Persistent singleton holding the music and sound switches: both load from encrypted prefs,
 * default to on and are saved on each toggle. Music is played or paused to match, and
 * PlayAudioSource plays effects only while sound is on.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    static SoundManager _instance = null;
    public bool soundEnabled;
    public bool musicEnabled;
    public AudioSource music;

    public static SoundManager GetInstance()
    {
        return _instance;
    }
    void Awake()
    {
        // A copy arriving with a later scene destroys its own object, so the first instance, kept
        // across loads, stays the only one.
        if (_instance != null)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(this);
        _instance = this;

        if (PlayerPrefs.HasKey(GameConstants.MUSIC_ENABLED))
        {
            // A stored 1 means on; any other stored value means off.
            musicEnabled = (EncryptedPlayerPrefs.GetInt(GameConstants.MUSIC_ENABLED) == 1)? true : false;
        }
        else
        {
            musicEnabled = true;
        }
        if (PlayerPrefs.HasKey(GameConstants.SOUND_ENABLED))
        {
            soundEnabled = (EncryptedPlayerPrefs.GetInt(GameConstants.SOUND_ENABLED) == 1) ? true : false;
        }
        else
        {
            soundEnabled = true;
        }

        UpdateMusicStatus();
    }

    public void UpdateMusicStatus()
    {
        if (musicEnabled)
        {
            music.Play();
        }
        else if (music.isPlaying)
        {
            music.Pause();
        }
    }

    public void ToggleMusic()
    {
        musicEnabled = !musicEnabled;
        UpdateMusicStatus();
        EncryptedPlayerPrefs.SetInt(GameConstants.MUSIC_ENABLED, (musicEnabled)? 1 : 0);
    }

    public void ToggleSound()
    {
        soundEnabled = !soundEnabled;
        // Sound needs no further action here, since PlayAudioSource checks the flag on every call.
        EncryptedPlayerPrefs.SetInt(GameConstants.SOUND_ENABLED, (soundEnabled) ? 1 : 0);
    }

    public void PlayAudioSource(AudioSource src)
    {
        if (soundEnabled)
        {
            src.Play();
        }
    }
}
