/// <summary>
/// Equipment slot kind: primary or secondary weapon.
/// </summary>
public enum EquipmentType
{
    PRIMARY_WEAPON,  
    SECONDARY_WEAPON
}
