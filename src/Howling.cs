/*
 * Acts as a one-time alarm: once the player comes within distDetection, it marks every MobBase
 * within distAlert as called, detected, active and moving, then disables its own GameObject.
 * Reload moves it back to its start position and clears both flags so it can fire again.
 */
using System.Linq;
using UnityEngine;

public class Howling : MonoBehaviour
{
    [SerializeField] private float distDetection = 6f;
    [SerializeField] private float distAlert = 50f;

    private Transform player;
    private bool playerIsDetected = false;
    private bool endCall = false;

    private Vector3 initPos;

    private void Start()
    {
        player = FindObjectOfType<Player>().transform;
        initPos = transform.position;
    }

    public void Reload()
    {
        transform.position = initPos;
        endCall = false;
        playerIsDetected = false;
    }
    private void DetectPlayer()
    {
        if (Vector3.Distance(player.position, transform.position) <= distDetection && !endCall)
            playerIsDetected = true;
    }
    private void ActiveTroops()
    {
        if (playerIsDetected && !endCall)
        {
            // Searches the whole scene each time it fires, not just nearby objects; the distance
            // test does the filtering.
            foreach (MobBase mb in FindObjectsOfType<MobBase>().ToList())
            {
                if(Vector3.Distance(mb.transform.position, transform.position) <= distAlert && !endCall)
                {
                    mb.IsCalled = true;
                    mb.playerIsDetected = true;
                    mb.actionTypes = MobBase.Actionning.Move;
                    mb.IsActive = true;
                }
            }
            // endCall blocks any further alert, even after the object is reactivated, until Reload
            // clears it.
            endCall = true;
            gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        DetectPlayer();
        ActiveTroops();
    }

    /// <summary>
    /// Draws the alert radius in white and the detection radius in red in the editor.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.white;
        Gizmos.DrawWireSphere(transform.position, distAlert);

        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, distDetection);
    }
}
