/*
 * Names the color palettes; a default value of 0 means None.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace ElsaFen.ColorPalette
{
    public enum PaletteNames 
    {
        None = 0,
        Main = 1,
        Background = 2
    }
}
