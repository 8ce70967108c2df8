/*
 * Keeps the player's level, seven attribute points, souls money, defence and body limits. It
 * derives maximum life, mana, endurance, carry weight and weapon damage from them. It is a
 * persistent singleton: Start loads defaults with LoadPlayer and subscribes Init to gameStart,
 * while LoadSave applies SaveManager data and then runs Init. Leveling has two steps: SetLv spends
 * money on one point and counts it in a per-attribute Dif counter, GiveMoney refunds only points
 * still counted there, and ValidUpgrade commits.
 */
using System.Collections.Generic;
using UnityEngine;


public class PlayerLV : MonoBehaviour
{
    [SerializeField]
    private Data LV = new Data();
    private InventoryManager inventoryManager;
    /// <summary>
    /// The numeric order of these members matches the power and index arguments of SetLv, GiveMoney
    /// and GetStats: 0 Vitality, 1 Spirit, 2 Stamina, 3 Strength, 4 Dexterity, 5 Intelligence, 6
    /// Faith.
    /// </summary>
    public enum Power
    {
        Vitality,
        Spirit,
        Stamina,
        Strength,
        Dexterity,
        Intelligence,
        Faith
    };
    /// <summary>
    /// A struct, so assigning bodyStatsLimit to bodyStats copies the values.
    /// </summary>
    public struct BodyStats
    {
        public int immunity;
        public int robustness;
    }
    private DefenceStats defenceStats = new DefenceStats();
    private DefenceStats defenceStatsLimit = new DefenceStats();
    private BodyStats bodyStats;
    private BodyStats bodyStatsLimit;
    private StatsInventory statsInventory = new StatsInventory();
    /// <summary>
    /// Base values for the maxima; GetVitality, GetSpirit and GetEndurance add attribute bonuses to
    /// these.
    /// </summary>
    private int lifeInit = 100;
    private int manaInit = 75;
    private int enduranceInit = 75;
    public int life;
    public float lifeLimit;
    public int mana;
    public int manaLimit;
    public int endurance;
    public int enduranceLimit;
    public float burden;
    public float weightLimit;
    public int[] armeRight;
    public int[] armeRightLimit;
    public int[] armeLeft;
    public int[] armeLeftLimit;
    private int damageBaseInit;
    private int damageSpecialInit;
    private int index;
    public int money;
    private int moneyLost;
    /// <summary>
    /// Money needed for the next point; it starts at 2 and grows by 40 times the level with each
    /// purchase.
    /// </summary>
    private int costNextLevel;
    /// <summary>
    /// Points bought per attribute since the last Init or ValidUpgrade; GiveMoney can refund a
    /// point only while its counter is above zero.
    /// </summary>
    private int vitalityDif;
    private int spiritDif;
    private int strengthDif;
    private int dexterityDif;
    private int intelligenceDif;
    private int staminaDif;
    private int faithDif;
    /// <summary>
    /// Set to true by Save, LoadSave and RecoveryMoney; this class never reads it or changeState.
    /// </summary>
    public bool refresh;
    public bool changeState;

    public bool isCollidingRight;
    public bool isCollidingLeft;

    public StatsPlayer playerStats;
    public enum StatsPlayer
    {
        None,
        Stats,
        Dead
    }

    public static PlayerLV instance;

    public Weapon[] weapon;
    /// <summary>
    /// Returns 0 for a value outside the seven members.
    /// </summary>
    public int GetLvPower(Power p)
    {
        if (p == Power.Vitality)
            return LV.Vitality;

        if (p == Power.Spirit)
            return LV.Spirit;

        if (p == Power.Stamina)
            return LV.Stamina;

        if (p == Power.Strength)
            return LV.Strength;

        if (p == Power.Dexterity)
            return LV.Dexterity;

        if (p == Power.Intelligence)
            return LV.Intelligence;

        if (p == Power.Faith)
            return LV.Faith;

        return 0;
    }
    public int GetStats(int index)
    {
        if (index == 0)
            return vitalityDif;

        if (index == 1)
            return spiritDif;

        if (index == 2)
            return staminaDif;

        if (index == 3)
            return strengthDif;

        if (index == 4)
            return dexterityDif;

        if (index == 5)
            return intelligenceDif;

        if (index == 6)
            return faithDif;

        return 0;
    }

    public StatsInventory GetStatsInventory()
    {
        return statsInventory;

    }
    public void SetInventoryStats(StatsInventory _stats)
    {
        statsInventory = _stats;
    }

    /// <summary>
    /// Only index 0 is mapped and any other index returns 0; the arrays exist only after
    /// LoadPlayer.
    /// </summary>
    public int GetPowerArme(bool right, int index)
    {
        if (right)
        {
            if (index == 0)
                return armeRightLimit[0];
        }
        else
        {
            if (index == 0)
                return armeLeftLimit[0];
        }

        return 0;
    }
    private float GetVitalityLV()
    {
        return LV.Vitality * 1.15f;
    }
    public int GetVitality()
    {
        // Computed in double and truncated, e.g. Vitality 10 gives 100 + 100 * 0.17 * 10 = 270.
        return (int)(lifeInit + lifeInit * 0.17 * LV.Vitality);
    }
    /// <summary>
    /// Spirit 10 gives 75 + 20 = 95.
    /// </summary>
    public int GetSpirit()
    {
        // Uses the fixed base, not manaLimit, where Init stores this result.
        return manaInit + LV.Spirit * 2;
    }
    /// <summary>
    /// Stamina 10 gives 75 + 50 = 125.
    /// </summary>
    public int GetEndurance()
    {
        // Same pattern as GetSpirit: the fixed base, not enduranceLimit.
        return enduranceInit + LV.Stamina * 5;
    }
    /// <summary>
    /// Sums the physic value of the equipped chestplate and leggings through
    /// InventoryManager.Instance, truncating each to int before adding; an empty slot adds nothing.
    /// </summary>
    public int GetValueArmor()
    {
        int value = 0;

        if (InventoryManager.Instance.equipedChestplate != null)
        {
            value += (int)InventoryManager.Instance.equipedChestplate.linkItem.physic;
        }

        if (InventoryManager.Instance.equipedLeggings != null)
        {
            value += (int)InventoryManager.Instance.equipedLeggings.linkItem.physic;
        }

        return value;
    }
    /// <summary>
    /// Scales the weapon's physical value by type. Sword uses Dexterity plus Strength times 0.7,
    /// Hammer uses Strength times 1.2, and Revolver uses Dexterity plus Intelligence times 0.7,
    /// each multiplied by 0.054. Any other type gives 0.
    /// </summary>
    public int GetlvStrenght(Weapon weapon)
    {
        int strenghtBase = 0;

        if (weapon.Type == WeaponType.Sword)
        {

            // E.g. physical 100 with Dexterity 10 and Strength 10: 20 * 0.7 * 0.054 = 0.756, so
            // the result is 175.6, truncated to 175.
            strenghtBase = (int)(weapon.GetPhysical() + (weapon.GetPhysical() * ((((LV.Dexterity + LV.Strength) * 0.7) * 0.054f))));
        }

        if (weapon.Type == WeaponType.Hammer)
        {
            strenghtBase = (int)(weapon.GetPhysical() + (weapon.GetPhysical() * ((LV.Strength * 1.2f) * 0.054f)));
        }

        if (weapon.Type == WeaponType.Revolver)
        {
            strenghtBase = (int)(weapon.GetPhysical() + (weapon.GetPhysical() * (((LV.Dexterity + LV.Intelligence) * 0.7f) * 0.054f)));
        }

        return strenghtBase;
    }
    /// <summary>
    /// Subtracts the target's defence from GetlvStrenght and never returns less than 10.
    /// </summary>
    public int GetDamageWeapon(Weapon weapon, int defence, bool IsPlayerHeavy = false, float damageBonus = 0)
    {
        if (!IsPlayerHeavy)
        {
            // E.g. 175 against defence 50 gives 125; against 170 the result 5 is raised to 10.
            if ((GetlvStrenght(weapon) - defence) > 10)
                return (GetlvStrenght(weapon) - defence);
            else
                return 10;
        }
        else
        {
            // The bonus is applied before the int cast, and the cast comes before subtracting
            // defence: 175 with bonus 0.5 is 262.5, cast to 262, minus 50 gives 212.
            if ((GetlvStrenght(weapon) * (1 + damageBonus)) - defence > 10)
                return (int)(GetlvStrenght(weapon) * (1 + damageBonus)) - defence;
            else
                return 10;
        }
    }
    /// <summary>
    /// Uses the same formulas as GetlvStrenght on weapons[index], so displayed and dealt damage
    /// stay equal only if both are changed together.
    /// </summary>
    public int GetLvStrongText(Weapon[] weapons, int index)
    {
        int strenghtBase = 0;

        if (weapons[index].Type == WeaponType.Sword)
        {

            strenghtBase = (int)(weapons[index].GetPhysical() + ((weapons[index].GetPhysical() * (((LV.Dexterity + LV.Strength) * 0.7) * 0.054f))));
        }
        else if (weapons[index].Type == WeaponType.Hammer)
        {
            strenghtBase = (int)(weapons[index].GetPhysical() + (weapons[index].GetPhysical() * ((LV.Strength * 1.2f) * 0.054f)));
        }
        else if (weapons[index].Type == WeaponType.Revolver)
        {
            strenghtBase = (int)(weapons[index].GetPhysical() + (weapons[index].GetPhysical() * (((LV.Dexterity + LV.Intelligence) * 0.7f) * 0.054f)));
        }

        return strenghtBase;
    }
    /// <summary>
    /// InitTextWeapon reads weapon[index] directly, so this must run before it.
    /// </summary>
    public void LoadWeapon()
    {
        weapon = FindAnyObjectByType<Player>().GetCurrentWeapons();
    }
    /// <summary>
    /// Writes the item name and its damage before defence, or "None" for an empty slot.
    /// </summary>
    public void InitTextWeapon(TMPro.TextMeshProUGUI text, int index)
    {
        if (weapon[index] != null)
        {
            text.text = weapon[index].linkItem.itemName + " " + GetDamageWeapon(index).ToString();
        }
        else
        {
            text.text = "None";
        }

    }
    /// <summary>
    /// When there is no array or no weapon, falls back to 32 times a tenth of Strength, e.g.
    /// Strength 10 gives 32.
    /// </summary>
    public int GetDamageWeapon(int index)
    {
        if (weapon != null)
        {
            if (weapon[index] != null)
            {
                return GetLvStrongText(weapon, index);
            }
        }

        return (int)(32f * (LV.Strength * 0.1f));
    }
    public float GetWeight()
    {
        // E.g. the defaults 30 + 10 * 1.5 + 10 * 1.2 give 57.
        return weightLimit + (LV.Strength * 1.5f + LV.Dexterity * 1.2f);
    }
    /// <summary>
    /// Returns the value last stored by GetDefencePhysical, not a fresh calculation.
    /// </summary>
    public float GetDefencePhysicalLv()
    {
        return defenceStats.physical;
    }

    public void GiveMoneyPlayer(int number)
    {
        money += number;
    }
    /// <summary>
    /// Base physical defence grows in level brackets, with smaller steps as the level rises. Below
    /// 51 it is 30 plus half the level; above that it is 94, 119 or 136 plus a share of 25, 15 or
    /// 10 spread over 60, 78 or 323 levels. The base is stored in defenceStats.physical, and armour
    /// from GetValueArmor is added to the returned value.
    /// </summary>
    public int GetDefencePhysical()
    {

        float firstPart = 108;
        float spotPart = 60;
        float thirdPart = 78;
        float rare = 323;

        int phy = 0;

        if (LV.Lv < 51)
        {
            phy = (int)(64 * ((LV.Lv + 58 - 1) / firstPart));
            defenceStats.physical = 30 + LV.Lv / 2;
        }
        else if (LV.Lv < 111)
        {
            // E.g. level 80: (80 + 58 - 108) / 60 = 0.5, times 25 is 12 after truncation, giving
            // 106.
            phy = (int)(25 * ((LV.Lv + 58 - firstPart) / spotPart));
            defenceStats.physical = 94 + phy;
        }
        else if (LV.Lv < 201)
        {
            phy = (int)(15 * ((LV.Lv + 58 - (firstPart + spotPart)) / thirdPart));
            defenceStats.physical = 119 + phy;
        }
        else
        {
            phy = (int)(10 * ((LV.Lv + 58 - (firstPart + spotPart + thirdPart)) / rare));
            defenceStats.physical = 136 + phy;
        }


        return defenceStats.physical + GetValueArmor();
    }

    /// <summary>
    /// Money is checked once before the branches. At most one branch runs because power selects one
    /// attribute, and each attribute stops at 99. Vitality raises the body limits, Spirit and
    /// Intelligence the magic, fire and lightning limits, and Stamina, Strength and Dexterity the
    /// physical limit.
    /// </summary>
    public void SetLv(int power, bool useMoney)
    {
        if (money >= costNextLevel)
        {
            if (power == 0 && LV.Vitality < 99)
            {
                LV.Vitality++;

                bodyStatsLimit.immunity++;
                bodyStatsLimit.robustness++;

                vitalityDif++;

                Win();
            }
            if (power == 1 && LV.Spirit < 99)
            {
                LV.Spirit++;

                defenceStatsLimit.magic++;
                defenceStatsLimit.fire++;
                defenceStatsLimit.lightning_Bolt++;

                spiritDif++;

                Win();
            }
            if (power == 2 && LV.Stamina < 99)
            {
                LV.Stamina++;

                defenceStatsLimit.physical++;

                staminaDif++;

                Win();
            }
            if (power == 3 && LV.Strength < 99)
            {
                LV.Strength++;

                defenceStatsLimit.physical++;

                strengthDif++;

                Win();
            }
            if (power == 4 && LV.Dexterity < 99)
            {
                LV.Dexterity++;

                defenceStatsLimit.physical++;

                dexterityDif++;

                Win();
            }
            if (power == 5 && LV.Intelligence < 99)
            {
                LV.Intelligence++;

                defenceStatsLimit.magic++;
                defenceStatsLimit.fire++;
                defenceStatsLimit.lightning_Bolt++;

                intelligenceDif++;

                Win();
            }

            if (power == 6 && LV.Faith < 99)
            {
                LV.Faith++;

                faithDif++;

                Win();
            }
        }
    }

    /// <summary>
    /// Charges the current cost, then raises it by 40 times the level before the level goes up.
    /// E.g. level 1 at cost 2: pay 2, cost becomes 42, level 2; the next point costs 42 and leaves
    /// the cost at 122.
    /// </summary>
    void Win()
    {
        money -= costNextLevel;
        costNextLevel += 40 * (LV.Lv);
        LV.Lv ++;
    }

    /// <summary>
    /// Undoes one Win exactly: from level 3 at cost 122, the level drops to 2, the cost to 42, and
    /// 42 is refunded. At level 2 or lower it refunds the first cost of 2 and sets the cost back to
    /// 2.
    /// </summary>
    void Loose()
    {
        if (LV.Lv > 2)
        {
            LV.Lv--;
            costNextLevel -= 40 * (LV.Lv);
            money += costNextLevel;
        }
        else
        {
            money += 2;
            LV.Lv--;
            costNextLevel -= 40;
        }
    }
    /// <summary>
    /// Refunds one point of the given attribute and reverses the limit changes SetLv made, but only
    /// if that point was bought since the last commit.
    /// </summary>
    public void GiveMoney(int power)
    {
        if (power == 0 && vitalityDif > 0)
        {
            LV.Vitality--;
            
            bodyStatsLimit.immunity--;
            bodyStatsLimit.robustness--;

            vitalityDif--;

            Loose();
        }
        if (power == 1 && spiritDif > 0)
        {
            LV.Spirit--;

            defenceStatsLimit.magic--;
            defenceStatsLimit.fire--;
            defenceStatsLimit.lightning_Bolt--;

            spiritDif--;

            Loose();
        }
        if (power == 2 && staminaDif > 0)
        {
            LV.Stamina--;

            defenceStatsLimit.physical--;

            staminaDif--;

            Loose();
        }
        if (power == 3 && strengthDif > 0)
        {
            LV.Strength--;

            defenceStatsLimit.physical--;

            strengthDif--;

            Loose();
        }
        if (power == 4 && dexterityDif > 0)
        {
            LV.Dexterity--;

            defenceStatsLimit.physical--;

            dexterityDif--;

            Loose();
        }
        if (power == 5 && intelligenceDif > 0)
        {
            LV.Intelligence--;

            defenceStatsLimit.magic--;
            defenceStatsLimit.fire--;
            defenceStatsLimit.lightning_Bolt--;

            intelligenceDif--;

            Loose();
        }

        if (power == 6 && faithDif > 0)
        {
            LV.Faith--;

            faithDif--;

            Loose();
        }
    }
    /// <summary>
    /// Rewards by level: 100 below 5, 250 below 7, 500 below 10, otherwise 200 plus 33.33 per level
    /// truncated, e.g. level 12 gives 599.
    /// </summary>
    public void GetMoneyWithLV(int Lv)
    {
        if (Lv < 5)
        {
            money += 100;
        }
        else if (Lv < 7)
        {
            money += 250;
        }
        else if (Lv < 10)
        {
            money += 500;
        }
        else
        {
            money += (int)((200 + (33.33 * Lv)));
        }
    }
    /// <summary>
    /// Index map for display: 0 level, 1 money, 2 cost, then current and maximum pairs for life (3,
    /// 4), mana (5, 6) and endurance (7, 8); others return 0.
    /// </summary>
    public int GetBasicStatsPlayer(int index)
    {
        if (index == 0)
            return LV.Lv;
        if (index == 1)
            return money;
        if (index == 2)
            return costNextLevel;
        if (index == 3)
            return life;
        if (index == 4)
            return GetVitality();
        if (index == 5)
            return mana;
        if (index == 6)
            return GetSpirit();
        if (index == 7)
            return endurance;
        if (index == 8)
            return GetEndurance();

        return 0;

    }

    public float GetBurdenStats(int index)
    {
        if (index == 0)
            return burden;
        if (index == 1)
            return GetWeight();

        return 0;
    }
    /// <summary>
    /// Returns the limit values, so points bought but not yet committed already show.
    /// </summary>
    public int GetDefenceBodyPlayer(int index)
    {
        if (index == 0)
            return defenceStatsLimit.physical;
        if (index == 1)
            return defenceStatsLimit.magic;
        if (index == 2)
            return defenceStatsLimit.fire;
        if (index == 3)
            return defenceStatsLimit.lightning_Bolt;

        return 0;
    }
    public int GetBody(int index)
    {
        if (index == 0)
            return bodyStatsLimit.immunity;
        if (index == 1)
            return bodyStatsLimit.robustness;

        return 0;
    }

    /// <summary>
    /// Resets to a new character: level 1, every attribute 10, no money, cost 2, every defence and
    /// body limit 10, and both weapon arrays of length one holding 32. LoadSave runs this before
    /// applying a save, so missing data falls back to these defaults.
    /// </summary>
    public void LoadPlayer()
    {
        LV.Lv = 1;

        lifeInit = 100;
        manaLimit = 75;
        enduranceLimit = 75;
        weightLimit = 30;

        LV.Vitality = 10;
        LV.Spirit = 10;
        LV.Strength = 10;
        LV.Dexterity = 10;
        LV.Intelligence = 10;
        LV.Stamina = 10;
        LV.Faith = 10;

        money = 0;

        costNextLevel = 2;

        defenceStatsLimit.physical = 10;
        defenceStatsLimit.magic = 10;
        defenceStatsLimit.fire = 10;
        defenceStatsLimit.lightning_Bolt = 10;

        defenceStats = defenceStatsLimit;

        bodyStatsLimit.immunity = 10;
        bodyStatsLimit.robustness = 10;

        bodyStats = bodyStatsLimit;

        armeRight = new int[1];
        armeRightLimit = new int[1];

        armeRightLimit[0] = 32;
        armeRight[0] = armeRightLimit[0];

        armeLeft = new int[1];
        armeLeftLimit = new int[1];
        armeLeftLimit[0] = 32;
        armeLeft[0] = armeLeftLimit[0];

        isCollidingRight = false;
        isCollidingLeft = false;
    }

    /// <summary>
    /// Derives the maxima from the attributes and fills current life, mana and endurance to them.
    /// It copies limits into current stats, clears burden, and zeroes every Dif counter, so points
    /// bought before this call can no longer be refunded.
    /// </summary>
    public void Init()
    {

        inventoryManager = FindObjectOfType<InventoryManager>();
        lifeLimit = GetVitality();
        life = (int)lifeLimit;


        manaLimit = GetSpirit();
        mana = manaLimit;

        enduranceLimit = GetEndurance();
        endurance = enduranceLimit;

        defenceStats = defenceStatsLimit;
        bodyStats = bodyStatsLimit;

        burden = 0;

        vitalityDif = 0;
        spiritDif = 0;
        staminaDif = 0;
        strengthDif = 0;
        dexterityDif = 0;
        intelligenceDif = 0;
        faithDif = 0;

        damageBaseInit = 100;
    }

    public void ActiveUpgrade(bool active)
    {

    }
    /// <summary>
    /// Keeps the first instance across scene loads; later ones destroy their own GameObject.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

    }

    // Start is called before the first frame update
    void Start()
    {
        LoadPlayer();
        // Subscribing here means each gameStart runs Init again and refills the stats.
        GameEvent.GetInstance().gameStart += Init;
    }

    /// <summary>
    /// Puts level, money, lost money, cost, attributes and limits into a TempData and passes it to
    /// SaveManager.
    /// </summary>
    public void Save()
    {
        TempData temp = new TempData();

        temp.lv = LV.Lv;
        temp.money = money;
        temp.moneyLost = moneyLost;
        temp.needCost = costNextLevel;

        temp.vitality = LV.Vitality;
        temp.spirit = LV.Spirit;
        temp.strength = LV.Strength;
        temp.dexterity = LV.Dexterity;
        temp.intelligence = LV.Intelligence;
        temp.stamina = LV.Stamina;
        temp.faith = LV.Faith;

        temp.stats = defenceStatsLimit;
        temp.bodyStats = bodyStatsLimit;

        damageBaseInit = 100;

        refresh = true;

        SaveManager.instance.SavePlayerData(temp);
    }

    public void LoadSave()
    {
        // Defaults are applied first, so without a save the player starts fresh and that fresh
        // state is saved straight away.
        playerStats = StatsPlayer.Stats;
        moneyLost = 0;
        LoadPlayer();
        changeState = true;
        refresh = true;

        TempData save = SaveManager.instance.LoadPlayerData();

        if (save != null)
        {
            LV.Lv = save.lv;
            money = save.money;
            moneyLost = save.moneyLost;
            costNextLevel = save.needCost;


            LV.Vitality = save.vitality;
            LV.Spirit = save.spirit;
            LV.Strength = save.strength;
            LV.Dexterity = save.dexterity;
            LV.Intelligence = save.intelligence;
            LV.Stamina = save.stamina;
            LV.Faith = save.faith;

            defenceStatsLimit = save.stats;
            bodyStatsLimit = save.bodyStats;

            damageBaseInit = 100;
        }
        else
        {
            Save();
        }
        Init();
        refresh = true;
    }

    /// <summary>
    /// Commits purchases: refills current life, mana and endurance from the new attributes and asks
    /// the Player to update its maxima. It then copies limits into current stats and clears every
    /// Dif counter.
    /// </summary>
    public void ValidUpgrade()
    {
        life = GetVitality();
        FindAnyObjectByType<Player>().UpdateMaxValues();
        mana = GetSpirit();
        endurance = GetEndurance();

        defenceStats = defenceStatsLimit;
        bodyStats = bodyStatsLimit;

        vitalityDif = 0;
        spiritDif = 0;

        vitalityDif = 0;
        spiritDif = 0;
        staminaDif = 0;
        strengthDif = 0;
        dexterityDif = 0;
        intelligenceDif = 0;
        faithDif = 0;
    }

    public int GetLife()
    {
        return life;
    }

    /// <summary>
    /// Adds or subtracts with no clamp, so life can go below 0 or above lifeLimit here.
    /// </summary>
    public void SetLife(bool give, int number)
    {
        if (give == true)
        {
            life += number;
        }
        else
        {
            life -= number;
        }
    }
    
    public int GetLifeMax()
    {
        return (int)lifeLimit;
    }

    public int GetMana()
    {
        return mana;
    }
    public int GetManaMax()
    {
        return manaLimit;
    }


    public int GetStamina()
    {
        return endurance;
    }
    public int GetStaminaMax()
    {
        return enduranceLimit;
    }

    /// <summary>
    /// Gives back the money lost on death and saves.
    /// </summary>
    public void RecoveryMoney()
    {
        money += moneyLost;
        moneyLost = 0;
        refresh = true;
        Save();
    }

    /// <summary>
    /// Moves all money into moneyLost and saves; a second call before RecoveryMoney replaces the
    /// earlier lost amount.
    /// </summary>
    public void LooseMoney()
    {
        moneyLost = money;
        money = 0;
        
        Save();
    }
    void Update()
    {

    }

    /// <summary>
    /// Data passed to and from SaveManager; Save fills only the level, money and stat fields.
    /// </summary>
    public class TempData
    {
        public int lv;
        public int money;
        public int moneyLost;
        public int needCost;

        public int vitality;
        public int spirit;
        public int stamina;
        public int strength;
        public int dexterity;
        public int intelligence;
        public int faith;
        public DefenceStats stats;
        public BodyStats bodyStats;

        public int potionNbr;

        public List<WeaponStats> weaponList;

        public List<SoulsStats> soulsList;
    }

    private void OnDestroy()
    {
        // Removes Init from gameStart so the event keeps no handler on a destroyed object.
        GameEvent.GetInstance().gameStart -= Init;
    }
}
