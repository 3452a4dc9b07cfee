using UnityEngine;

namespace ElsaFen.ColorPalette
{
    /// <summary>
    /// Asset DATA/PALETTE_SET; no colours are read from it yet.
    /// </summary>
    [CreateAssetMenu(fileName = "PALETTE_SET", menuName = "More/Palette Set")]
    public class PaletteSet : AdvScriptableObject
    {
    }
}
