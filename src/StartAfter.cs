/// <summary>
/// When a dialog line starts: at level start, after a game event, or right after the line before.
/// </summary>
public enum StartAfter
{
    START_AFTER_CREATE,
    START_AFTER_EVENT,
    START_AFTER_CONTINUE,
}
