/*
 * Serializable entry pairing a MusicID with its clip, plus priority, volume and pitch limited by
 * inspector ranges.
 */
using UnityEngine;

namespace PlanetWars.Sounds
{
    [System.Serializable]
    public class Music
    {
        public MusicID id;
        public AudioClip audioClip;
        [Header("Audio Settings")]
        [Range(0, 256)]
        public int priority = 128;
        [Range(0f, 1f)]
        public float volume = 1f;
        [Range(-3f, 3f)]
        public float pitch = 1f;
    }
}
