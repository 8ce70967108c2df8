/*
 * Opens a boss room on demand: the door object is destroyed if it is still assigned, and its
 * separate collision object is then deactivated.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossDoor : MonoBehaviour
{
    [SerializeField] private GameObject door;
    [SerializeField] private GameObject doorCollision;

    public void DestroyDoor()
    {
        if (door != null)
            Destroy(door);
        doorCollision.SetActive(false);
    }
}
