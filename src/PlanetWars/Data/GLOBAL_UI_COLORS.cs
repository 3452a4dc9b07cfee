/*
 * Asset of shared UI colors for the normal, hover, blocked and inactive states, a panel background
 * color, and an array of color palettes. Palettes exposes the array as a dictionary keyed by each
 * palette's name. The dictionary is built on first access and reused after that.
 */
using System.Collections.Generic;
using System.Linq;
using PlanetWars.GUI;
using UnityEngine;

namespace PlanetWars.Data 
{ 
    [CreateAssetMenu(fileName = "GLOBAL_UI_COLORS", menuName = "More/Global_UI_Colors")]
    public class Global_UI_Colors : AdvScriptableObject
    {
        [Header("NORMAL")]
        public Color normalColor;
        public Color normalColorAdd;
        public Color normalColorBackground;

        [Header("HOVER")]
        public Color hoverColor;
        public Color hoverColorAdd;
        public Color hoverColorBackground;

        [Header("BLOCKED")]
        public Color blockedColor;
        public Color blockedColorAdd;
        public Color blockedColorBackground;

        [Header("INACTIVE")]
        public Color inactiveColor;
        public Color inactiveColorBackground;

        [Header("OTHER")]
        public Color panelColorBackground;

        [SerializeField]
        [Header("Palette")]
        ColorPalette[] colorPalettes;

        /// <summary>
        /// Not serialized, since Unity does not serialize dictionaries, so it starts null each time
        /// the asset is loaded.
        /// </summary>
        Dictionary<GameColorPalette, ColorPalette> palletes;

        public Dictionary<GameColorPalette, ColorPalette> Palettes
        {
            get
            {
                if(palletes == null)
                {
                    // Built once and never rebuilt, so edits to colorPalettes after first access
                    // are not seen. ToDictionary throws if two palettes share a name or if the
                    // array is null.
                    palletes = colorPalettes.ToDictionary(x => x.name, y => y);
                }
                return palletes;
            }
        }
	}
}
