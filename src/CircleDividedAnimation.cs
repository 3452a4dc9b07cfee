/*
 * Asset that holds a list of curves with descriptions, which animation code picks by index to
 * drive segment values.
 */
using UnityEngine;

public class CircleDividedAnimation : ScriptableObject
{
    public CircleDividedAnimationContainer[] animation;
}

[System.Serializable]
public class CircleDividedAnimationContainer
{
    public string description;
    public AnimationCurve animation;
}
