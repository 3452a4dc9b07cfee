/// <summary>
/// Small numeric helpers usable as extension methods.
/// </summary>
public static class MathExtensions
{
    /// <summary>
    /// Maps value linearly from the range inMin..inMax onto outMin..outMax, without clamping.
    /// Example: 0.5 in 0..1 mapped onto 1..2 gives 1.5. An empty input range gives outMin.
    /// </summary>
    public static float Scale(this float value, float inMin, float inMax, float outMin, float outMax)
    {
        if (inMax == inMin)
        {
            return outMin;
        }
        return outMin + (value - inMin) * (outMax - outMin) / (inMax - inMin);
    }
}
