/*
 * Holds the music, 2D and 3D sound entries in an editor-made asset and looks a 2D or 3D entry up
 * by id.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PlanetWars.Sounds
{
    /// <summary>
    /// Every music track and sound effect of the game, by id.
    /// </summary>
    [CreateAssetMenu(fileName = "SOUNDS_DATABASE", menuName = "More/Sounds Database")]
    public class SoundsDatabase : AdvScriptableObject
    {
        public List<Music> music;
        public List<SFX2D> sounds2D;
        public List<SFX3D> sounds3D;

        public SFX2D GetSound2D(SoundId id)
        {
            // The first entry with the id wins; null when none matches or the list is unset, so
            // SoundSystem plays nothing.
            return sounds2D == null ? null : sounds2D.Find(x => x.id == id);
        }

        public SFX3D GetSound3D(Sound3DId id)
        {
            return sounds3D == null ? null : sounds3D.Find(x => x.id == id);
        }
    }
}
