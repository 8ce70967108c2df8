/*
 * Exposes the armor stats of the linked item through getters. Each getter returns one field of
 * linkItem as stored, with no scaling, clamping or checks. Every call therefore needs linkItem to
 * be assigned, or it throws a NullReferenceException.
 */
using UnityEngine;

public class Armor : Equipment
{
    /// <summary>
    /// Returns the armor category. TestListEquipment prints this value for entries whose type is
    /// ARMOR.
    /// </summary>
    public TypeArmor GetArmor()
    {
        return linkItem.ArmorType;
    }

    public float GetPhysical()
    {
        return linkItem.physic;
    }

    public float GetStrike()
    {
        return linkItem.strikeDefence;
    }

    public float GetSlash()
    {
        return linkItem.slashDefence;
    }

    public float GetPierce()
    {
        return linkItem.pierceDefence;
    }

    public float GetMagic()
    {
        return linkItem.magic;
    }

    public float GetFire()
    {
        return linkItem.fire;
    }

    public float GetLightning()
    {
        return linkItem.lightning;
    }

    public float GetHoly()
    {
        return linkItem.holy;
    }

    public float GetImmunity()
    {
        return linkItem.immunity;
    }

    public float GetRobustness()
    {
        return linkItem.robustness;
    }

    public float GetFocus()
    {
        return linkItem.focus;
    }

    public float GetVitality()
    {
        return linkItem.vitality;
    }

    public float GetPoise()
    {
        return linkItem.poise;
    }

    private void Update()
    {

    }
}
