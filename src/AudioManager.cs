using UnityEngine;

/// <summary>
/// Plays sounds and music through AudioSources on one lasting "AudioManager" object: one child
/// per sound, named by the sound, and one child "Music". Clips load from Resources/Sound.
/// </summary>
public static class AudioManager
{
    const string MUSIC_CHILD = "Music";

    static GameObject root;
    static string musicName;
    static bool musicMute;
    static bool soundMute;

    static Transform Root
    {
        get
        {
            // The object can be destroyed from outside (scene teardown), so it is made again.
            if (root == null)
            {
                root = new GameObject("AudioManager");
                Object.DontDestroyOnLoad(root);
            }
            return root.transform;
        }
    }

    /// <summary>
    /// The child source called name, made with the given mute flag when missing.
    /// </summary>
    static AudioSource GetSource(string name, bool mute)
    {
        Transform child = Root.Find(name);
        if (child != null)
        {
            return child.GetComponent<AudioSource>();
        }
        GameObject obj = new GameObject(name);
        obj.transform.SetParent(Root);
        AudioSource source = obj.AddComponent<AudioSource>();
        source.mute = mute;
        return source;
    }

    public static void PlaySound(string name)
    {
        PlaySound(name, false, true);
    }

    /// <summary>
    /// restart: true plays the sound from the start even while it is playing (clicks); false
    /// leaves a sound that is already playing alone (victory, destroy, engine).
    /// </summary>
    public static void PlaySound(string name, bool loop, bool restart)
    {
        AudioSource source = GetSource(name, soundMute);
        if (source.clip == null)
        {
            source.clip = Resources.Load<AudioClip>("Sound/" + name);
        }
        source.loop = loop;
        if (restart || !source.isPlaying)
        {
            source.Play();
        }
    }

    public static void StopSound()
    {
        StopSound(null);
    }

    /// <summary>
    /// null stops every sound.
    /// </summary>
    public static void StopSound(string name)
    {
        AudioSource[] sources = Root.GetComponentsInChildren<AudioSource>(true);
        for (int i = 0; i < sources.Length; i++)
        {
            if (sources[i].name != MUSIC_CHILD && (name == null || sources[i].name == name))
            {
                sources[i].Stop();
            }
        }
    }

    public static void PlayMusic(string name, bool loop)
    {
        AudioSource source = GetSource(MUSIC_CHILD, musicMute);
        musicName = name;
        source.clip = Resources.Load<AudioClip>("Sound/" + name);
        source.loop = loop;
        source.Play();
    }

    public static void StopMusic()
    {
        GetSource(MUSIC_CHILD, musicMute).Stop();
    }

    /// <summary>
    /// null stops whatever music plays.
    /// </summary>
    public static void StopMusic(string name)
    {
        if (name == null || name == musicName)
        {
            StopMusic();
        }
    }

    public static void SetMusicMute(bool mute)
    {
        musicMute = mute;
        GetSource(MUSIC_CHILD, mute).mute = mute;
    }

    public static void SetSoundMute(bool mute)
    {
        soundMute = mute;
        AudioSource[] sources = Root.GetComponentsInChildren<AudioSource>(true);
        for (int i = 0; i < sources.Length; i++)
        {
            if (sources[i].name != MUSIC_CHILD)
            {
                sources[i].mute = mute;
            }
        }
    }
}
