using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-level view canvas (Resources "GUIViewCanvas"); AimPoint is the crosshair image.
/// </summary>
public class GUIView : Singleton<GUIView>
{
    public Image AimPoint;
}
