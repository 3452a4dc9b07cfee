/// <summary>
/// Weapon kinds; the names are keys in the save file, so they must not be renamed.
/// </summary>
public enum WeaponType
{
    NONE,
    Laser,
    Minigun,
    Rockets,
    ChannelLaser,
    Tesla,
}
