/*
 * Drives the audio and effect managers through a fresh engine and checks what they visibly do. It
 * covers source volumes and play state, the music track and its looping, the mute and pause round
 * trips, a timed music change, and the size and reuse of the particle pool. Each test resets with
 * Host.Fresh, builds the start scene from Level.Managers and runs one Engine.Frame before
 * asserting, so the managers' startup has already run. Each test ends by requiring Engine.Errors
 * to be empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AudioTests
{
    /// <summary>
    /// Finds the child object named after a sound. The manager is expected to hold one such child
    /// for each entry of Level.Sounds.
    /// </summary>
    static AudioSource Source(string sound) { return GameObject.Find(sound).GetComponent<AudioSource>(); }

    [Fact]
    public void Audio()
    {
        Host.Fresh();
        Host.Load("start", () =>
        {
            Level.Managers();
            // The master volume is set inside the build lambda, before the first frame, so every
            // later volume check sees 0.8.
            GameObject.FindWithTag("AudioManager").GetComponent<ClipList>().MasterVolume = 0.8f;
        });
        Engine.Frame();
        ClipList list = GameObject.FindWithTag("AudioManager").GetComponent<ClipList>();
        Assert.Empty(list.SoundClips);
        Assert.Equal(Level.Sounds.Length, GameObject.FindWithTag("AudioManager").transform.childCount);

        AudioManager._PlaySound("Attack", 0.5f);
        // The requested 0.5 times the 0.8 master volume gives 0.4, compared to three decimal
        // places.
        Assert.Equal(0.4f, Source("Attack").volume, 3);
        Assert.True(Source("Attack").isPlaying);
        AudioManager._PlayMusic("menu");
        Assert.Equal("menu", AudioManager._GetMusicPlaying());
        Assert.True(AudioManager.player.loop);
        // Music plays at the master volume, 0.8.
        Assert.Equal(0.8f, AudioManager.player.volume, 3);

        // Two _Mute calls in a row act as a toggle: the first sets the music volume to 0, the
        // second brings it back to 0.8.
        AudioManager._Mute();
        Assert.True(AudioManager.GetMute());
        Assert.Equal(0f, AudioManager.player.volume);
        AudioManager._Mute();
        Assert.Equal(0.8f, AudioManager.player.volume, 3);
        AudioManager._SoundVolume = 0.5f;
        // A sound volume of 0.5 times the 0.8 master gives 0.4, even on the "cake" source that was
        // never played.
        Assert.Equal(0.4f, Source("cake").volume, 3);

        // _Pause stops the playing sound and reports no music. _UnPause resumes only what was
        // playing, so "cake" stays silent.
        AudioManager._Pause();
        Assert.False(Source("Attack").isPlaying);
        Assert.Null(AudioManager._GetMusicPlaying());
        AudioManager._UnPause();
        Assert.True(Source("Attack").isPlaying);
        Assert.False(Source("cake").isPlaying);
        Assert.Equal("menu", AudioManager._GetMusicPlaying());
        AudioManager._Stop();
        Assert.False(Source("Attack").isPlaying);
        Assert.Null(AudioManager._GetMusicPlaying());

        AudioManager._PlayMusic("menu");
        // With SONG set to "level", the music is expected to change gradually. After 1 s "menu"
        // still plays at a volume under 0.5, and after 4 s in all "level" plays at 0.25 to 0.26.
        Scene.Make<RANDOM>("music").SONG = "level";
        Engine.Run(1f);
        Assert.Equal("menu", AudioManager._GetMusicPlaying());
        Assert.True(AudioManager._MusicVolume < 0.5f);
        Engine.Run(3f);
        Assert.Equal("level", AudioManager._GetMusicPlaying());
        Assert.InRange(AudioManager._MusicVolume, 0.25f, 0.26f);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ParticleEffects()
    {
        Host.Fresh();
        Host.Load("start", Level.Managers);
        Engine.Frame();
        Transform pool = GameObject.Find("EffectManager").transform;
        // The pool starts with five instances for each entry of Level.Effects.
        Assert.Equal(Level.Effects.Length * 5, pool.childCount);

        EffectManager._PlayParticleEffect("BoxHit", new Vector3(1, 2, 0));
        EffectManager._PlayParticleEffect("BoxHit", new Vector3(3, 2, 0));
        GameObject holder = new GameObject("holder");
        EffectManager._PlayParticleEffect("GainHealth", Vector3.zero, holder.transform);
        // Active pool children are the effects in use. The GainHealth effect was placed under
        // holder, so only the two BoxHit effects are found here.
        var playing = Enumerable.Range(0, pool.childCount).Select(pool.GetChild).Where(t => t.gameObject.activeSelf).ToList();
        Assert.Equal(new[] { new Vector3(1, 2, 0), new Vector3(3, 2, 0) }, playing.Select(t => t.position));
        Assert.Equal(1, holder.transform.childCount);
        Assert.True(holder.transform.GetChild(0).GetComponent<ParticleSystem>().isPlaying);

        // Once the holder is disabled, its effect leaves the holder within 1.1 s, yet only two
        // pool children are active. After 5 s more the two BoxHit effects have finished and are
        // inactive as well.
        holder.SetActive(false);
        Engine.Run(1.1f);
        Assert.Equal(0, holder.transform.childCount);
        Assert.Equal(2, Enumerable.Range(0, pool.childCount).Count(i => pool.GetChild(i).gameObject.activeSelf));
        Engine.Run(5f);
        Assert.Equal(0, Enumerable.Range(0, pool.childCount).Count(i => pool.GetChild(i).gameObject.activeSelf));
        Assert.Empty(Engine.Errors);
    }
}
