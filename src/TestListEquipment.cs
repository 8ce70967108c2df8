using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps a list of equipment. On E, it prints the name, description and type of each entry whose
/// item type passes the FilterType mask, plus the armor type or weapon type by kind. The first
/// instance is stored in a static field; later ones destroy their GameObject in Start.
/// </summary>
public class TestListEquipment : MonoBehaviour
{
    [SerializeField] List<Equipment> equipList = new List<Equipment>();

    List<Equipment> FilteredEquipment = new List<Equipment>();

    static TestListEquipment instance;
    [SerializeField] TypeItem FilterType;
    private void Start()
    {
        if (instance == null)
            instance = this;
        else
            Destroy(gameObject);
    }

    public void AddEquipment(Equipment _equipment)
    {
        equipList.Add(_equipment);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            for (int i = 0; i < equipList.Count; i++)
            {
                // Passes when every bit of the item type is also in FilterType. For example, type
                // 0b01 with filter 0b11 gives 0b01 and passes, while filter 0b10 gives 0 and
                // fails. A type of 0 always passes.
                if ((equipList[i].linkItem.itemType & FilterType) == equipList[i].linkItem.itemType)
                {
                    print(equipList[i].GetName());
                    print(equipList[i].GetDesc());
                    print(equipList[i].GetTypeItem());
                    switch (equipList[i].GetTypeItem())
                    {
                        case TypeItem.ARMOR:
                            // The entry must really be an Armor, because the as cast yields null
                            // otherwise and the call then throws.
                            print((equipList[i] as Armor).GetArmor());
                            break;
                        case TypeItem.WEAPON:
                            print((equipList[i] as Weapon).Type);
                            break;
                    }
                }
            }
        }
    }

    public void FilterList()
    {
        // Replaces FilteredEquipment with a new list built from the same mask test used in Update.
        FilteredEquipment = equipList.Where(x => (x.linkItem.itemType & FilterType) == x.linkItem.itemType).ToList();
    }
}
