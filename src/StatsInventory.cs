/*
 * Plain holder for six integers: four defence values, faith and burden.
 */
using Unity.VisualScripting;
using UnityEngine;

public class StatsInventory
{
    public int physical;
    public int magic;
    public int fire;
    public int lightning_Bolt;
    public int faith;
    public int burden;
}
