using UnityEngine;

/// <summary>
/// Copies of this struct still point to the same m_top and m_pants objects.
/// </summary>
[System.Serializable]
public struct ClothesSet
{
	//GO enfant du playerprefabs qui contient les vêtements du cosmétique
	[SerializeField] public GameObject m_top;
	//GO enfant du playerprefabs qui contient les vêtements du cosmétique
	[SerializeField] public GameObject m_pants;
}
