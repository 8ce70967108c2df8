/*
 * Holds a Data level record with every stat set to 1 at Start, and scales an incoming damage value
 * by one stat. Each getter returns damage plus that stat × 1.15; for example, GetStrength(10) with
 * Strength 1 returns 11.15.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    private Data LV;

    private void Start()
    {
        Load();
    }

    private void Load()
    {
        LV.Lv = 1;
        LV.Strength = 1;
        LV.Dexterity = 1;
        LV.Intelligence = 1;
        LV.Stamina = 1;
        LV.Faith = 1;
    }
    
    private void Update()
    {   
    }

    public float GetStrength(int damage)
    {
        return damage + LV.Strength * 1.15f;
    }

    public float GetDexterity(int damage)
    {
        return damage + LV.Dexterity * 1.15f;
    }
    
    public float GetIntelligence(int damage)
    {
        return damage + LV.Intelligence * 1.15f;
    }
    
    public float GetStamina(int damage) { 

        return damage + LV.Stamina * 1.15f;
    }

    public float GetFaith(int damage)
    { 
        return damage + LV.Faith * 1.15f;
    }
}
