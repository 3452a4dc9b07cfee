using System;
using UnityEngine;

/// <summary>
/// A level's environment settings; the background camera clears to BackgroundColor when
/// useBackgroundColor is set.
/// </summary>
[Serializable]
public class EnviroSet
{
    public bool useBackgroundColor;
    public Color BackgroundColor;
}
