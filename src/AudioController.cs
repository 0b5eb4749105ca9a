/*
 * Plays sound effects and looping ambient audio, with mute settings stored in PlayerPrefs. Each
 * Sound holds a pool of AudioSources so one effect can overlap itself. AudioController picks a
 * Sound by casting a SoundType to an index into sounds, so that array must follow the enum order
 * and cover every value. Update drives each Sound's optional pitch and volume oscillation.
 */
using UnityEngine;

[System.Serializable]
public class Sound
{
    public AudioSource [] audio;
    public string name;
    public float volume;

    public bool varyFreq;
    public bool varyVolume;
    public float minFreq;
    public float maxFreq;
    public float minVolume;
    public float maxVolume;

    public bool isLoop = false;

    /// <summary>
    /// Starts the first idle source in the pool. With forcePlay the first source is restarted even
    /// if it is busy. If all sources are busy and forcePlay is false, nothing plays.
    /// </summary>
    public void play(bool loop, bool forcePlay = false)
    {
        foreach (AudioSource s in audio)
        {
            if (!s.isPlaying || forcePlay)
            {
                s.loop = loop;
                isLoop = loop;
                s.volume = volume;
                s.Play();
                break;
            }
        }
    }

    /// <summary>
    /// Stops only the first playing source in the pool.
    /// </summary>
    public void stop()
    {
        foreach (AudioSource s in audio)
        {
            if (s.isPlaying)
            {
                s.loop = false;
                s.Stop();
                break;
            }
        }
    }
    public void update()
    {
        if (varyFreq)
        {
            // PingPong runs from 0 up to the range and back at one unit per second, acting only on
            // the first source. With minFreq 0.8 and maxFreq 1.2 the range is 0.4, so at Time.time
            // 0.5 the pitch is 0.8 + 0.3 = 1.1.
            audio[0].pitch = Mathf.PingPong (Time.time, maxFreq - minFreq) + minFreq;
        }
        if (varyVolume)
        {
            audio[0].volume = Mathf.PingPong(Time.time, maxVolume - minVolume) + minVolume;
        }
    }
}
public class AudioController : MonoBehaviour {

    public enum SoundType
    {
        ST_COIN = 0,
        ST_ROCKET_ALARM = 1,
        ST_ROCKET = 2,
        ST_CRASH = 3,
        ST_EXPLOSION = 4,
        ST_GAME_START = 5,
        ST_PLAYER_WINGS = 6,
        ST_PLAYER_MECH = 7,
        ST_PLAYER_HANDS = 8,
        ST_BUTTON = 9,
        ST_PLAYER_FALLING = 10,
        ST_NEW_PLAYER_UNLOCKED = 11,
        ST_MENU_PLAYER_UNLOCKED = 12,
        ST_CHOOSE_PLAYER = 13,
        ST_OUTOFSCREEN_PLAYER = 14,
        ST_AFTERDEAD_PLAYER = 15,
        ST_NEWRANK = 16
    }

    public static AudioController instance;
    public bool isAmbientMuted = false;

    bool isAllSoundMuted = false;
    public AudioSource ambient;

    public float ambientVolumeGameVal = 1f;
    public float ambientVolumeNormalVal = 0.3f;

    public Sound [] sounds;

    public bool isSoundMuted
    {
        get
        {
            return isAllSoundMuted;
        }
        set
        {
            // Muting stops sounds whose last play was looping, since they would otherwise keep
            // running. Unmuting does not restart them.
            if (value)
            {
                foreach(Sound s in sounds)
                {
                    if (s.isLoop)
                    {
                        s.stop();
                    }
                }
            }
            isAllSoundMuted = value;
        }
    }

    public void playSound(SoundType type, bool isLoop = false, bool forcePlay = false)
    {
        Sound s = sounds[(int)type];
        if (!isAllSoundMuted)
        {
            s.play(isLoop, forcePlay);
        }
    }
    public void stopSound(SoundType type)
    {
        Sound s = sounds[(int)type];
        s.stop();
    }

    public void playAmbient()
    {
        if (!isAmbientMuted)
        {
            if (!ambient.isPlaying)
            {
                ambient.Play();
            }

        }
    }
    public void setAmbientVolumeGame()
    {
        ambient.volume = ambientVolumeGameVal;
    }

    public void setAmbientVolumeNormal()
    {
        ambient.volume = ambientVolumeNormalVal;
    }
    public void stopAmbient()
    {
        ambient.Pause();
    }
    void Update()
    {
        foreach(Sound s in sounds)
        {
            s.update();
        }
    }
	// Use this for initialization
	void Start () {
        instance = this;
        isAmbientMuted = PlayerPrefs.GetInt("AmbientMuted",0) == 1;
        // Assigned through the property, so a stored mute also stops any looping sounds.
        isSoundMuted = PlayerPrefs.GetInt("SoundsMuted", 0) == 1;
        if (isAmbientMuted)
        {
            stopAmbient();
        }
    }
}
