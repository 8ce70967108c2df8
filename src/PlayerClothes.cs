/*
 * Shows one clothing object for the equipped chest armor and one for the equipped leggings. Awake
 * maps each serialized Armor's linked item name to its GameObject. Start applies the inventory's
 * equipped pieces. ChangeTop and ChangePants each hide the current piece, then show the mapped
 * one.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerClothes : MonoBehaviour
{
    [SerializeField] private Armor[] m_sets;
    private Dictionary<string, GameObject> m_setsGO = new Dictionary<string, GameObject>();
    private GameObject m_currentTop;
    private GameObject m_currentPants;

    public GameObject CurrentTop { get => m_currentTop; }
    public GameObject CurrentPants { get => m_currentPants; }

    private void Awake() 
    {
        foreach (var set in m_sets)
        {
            // Add throws if two sets share an item name.
            m_setsGO.Add(set.linkItem.itemName, set.gameObject);
        }
    }

    private void Start() 
    {
        // The `as` cast gives null for anything that is not an Armor, and null leaves that slot
        // empty.
        ChangeTop(InventoryManager.Instance.equipedChestplate as Armor);
        ChangePants(InventoryManager.Instance.equipedLeggings as Armor);
    }

    public void ChangePants(Armor _armor)
    {
        if (m_currentPants != null)
        {
            m_currentPants.SetActive(false);
        }
        if (_armor != null)
        {
            // Armor that is not in m_sets throws here. Passing null only hides the current piece,
            // and the field keeps pointing at it.
            m_currentPants = m_setsGO[_armor.linkItem.itemName];
            m_currentPants.SetActive(true);
        }
    }

    public void ChangeTop(Armor _armor)
    {
        if (m_currentTop != null)
        {
            m_currentTop.SetActive(false);
        }
        if (_armor != null)
        {
            m_currentTop = m_setsGO[_armor.linkItem.itemName];
            m_currentTop.SetActive(true);
        }
    }
}
