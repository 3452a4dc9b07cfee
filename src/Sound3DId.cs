/// <summary>
/// Positional sounds played through SoundSystem.Play3DSound.
/// </summary>
public enum Sound3DId
{
    NONE,
    EnemyExplosion,
    BuildingExplosion,
    MissileFire,
    MissileHit,
}
