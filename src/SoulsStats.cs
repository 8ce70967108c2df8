using UnityEngine;


[System.Serializable]
public struct SoulsStats
{
    /// <summary>
    /// Serializable pair of a name and a soul count; Use only logs.
    /// </summary>
    public string name;
    public int nbOfSouls;

    public void Use()
    {
        Debug.Log("siu");
    }
}
