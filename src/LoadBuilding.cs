/*
 * At Start, spawns a row of nbBuilding copies of one inspector-chosen prefab as children of this
 * object, placing each copy further along negative x. The spacing, height offset and BoxCollider
 * size depend on which of the three prefab indices is set. The spacing also depends on the
 * previously spawned index, which is kept in randomPrevious.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoadBuilding : MonoBehaviour
{
    /// <summary>
    /// The list must hold an entry at position index, or the Instantiate lookup throws.
    /// </summary>
    [SerializeField] private List<GameObject> buildingToSpawn = new List<GameObject>();
    [SerializeField] private int nbBuilding;
    [SerializeField] private int index;
    /// <summary>
    /// -1 marks that no building has been spawned yet, so the first pass matches no same-index
    /// branch.
    /// </summary>
    private int randomPrevious = -1;
    private bool isDetected;
    private bool isSpawn;
    private bool isDeSpawn;
    public bool IsDetected { get => isDetected; set => isDetected = value; }
    void Start()
    {
        // This random value is never used; the prefab choice comes from the serialized index.
        int random = Random.Range(0, 3); // Choisit un Prefab atribué manuellement dans l'index
        InitLoadBuilding();
    }

    /// <summary>
    /// Charge le batiment de l'index choisit
    /// </summary>
    private void InitLoadBuilding()
    {
        float position = 0;
        // index does not change inside the loop, so from the second building on randomPrevious
        // equals index and the same-index spacing applies. Example for index 0 with three
        // buildings: x offsets 0, -19 and -38.
        for (int i = 0; i < nbBuilding; i++)
        {
            switch (index)
            {
                // Ajouter les batiments dans la liste dans l'inspecteur.
                case 0:                                                                  
                    // On the first pass none of these branches match and position stays 0, which
                    // makes no difference because it is multiplied by i = 0.
                    if (randomPrevious == index)
                    {
                        position = 19;
                    }
                    else if (randomPrevious == 1)
                    {
                        position = 17f;
                    }
                    else if (randomPrevious == 2)
                    {
                        position = 23f;
                    }
					// The copy is parented to this transform and then takes this object's world
					// rotation. Index 1 instead keeps the identity rotation it was given at spawn.
					GameObject go = Instantiate(buildingToSpawn[index], new Vector3(transform.position.x - (position * i), transform.position.y + 8.5f, transform.position.z), Quaternion.Euler(0, 0, 0), transform);
                    go.transform.rotation = transform.rotation;
                    // Collider sizes are fixed per prefab and expressed in the spawned object's
                    // local units.
                    go.AddComponent<BoxCollider>().size = new Vector3(16f, 40f, 10f);
                    randomPrevious = index;
                    break;
                case 1:
                    if (randomPrevious == index)
                    {
                        position = 5f;
                    }
                    else if (randomPrevious == 0)
                    {
                        position = 16f;
                    }
                    else
                    {
                        position = 21.5f; ;
                    }
                    // Example for index 1: the first pass uses 21.5 × 0 and later passes use 5,
                    // giving offsets 0, -5 and -10.
                    GameObject go02 = Instantiate(buildingToSpawn[index], new Vector3(transform.position.x - (position * i), transform.position.y + 8.2f, transform.position.z), Quaternion.identity, transform);
                    go02.AddComponent<BoxCollider>().size = new Vector3(12.8f, 30f, 13.5f);
                    randomPrevious = index;
                    break;
                case 2:
                    if (randomPrevious == index)
                    {
                        position = 28f;
                    }
                    else if (randomPrevious == 0)
                    {
                        position = 23f;
                    }
                    else
                    {
                        position = 21.5f;
                    }
                    GameObject go03 = Instantiate(buildingToSpawn[index], new Vector3(transform.position.x - (position * i), transform.position.y + 7.65f, transform.position.z -1.45f), Quaternion.Euler(0, 0, 0), transform);
                    go03.transform.rotation = transform.rotation;
                    go03.AddComponent<BoxCollider>().size = new Vector3(24.1f, 28.85f, 15.95f);
                    randomPrevious = index;
                    break;
                // An index outside 0 to 2 spawns nothing and logs once on every loop pass.
                default:
                    Debug.Log("ERROR in InitLoadBuilding in LoadBuilding.cs");
                    break;
            }
        }
    }
    void Update()
    {

    }
}
