/// <summary>
/// How a sound entry with several clips picks the next one.
/// </summary>
public enum ReturnSoundType
{
    InOrder,
    Random,
}
