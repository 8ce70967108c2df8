/*
 * Moves this object to RespawnPoint when Respawn is called or K is pressed. RespawnPoint must be
 * set first, through the inspector or SetRespawn.
 */
using UnityEngine;

public class RespawnPlayer : MonoBehaviour, IRespawn
{
    public GameObject RespawnPoint;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.K))
        {
            Respawn();
        }
    }
    public void SetRespawn(GameObject _respawnPoint)
    {
        RespawnPoint = _respawnPoint;
    }

    public void Respawn()
    {
        var campFire = RespawnPoint.gameObject.GetComponent<CampFire>();
        if (campFire != null)
        {
            // At a campfire the object is placed at the fire's respawn transform and faces the
            // fire. Pitch and roll are then zeroed so that a height difference does not leave it
            // tilted.
            transform.position = campFire.GetRespawn().position;
            gameObject.transform.LookAt(campFire.transform.position);
            Vector3 rot = transform.rotation.eulerAngles;
            rot.z = 0;
            rot.y = transform.rotation.eulerAngles.y;
            rot.x = 0;
            transform.rotation = Quaternion.Euler(rot);
        }
        else
        {
            // Any other point takes only its position, and the rotation is reset to zero on all
            // axes.
            transform.position = RespawnPoint.transform.position;
            Vector3 rot = transform.rotation.eulerAngles;
            rot.z = 0;
            rot.x = 0;
            rot.y = 0;
            transform.rotation = Quaternion.Euler(rot);
        }
    }


}
