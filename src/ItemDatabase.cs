using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Creates an asset holding editable items in the inspector.
/// </summary>
[CreateAssetMenu(fileName = "ItemDatabaseList")]
//Database visible dans le dossier "Database Items"
public class ItemDatabase : ScriptableObject
{
    //Create a item list here
    public List<Item> items = new List<Item>();
}
