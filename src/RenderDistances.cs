/*
 * Serializable camera clipping ranges and fog distances for the main and horizon cameras.
 */
using System;

[Serializable]
public class RenderDistances
{
    public float mainCameraClippingStart;
    public float mainCameraClippingEnd;
    public float horizonCameraClippingStart;
    public float horizonCameraClippingEnd;
    public float fogStart;
    public float fogEnd;
}
