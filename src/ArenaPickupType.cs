/// <summary>
/// Kinds of arena pickup: speed, health or shield.
/// </summary>
public enum ArenaPickupType
{
    SPEED,
    HEALTH,
    SHIELD
}
