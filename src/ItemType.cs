/// <summary>
/// Shop categories, one per list of the shop database.
/// </summary>
public enum ItemType
{
    ERIDIUM,
    GOLD,
    SHIP,
    SKIN,
    WEAPON,
    AMMO,
    UTILITIES,
    BOOST,
    BANNER,
}
