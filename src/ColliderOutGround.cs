/*
 * Tracks whether a player's collider named "Default" is inside this trigger and exposes the result
 * through IsColliding for other components to poll.
 */
using UnityEngine;

public class ColliderOutGround : MonoBehaviour
{
    //Out of map manager trigger

    public bool IsColliding;
    Player player;

    void Start()
    {
        IsColliding = false;
    }

    void Update()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.name == "Default")
        {
            player = other.GetComponentInParent<Player>();
            // Grounded is checked on exit as well as on entry, so a player who leaves while
            // airborne keeps IsColliding true until a later grounded exit.
            if (player.Grounded)
            {
                IsColliding = true;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.name == "Default")
        {
            player = other.GetComponentInParent<Player>();
            if (player.Grounded)
            {
                IsColliding = false;
            }
        }
    }
}
