using UnityEngine;

namespace PlanetWars.Sounds
{
    /// <summary>
    /// A sound heard the same everywhere (interface, pickups, mission end).
    /// </summary>
    [System.Serializable]
    public class SFX2D
    {
        public SoundId id;
        public AudioClip audioClip;
        [Range(0f, 1f)]
        public float volume = 1f;
    }
}
