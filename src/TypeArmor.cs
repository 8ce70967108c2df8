/// <summary>
/// Two armor kinds, CHESTPLATE and LEGGING, with values 0 and 1.
/// </summary>
public enum TypeArmor
{
    CHESTPLATE,
    LEGGING
}
