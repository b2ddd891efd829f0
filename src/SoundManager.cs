using UnityEngine;

/// <summary>
/// Music and sound effects. One instance lives across scenes; its mute is kept in the profile.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public AudioClip fail;
    public AudioClip victory;

    static SoundManager instance;

    AudioSource music;
    AudioSource effects;

    /// <summary>
    /// A destroyed manager compares equal to null, so a new one is made then.
    /// </summary>
    public static SoundManager GetInstance()
    {
        if (instance == null)
        {
            instance = new GameObject("SoundManager").AddComponent<SoundManager>();
        }
        return instance;
    }

    void Awake()
    {
        // A scene's manager gives way to the one already kept.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);

        music = gameObject.AddComponent<AudioSource>();
        music.loop = true;
        effects = gameObject.AddComponent<AudioSource>();
        music.mute = effects.mute = Profile.LoadSoundMute();
    }

    public bool mute
    {
        get { return music.mute; }
        set
        {
            music.mute = value;
            effects.mute = value;
            Profile.SaveSoundMute(value);
        }
    }

    /// <summary>
    /// The clip already playing goes on; a stopped one or another clip starts from the beginning.
    /// </summary>
    public void PlayMusic(AudioClip clip)
    {
        if (music.clip != clip || !music.isPlaying)
        {
            music.clip = clip;
            music.Play();
        }
    }

    public void StopMusic()
    {
        music.Pause();
    }

    public void ContinueMusic()
    {
        music.UnPause();
    }

    public void PlayOneShot(AudioClip clip)
    {
        PlayOneShot(clip, 1f);
    }

    public void PlayOneShot(AudioClip clip, float pitch)
    {
        effects.pitch = pitch;
        effects.PlayOneShot(clip);
    }
}
