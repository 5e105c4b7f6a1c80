/*
 * Central audio player: one AudioManager survives scene loads, plays the music source and sends
 * one-shot effects through sfxSource, and re-reads the Music and SFX PlayerPrefs ints every frame
 * as volume multipliers. Other scripts reach it through the static instance and pass a Sound to
 * PlaySFX.
 */
using System.Collections.Generic;
using UnityEngine.Audio;
using UnityEngine;

[System.Serializable]
public class Sound
{
    public AudioClip clip;
    public SoundSetting setting;
}

[System.Serializable]
public class SoundSetting
{
    public bool loop;
    public float minPitch = 1, maxPitch = 1;
    public float volume = 1;
}

[System.Serializable]
public class SoundList
{
    public List<Sound> sounds = new List<Sound>();
}

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    public float musicVolume;
    public float sfxVolume;
    public List<Sound> sounds = new List<Sound>();
    public List<Sound> musics = new List<Sound>();
    
    [SerializeField]
    private AudioSource sfxSource;
    [SerializeField]
    private AudioSource musicSource;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);

        // The first manager keeps the instance; a copy placed in a later scene is destroyed.
        if (instance == null)
        {
            instance = this;
        }

        else
        {
            Destroy(gameObject);
        }

        musicSource.Play();
    }

    private void Update()
    {
        musicSource.volume = musicVolume;
        musicVolume = PlayerPrefs.GetInt("Music");
        sfxVolume = PlayerPrefs.GetInt("SFX");
    }

    public void PlaySFX(Sound sound)
    {
        sfxSource.pitch = Random.Range(sound.setting.minPitch, sound.setting.maxPitch);
        // Example: setting volume 0.8 with the SFX pref at 1 gives 0.8; the muted setting stores
        // 0, giving silence.
        sfxSource.volume = sound.setting.volume * sfxVolume;
        sfxSource.PlayOneShot(sound.clip);
    }
}
