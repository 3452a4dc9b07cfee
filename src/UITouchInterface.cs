using System;
using UnityEngine;

/// <summary>
/// Events of the legacy touch HUD for the secondary weapon bars.
/// </summary>
public class UITouchInterface : MonoBehaviour
{
    public static Action<ESecondaryBarMode, CircleDividedAnimation, int, int> OnSecondaryWeaponBarMainInit = delegate { };
    public static Action<float, int, bool, bool> OnSecondaryWeaponBarMainUpdate = delegate { };
    public static Action<int, int> OnSecondaryWeaponBarAmmoUpdate = delegate { };
}
