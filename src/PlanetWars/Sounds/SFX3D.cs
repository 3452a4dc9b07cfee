using System.Collections.Generic;
using UnityEngine;

namespace PlanetWars.Sounds
{
    [System.Serializable]
    public class SFX3D
    {
        public Sound3DId id;
        [SerializeField]
        float minDistance, maxDistance;
        [SerializeField]
        AnimationCurve volumePerDistance;

        [SerializeField]
        List<AudioClip> sounds;

        int currentId;
        [SerializeField]
        private ReturnSoundType returnSound = ReturnSoundType.Random;

        /// <summary>
        /// Calculates Volume by distance between audioSource and player (Listener) position
        /// </summary>
        /// <param name="distance">distance between audio source position and player position (listener)</param>
        /// <returns></returns>
        public float GetVolume(float distance)
        {
            if (PlayerData.Data.soundMuted == 1)
            {
                return 0f;
            }

            float vol = 0f;

            if (distance < minDistance)
            {
                // Inside minDistance, the curve gets its full input.
                vol = 1f;
            }
            else
            {
                // Linear falloff, for example maxDistance 50 and distance 20 gives 0.6. The curve
                // input is closeness: 1 is near and 0 is at or past maxDistance.
                vol = 1f - Mathf.Clamp01(distance / maxDistance);
            }

            return volumePerDistance.Evaluate(vol);
        }

        public AudioClip GetSound()
        {
            int soundsCount = sounds.Count;
            if (soundsCount == 0)
            {
                return null;
            }

            if (soundsCount == 1)
            {
                return sounds[0];
            }

            AudioClip playSound;
            switch (returnSound)
            {// gets the next sound in the list, if end of the list - restart from the beginning of the list.
                case ReturnSoundType.InOrder:
                    // currentId persists between calls, so the order continues across calls.
                    playSound = sounds[currentId];
                    IncrementId(soundsCount);
                    break;

                case ReturnSoundType.Random:
                    // The int Range excludes the upper bound, so every index in the list can be
                    // picked.
                    int soundId = Random.Range(0, soundsCount);
                    playSound = sounds[soundId];
                    break;
                default: playSound = null; break;
            }
            return playSound;
        }

        void IncrementId(int soundsCount)
        {
            currentId++;
            currentId %= soundsCount;
        }
    }
}
