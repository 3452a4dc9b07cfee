/// <summary>
/// Start direction choice: forward or backward.
/// </summary>
public enum EStartDirection
{
    START_DIRECTION_FORWARD, 
    START_DIRECTION_BACKWARD,
}
