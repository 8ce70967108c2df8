/*
 * Declares a player GameObject field and a Rigidbody field, and its Start and Update are empty.
 */
using UnityEngine;

public class SpawnDrop : MonoBehaviour
{
    [SerializeField]
    private GameObject gameObjectPlayer;

    private Rigidbody rb;

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
