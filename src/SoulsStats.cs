/*
 * Serializable pair of a name and a soul count; Use only writes a debug log message.
 */
using UnityEngine;


[System.Serializable]
public struct SoulsStats
{
    public string name;
    public int nbOfSouls;

    public void Use()
    {
        Debug.Log("siu");
    }
}
