/*
 * Holds four integer defence values (physical, magic, fire, lightning bolt) that Unity can
 * serialize.
 */
using System;
using Unity.VisualScripting;
using UnityEngine;

[System.Serializable]
public class DefenceStats
{
    public int physical;
    public int magic;
    public int fire;
    public int lightning_Bolt;
}
