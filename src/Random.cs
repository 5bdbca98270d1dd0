/*
 * Fades the AudioManager music volume to zero when fade is set, waits 0.3 seconds, and starts SONG
 * if another track is playing. It then fades the volume back up to 0.25, all in one coroutine
 * launched from Start.
 */
using UnityEngine;
using System.Collections;

public class RANDOM : MonoBehaviour {

	public string SONG;

	public bool fade = true;
	

	// Use this for initialization
	void Start () 
	{	
		ChangeSong ();
	}

	void ChangeSong()
	{
		StartCoroutine(FadeIn());
	}

	IEnumerator FadeIn()
	{
			var origVolum = 0.25f;
	    	// Fade out Audio.
	    	if (fade)
	    	{
		    // Steps of 0.01 every 0.01 seconds: from 0.25 this takes about 25 steps, so at least a
		    // quarter second.
		    while (AudioManager._MusicVolume > 0f)
		    {
		    		AudioManager._MusicVolume -= 0.01f;
		     		yield return new WaitForSeconds (0.01f);
		    }
		    }

       	yield return new WaitForSeconds(0.3f);
    		
    	// When SONG is already playing it keeps playing and is only faded back in.
    	if (AudioManager._GetMusicPlaying() != SONG)
    	{
    		if (AudioManager._MusicVolume > origVolum) { AudioManager._MusicVolume = origVolum; }
    		AudioManager._PlayMusic(SONG);
    	}

    	// Fade in Audio.
	    while (AudioManager._MusicVolume < origVolum)
	    {
		    AudioManager._MusicVolume += 0.01f;
		    yield return new WaitForSeconds (0.02f);
	    }
	}
}
