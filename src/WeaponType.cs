/// <summary>
/// Nine weapon kinds; each value follows its position, Rapier 0 to Claw 8.
/// </summary>
public enum WeaponType
{
    Rapier,
    Hammer,
    Sword,
    Axe,
    Revolver,
    Poker,
    Shovel,
    Rake,
    Claw
};
