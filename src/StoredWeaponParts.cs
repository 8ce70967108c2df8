/// <summary>
/// Where a weapon is stowed: right back, right leg, or NONE.
/// </summary>
public enum StoredWeaponParts
{
    BackRight,
    LegRight,
    NONE
}
