using System.Collections.Generic;
using UnityEngine;

public class Inventory : MonoBehaviour
{
    [SerializeField]
    // float to restore health
    private float potionRestore = 50f;
    [SerializeField]
    // number of potion
    private int potionNbr;
    [SerializeField]
    // number of potion max
    private int potionmax;
    [SerializeField]
    public int potionList { get { return potionNbr; } }
    // list of weapon
    [SerializeField]
    private List<Weapon> weaponlist = new List<Weapon>();
    // list of weapon
    [SerializeField]
    public List<WeaponStats> weaponList { get { return weaponlist.ConvertAll(weapon => weapon.Stats); } }
    // list of souls
    [SerializeField]
    private List<SoulsStats> soulslist = new List<SoulsStats>();
    // list of souls
    [SerializeField]
    public List<SoulsStats> soulsList { get { return soulslist; } }

    public int PotionMax { get => potionmax; set => potionmax = value; }
    // Hotbar you can use how many weapon you want
    Dictionary<int, Weapon[]> hotBarWeapons = new Dictionary<int, Weapon[]>();
    // Enum for the hotbar left and right
    public enum HotBarWeaponSide { LEFT = 0, RIGHT = 1 }
    [SerializeField]
    // Left Weapon
    Weapon[] LWeapons = new Weapon[1];
    [SerializeField]
    // Right Weapon
    Weapon[] RWeapons = new Weapon[3];

    /// <summary>
    /// Side keys 0 and 1 match HotBarWeaponSide; the left bar has 1 slot and the right bar 3.
    /// </summary>
    private void Awake()
    {
       
        hotBarWeapons.Add((int)HotBarWeaponSide.LEFT, LWeapons);
        hotBarWeapons.Add((int)HotBarWeaponSide.RIGHT, RWeapons);
    }
    private void Start()
    {
        Hotbar.instance.UpdateCunsumableAmount(potionNbr);
    }
    //Function that uses the health potion and restore your health
    public void UsePotion()
    {
        if (potionNbr > 0)
        {
            GetComponent<Player>().RestoreHP(potionRestore);
            potionNbr--;
            Hotbar.instance.UpdateCunsumableAmount(potionNbr);
        }
    }
    //Function that return the nbr potion in inventory
    public int GetNbrPotions()
    {
        return potionNbr;
    }
    //Function that opens the souls container
    public void OpenSoulsContainer(SoulsStats soulsContainer)
    {
        soulsContainer.Use();
    }
    //Function that add a weapon
    public void AddWeapon(Weapon weapon)
    {
        weaponlist.Add(weapon);
    }
    //Function that remove a weapon
    public void RemoveWeapon(Weapon weapon)
    {
        weaponlist.Remove(weapon);
    }
    //Function that add potion
    public void AddPotion(int add)
    {
        // The potion count is capped at potionmax; for example, 3 held plus 5 added with a max of
        // 4 gives 4.
        if(potionNbr+add>potionmax)
        {
            potionNbr = potionmax;
        }
        else
        {
            potionNbr += add;
        }
        Hotbar.instance.UpdateCunsumableAmount(potionNbr);
    }
    //Function that add souls
    public void AddSouls(SoulsStats souls)
    {
        soulslist.Add(souls);
    }
    //Function that add a weapon to the hotbar
    public void AddWeaponToHotBar(Weapon weaponToPlace, int side)
    {
        // The weapon fills the first empty slot; if every slot is full it is silently dropped.
        Weapon[] weaponTab = hotBarWeapons[side];

        for (int i = 0; i < weaponTab.Length; ++i)
        {
            if (weaponTab[i] == null)
            {
                weaponTab[i] = weaponToPlace;
                return;
            }
        }
    }
    //Function that change the variable to get the new weapon
    public void ChangeWeaponToHotBar(Weapon[] _weaponToPlace, int _side)
    {
        if (_side == (int)HotBarWeaponSide.LEFT)
        {
            // The dictionary entry is replaced as well, because it holds the old array reference.
            LWeapons = _weaponToPlace;
            hotBarWeapons[(int)HotBarWeaponSide.LEFT] = LWeapons;
        }
        else
        {
            RWeapons = _weaponToPlace;
            hotBarWeapons[(int)HotBarWeaponSide.RIGHT] = RWeapons;
        }
    }
    //Function that remove a weapon from hotbar
    public void RemoveWeaponToHotbar(Weapon weaponToRemove)
    {
        // Only the first matching slot across both sides is cleared.
        for (int i = 0; i < (int)HotBarWeaponSide.RIGHT + 1; ++i)
        {
            for (int j = 0; j < hotBarWeapons[i].Length; ++j)
            {
                if (hotBarWeapons[i][j] == weaponToRemove)
                {
                    hotBarWeapons[i][j] = null;
                    return;
                }
            }
        }
    }
    //Function that return hotbar weapon
    public Weapon GetHotBarWeapon(int side, int index)
    {
        // An empty bar returns null, while an out-of-range index on a non-empty bar still throws.
        if (hotBarWeapons[side].Length == 0)
            return null;

        return hotBarWeapons[side][index];
    }
    //Function that return the size of hotbar
    public int GetHotbarSize(int side)
    {
        return hotBarWeapons[side].Length;
    }
}
