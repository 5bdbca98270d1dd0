/*
 * Keeps one persistent audio object whose static members play named music and sound clips. Awake
 * takes this object's AudioSource as the music player and finds the object tagged AudioManager.
 * Start then marks that object to survive scene loads and runs INIT, which copies the ClipList
 * clips into static dictionaries and gives each sound its own child AudioSource. Every public
 * member is static and reads these shared fields, and the dictionaries stay null until INIT has
 * run. Music plays at master times music volume, and each sound at master times sound times a
 * per-call factor.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(ClipList)), RequireComponent(typeof(AudioSource)), RequireComponent(typeof(AudioListener))]
public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Found by tag in Awake; it is the parent of every sound source and the object kept across
    /// scenes.
    /// </summary>
    private static GameObject objectSelf;
    private static Dictionary<string, AudioClip> MusicClips;
    private static Dictionary<string, AudioSource> soundSources;

    public static AudioSource player;

    private static float soundVolume;
    private static float musicVolume;
    private static float masterVolume;

    private static bool mute;
    /// <summary>
    /// Master volume stored by _Mute while muted and written back on the next toggle.
    /// </summary>
    private static float tempMasterVolume;

    /// <summary>
    /// Sources paused by _Pause and not yet resumed; _UnPause empties it.
    /// </summary>
    private static List<AudioSource> pausedSources;

    private void Awake()
    {
        player = GetComponent<AudioSource>();
        objectSelf = GameObject.FindWithTag("AudioManager");
    }

    void Start()
    {
        mute = false;
        DontDestroyOnLoad(objectSelf);
        INIT();
    }

    private void INIT()
    {
        ClipList list = objectSelf.GetComponent<ClipList>();
        musicVolume = list.MusicVolume;
        masterVolume = list.MasterVolume;
        soundVolume = list.SoundVolume;

        pausedSources = new List<AudioSource>();

        player.loop = true;
        player.playOnAwake = false;

        MusicClips = new Dictionary<string, AudioClip>();
        soundSources = new Dictionary<string, AudioSource>();

        for (int i = 0; i < list.SoundClips.Count; i++)
        {
            // A repeated sound name makes Dictionary.Add throw, which ends INIT before the music
            // clips are loaded.
            _AddSound(list.SoundClips[i].name, list.SoundClips[i].audioClip);
        }

        for (int i = 0; i < list.MusicClips.Count; i++)
        {
            _AddMusic(list.MusicClips[i].name, list.MusicClips[i].audioClip);
        }

        // The inspector lists are emptied once copied, so from here on the clips live only in the
        // dictionaries.
        list.MusicClips.Clear();
        list.SoundClips.Clear();
    }

    public static string _GetMusicPlaying()
    {
        // Gives a name only while the player is actually playing, so a paused or stopped track
        // returns null. The name is the clip asset's own name, which need not match the key used
        // in _PlayMusic.
        if (player.isPlaying)
        {
            return player.clip.name;
        }

        return null;
    }

    /// <summary>
    /// Muting stores the current master volume and sets it to 0; unmuting writes the stored value
    /// back through the setter, so every source is rescaled. Example: master 0.8 becomes 0, then
    /// 0.8 again.
    /// </summary>
    public static void _Mute()
    {
        if (mute == true)
        {
            _MasterVolume = tempMasterVolume;
        }
        else
        {
            tempMasterVolume = _MasterVolume;
            _MasterVolume = 0f;
        }

        mute = !mute;
    }

    public static bool GetMute()
    {
        return mute;
    }

    private static void playSound(string name, float volume)
    {
        AudioSource source;
        // The indexer throws KeyNotFoundException for an unregistered name. The assignment is then
        // tested with Unity's object truth check, which fails for a destroyed source.
        if ((source = soundSources[name]))
        {
            // Stopping first makes a sound that is already playing restart from its beginning.
            // Example: master 1, volume 0.5 and sound 0.8 give 0.4.
            source.Stop();
            source.volume = masterVolume * volume * soundVolume;
            source.Play();
        }
    }

    public static void _AddSound(string name, AudioClip clip)
    {
        GameObject game;

        // Each sound gets its own GameObject named after it, parented under the manager, so it
        // persists with it and can overlap other sounds.
        game = new GameObject(name);
        game.transform.parent = objectSelf.transform;
        game.transform.localPosition = Vector2.zero;
        game.AddComponent<AudioSource>();
        AudioSource source;
        source = game.GetComponent<AudioSource>();
        source.loop = false;
        source.playOnAwake = false;
        source.clip = clip;

        soundSources.Add(name, source);
    }

    public static void _AddMusic(string name, AudioClip clip)
    {
        MusicClips.Add(name, clip);
    }

    /// <summary>
    /// Destroys the per-sound child objects and empties both dictionaries and the ClipList lists;
    /// clips must then be registered again with _AddSound and _AddMusic.
    /// </summary>
    public static void _Clear()
    {
        player.Stop();

        foreach (KeyValuePair<string, AudioSource> pair in soundSources)
        {
            Destroy(pair.Value.gameObject);
        }

        soundSources.Clear();
        MusicClips.Clear();

        ClipList list = objectSelf.GetComponent<ClipList>();

        list.MusicClips.Clear();
        list.SoundClips.Clear();
    }

    public static float _SoundVolume
    {
        get
        {
            return soundVolume;
        }
        set
        {
            if (soundVolume != value)
            {
                foreach (KeyValuePair<string, AudioSource> pair in soundSources)
                {
                    pair.Value.volume = value * masterVolume;
                }
                soundVolume = value;
            }
        }
    }

    public static float _MasterVolume
    {
        get
        {
            return masterVolume;
        }
        set
        {
            // Rescales every sound source and the music player to the new master value. Example:
            // value 0.5 with sound volume 0.8 gives sources 0.4.
            if (masterVolume != value)
            {
                foreach (KeyValuePair<string, AudioSource> pair in soundSources)
                {
                    pair.Value.volume = value * soundVolume;
                }

                player.volume = value * musicVolume;

                masterVolume = value;
            }
        }
    }

    public static float _MusicVolume
    {
        get
        {
            return musicVolume;
        }
        set
        {
            if (musicVolume != value)
            {
                musicVolume = value;
                player.volume = (musicVolume * masterVolume);
            }
        }
    }

    public static void _PlaySound(string name)
    {
        playSound(name, 1f);
    }

    public static void _PlaySound(string name, float volume)
    {
        playSound(name, volume);
    }

    public static void _PlayMusic(string name, bool fade = true, bool loop = true)
    {
        AudioClip newClip = null;

        // The indexer throws for an unknown name; on a hit the player restarts with the new clip
        // at master times music volume.
        if ((newClip = MusicClips[name]))
        {
            player.Stop();
            player.clip = newClip;
            player.loop = loop;
            player.volume = masterVolume * _MusicVolume;
            player.Play();
        }
    }

    public static void _Pause()
    {
        // Only sources playing right now are recorded, so a second _Pause before _UnPause adds
        // nothing for sources that are already paused.
        foreach (KeyValuePair<string, AudioSource> item in soundSources)
        {
            if (item.Value.isPlaying)
            {
                pausedSources.Add(item.Value);
                item.Value.Pause();
            }
        }

        if (player.isPlaying)
        {
            pausedSources.Add(player);
            player.Pause();
        }
    }

    public static void _UnPause()
    {
        // Walks backwards so that RemoveAt never shifts an entry still to be visited; Play resumes
        // a paused source from where it stopped.
        for (int i = pausedSources.Count - 1; i >= 0; i--)
        {
            pausedSources[i].Play();
            pausedSources.RemoveAt(i);
        }
    }

    /// <summary>
    /// Paused sources report not playing, so they are not stopped here; they stay in pausedSources
    /// and _UnPause will still play them.
    /// </summary>
    public static void _Stop(bool sound = true, bool music = true)
    {
        if (sound)
        {
            foreach (KeyValuePair<string, AudioSource> pair in soundSources)
            {
                if (pair.Value.isPlaying)
                {
                    pair.Value.Stop();
                }
            }
        }

        if (music && player.isPlaying)
        {
            player.Stop();
        }
    }
}
