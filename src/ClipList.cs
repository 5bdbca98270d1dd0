/*
 * Inspector data for AudioManager: named music and sound clips, plus starting volumes limited to
 * the range 0 to 1. AudioManager's INIT copies the clips and then empties these lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClipList : MonoBehaviour
{
    [System.Serializable]
    public class MusicClip
    {
        public string name;
        public AudioClip audioClip;
    }

    [System.Serializable]
    public class SoundClip
    {
        public string name;
        public AudioClip audioClip;
    }

    public List<MusicClip> MusicClips;
    public List<SoundClip> SoundClips;

    [Range(0f, 1f)]
    public float MasterVolume = 1f;

    [Range(0f, 1f)]
    public float MusicVolume = 1f;

    [Range(0f, 1f)]
    public float SoundVolume = 1f;
}
