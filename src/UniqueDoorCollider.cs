/*
 * An interactable door collider. When flagged as the opening side, it plays its sound, saves its
 * DoorAnimLock as opened, starts the scripted walk and turns off the door's box colliders;
 * otherwise it only logs.
 */
using System.Linq;
using UnityEngine;

public class UniqueDoorCollider : MonoBehaviour, IInteractable
{
    [SerializeField]
    bool IsOpenDoor;

    [SerializeField]
    FMOD_Event fMOD_Event;

    private string text = "Open Door";
    public string Text
    {
        get { return text; }
        set { text = value; }
    }
    private void Start()
    {
        fMOD_Event.Init();
    }

    public void OnInteract()
    {
        if(IsOpenDoor)
        {
            fMOD_Event.PlaySOundIfNotPlaying();

            SaveManager.instance.SaveUniqueDoor(gameObject.GetComponentInParent<DoorAnimLock>());
            GetComponentInParent<DoorAnimLock>().MovePlayer();
            OpenDoor();
        }
        else
        {
            print("The door don't move");
        }

    }

    public void OpenDoor()
    {
        // Collects every BoxCollider under the parent, this one included, so none of the door's
        // box colliders stay enabled.
        var door = transform.parent.GetComponentsInChildren<BoxCollider>().ToList();
        for(int i = 0; i < door.Count; i++)
        {
            door[i].enabled = false;
        }
    }

    public bool GetOpenDoor()
    {
        return IsOpenDoor;
    }

}
