using UnityEngine;

/// <summary>
/// Vector3 helpers used by the enemy movement code.
/// </summary>
public static class Vector3Extensions
{
    /// <summary>
    /// Clamps every component to min..max.
    /// </summary>
    public static Vector3 VectorClamp(this Vector3 vector, float min, float max)
    {
        return new Vector3(Mathf.Clamp(vector.x, min, max), Mathf.Clamp(vector.y, min, max), Mathf.Clamp(vector.z, min, max));
    }

    /// <summary>
    /// Which side of forward the target direction lies on, seen along up: 1 for right, -1 for
    /// left, 0 when straight ahead or behind.
    /// </summary>
    public static float AngleDirection(this Vector3 forward, Vector3 targetDir, Vector3 up)
    {
        Vector3 perpendicular = Vector3.Cross(forward, targetDir);
        float direction = Vector3.Dot(perpendicular, up);

        if (direction > 0f)
        {
            return 1f;
        }
        if (direction < 0f)
        {
            return -1f;
        }
        return 0f;
    }

    /// <summary>
    /// Rotates a point around the origin by the given Euler angles.
    /// </summary>
    public static Vector3 RotatePointAroundCenter(this Vector3 point, Vector3 eulerAngles)
    {
        return Quaternion.Euler(eulerAngles) * point;
    }
}
