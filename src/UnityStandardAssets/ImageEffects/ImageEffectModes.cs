/*
 * Option enums for Unity standard image effects: bloom tweak level, HDR mode, screen blend, lens
 * flare style and anti-aliasing method.
 */
using UnityEngine;
using ElsaFen;

namespace UnityStandardAssets.ImageEffects
{
    public enum TweakMode34
    {
        Basic,
        Complex
    }

    public enum HDRBloomMode
    {
        Auto,
        On,
        Off
    }

    public enum BloomScreenBlendMode
    {
        Screen,
        Add
    }

    public enum LensflareStyle34
    {
        Ghosting,
        Anamorphic,
        Combined
    }

    /// <summary>
    /// Each member names one anti-aliasing algorithm: three FXAA1, FXAA2 and FXAA3 variants, NFAA,
    /// SSAA and DLAA.
    /// </summary>
    public enum AAMode
    {
        FXAA2,
        FXAA3Console,
        FXAA1PresetA,
        FXAA1PresetB,
        NFAA,
        SSAA,
        DLAA
    }
}
