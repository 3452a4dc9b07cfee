/// <summary>
/// Rotation axis choice: around Y only, or around both X and Y.
/// </summary>
public enum ERotationAxis
{
    Y,
    X_Y,
}
