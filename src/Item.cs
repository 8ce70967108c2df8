/*
 * Serializable data record for IItem: an id, a name and a description, three type selectors, and
 * float stats such as physic, the three defence values, magic, fire, lightning, holy, poise and
 * weight. It holds no behaviour.
 */
using UnityEngine;

[System.Serializable]
public class Item : IItem
{   //Les items possèdent plusieurs variable a assigner (Voir dossier Database Items)

    public int itemId;
    public string itemName;
    public string itemDescription;
    public TypeItem itemType;
    public TypeArmor ArmorType;
    public WeaponType WeaponType;
    public float physic;
    public float strikeDefence;
    public float slashDefence;
    public float pierceDefence;
    public float magic;
    public float fire;
    public float lightning;
    public float holy;
    public float critic;
    public float immunity;
    public float robustness;
    public float focus;
    public float vitality;
    public float poise;
    public float weight;
}
