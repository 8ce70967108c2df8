/*
 * Computes an enemy's level-scaled life, physical defence and attack damage from a Data record and
 * the physical value of a child Weapon. Start stores that weapon value and the inspector special
 * damage as fixed bases. The attack methods use those bases instead of the public damage fields.
 */
using UnityEngine;

public class statsLv : MonoBehaviour
{
    public Data dataBoss;

    private Weapon weaponStats;

    [SerializeField]
    public DefenceStats defenceBoss;
    public int life;
    [SerializeField]
    public int defence;
    [SerializeField]
    public int damageBase;
    [SerializeField]
    public int damageSpecial;
    private int damageBaseInit;
    private int damageSpecialInit;

    public void Start()
    {
        weaponStats = GetComponentInChildren<Weapon>();
        damageBase = (int)weaponStats.GetPhysical();
        damageBaseInit = damageBase;
        damageSpecialInit = damageSpecial;
        GetDefence();
    }

    public void InitStats(Data _data)
    {

        dataBoss = _data;
    }
    public float GetVitalityLV()
    {
        // Adds 72 per level, e.g. life 500 at level 5 gives 860.
        return life + dataBoss.Lv * 12 * 6;
    }

    public int GetDefence()
    {
        // The result is also stored in defenceBoss.physical; Start calls this, so dataBoss must
        // already hold the level.
        defenceBoss.physical = defence + (dataBoss.Lv / 2);
        return defenceBoss.physical;
    }
    private float GetStrenghtLV()
    {
        return dataBoss.Strength;
    }
    private float GetDexterityLV()
    {
        return dataBoss.Dexterity;
    }
    private float GetIntelligenceLV()
    {
        return dataBoss.Intelligence;
    }
    private float GetFaithLV()
    {
        return dataBoss.Faith;
    }

    public float GetLife()
    {
        return GetVitalityLV();
    }

    public float PhysicAttack(int defence)
    {
        // E.g. level 6 adds 6 * 4 = 24, so a base of 30 deals 54, or 34 against defence 20; at
        // defence 54 or more it returns 10.
        int damageDone = (int)(damageBaseInit + (dataBoss.Lv * (dataBoss.Lv / 1.5f)));

        if (defence < damageDone)
        {
            return damageDone - defence;
        }
        else
        {
            return 10;
        }
    }

    public float SpecialAttack(int defence)
    {
        //petit calcul pour le degat de l'ennemi
        int damageDone = (int)(damageSpecialInit + (dataBoss.Lv * (dataBoss.Lv / 1.5f) + ((dataBoss.Dexterity + dataBoss.Faith) * 0.25f)));

        // Same scaling plus a quarter of Dexterity plus Faith, with a floor of 20 instead of 10.
        if (defence < damageDone)
        {
            return damageDone - defence;
        }
        else
        {
            return 20;
        }
    }
}
