using System;
using PlanetWars.GUI;

namespace PlanetWars.Data
{
    /// <summary>
    /// A named palette of Global_UI_Colors.
    /// </summary>
    [Serializable]
    public class ColorPalette
    {
        public GameColorPalette name;
    }
}
