/*
 * Runs a scripted door opening. MovePlayer locks the player and walks them to destination. Once
 * they arrive, Update turns them toward lookTowards, then plays the interact animation and the
 * door's Open trigger, and UnLockPlayer gives control back. A door saved as open skips all of this
 * and is set open at once in Start.
 */
using System.Linq;
using UnityEngine;

public class DoorAnimLock : MonoBehaviour
{
    [SerializeField]
    string doorName;
    [SerializeField]
    Transform lookTowards;
    [SerializeField]
    Transform destination;

    bool IsLooking;


    bool isOpen;
    Player player;

    void Start()
    {
        isOpen = SaveManager.instance.LoadUniqueDoor(this);

        if(isOpen)
        {

            OpenDoor();
        }
    }

    public string GetDoorName()
    {
        return doorName;
    }

    public void OpenDoor()
    {
        gameObject.GetComponent<Animator>().enabled = false;

        // The Animator is turned off first so it does not overwrite this rotation. A child named
        // Door at y 30 ends at -120 degrees.
        gameObject.GetComponentsInChildren<Transform>().Where(x => x.name == "Door")
            .First().rotation =
            Quaternion.Euler(0, -gameObject.GetComponentsInChildren<Transform>().Where(x => x.name == "Door")
            .First().rotation.eulerAngles.y - 90, 0);

        gameObject.GetComponentsInChildren<UniqueDoorCollider>().Where(x => x.GetOpenDoor())
            .First().OpenDoor();



    }



    public void MovePlayer()
    {
        player = FindAnyObjectByType<Player>();

        LockPlayer();

        player.SetDestination(destination);
    }

    public void LockPlayer()
    {

        player.StopMoving();

        player.DisableInputs();


    }

    public void UnLockPlayer()
    {
        player.EnableInputs();

        player = null;
    }

    private void Update()
    {


        if (player != null)
        {
            if (!player.HasDestination())
            {



                player.RotateTowards(lookTowards);
                // These calls repeat on every frame this check holds, until UnLockPlayer sets
                // player to null.
                if (player.transform.rotation == player.GetModelRotation())
                {

                    player.StartInteractAnim();
                    gameObject.GetComponentInParent<Animator>().SetTrigger("Open");
                }
            }
        }

        
    }
}
