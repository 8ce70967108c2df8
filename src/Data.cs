/*
 * Holds a character's level and seven attribute values as plain serializable integers.
 */
using UnityEngine;

[System.Serializable]
public class Data
{
    public int Lv;
    public int Vitality;
    public int Spirit;
    public int Stamina;
    public int Strength;
    public int Dexterity;
    public int Intelligence;
    public int Faith;
}
