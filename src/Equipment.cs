/*
 * Wraps a linked Item as an IItem, forwarding its type, name, description and weight to that Item
 * and exposing a serialized sprite; AddItem does nothing.
 */
using UnityEngine;

public class Equipment : MonoBehaviour,IItem
{
    public Sprite sprite { get { return equipmentImg; } }
    [SerializeField]
    private Sprite equipmentImg;
    public Item linkItem;
    public void AddItem()
    {
    }
    public TypeItem GetTypeItem()
    {
        return linkItem.itemType;
    }
    public string GetName()
    {
        return linkItem.itemName;
    }
    public string GetDesc()
    {
        return linkItem.itemDescription;
    }
    public float GetWeight()
    {
        return linkItem.weight;
    }
}
