using UnityEngine;

/// <summary>
/// A level's environment settings; the background camera clears to BackgroundColor when
/// useBackgroundColor is set.
/// </summary>
[CreateAssetMenu(fileName = "ENVIRO_SET", menuName = "More/Enviro Set")]
public class EnviroSet : ScriptableObject
{
    public bool useBackgroundColor;
    public Color BackgroundColor;
}
