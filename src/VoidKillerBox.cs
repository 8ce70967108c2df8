/*
 * Trigger volume that kills a player entering it, found on the collider or its parents, unless
 * already dead.
 */
using UnityEngine;

public class VoidKillerBox : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        Player player = other.GetComponentInParent<Player>();

        if (player != null)
        {
            if (!player.IsDead())
            {
                player.Kill();
            }
        }
    }
}
