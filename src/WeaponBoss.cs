/*
 * Damages a player hitbox touched by this trigger, using the parent statsLv attack against the
 * player's physical defence. The hit is skipped while the parent Boss's GetTouchToPlayer is true,
 * and TouchToPlayer is called after each hit.
 */
using UnityEngine;

public class WeaponBoss : MonoBehaviour
{
    private statsLv stats;

    void DamageToPlayer(PlayerHitbox playerHitbox)
    {
        int attack = (int)stats.PhysicAttack(PlayerLV.instance.GetDefencePhysical());
        if (!GetComponentInParent<Boss>().GetTouchToPlayer()) 
        {
            playerHitbox.m_player.TakeDamage(attack);
            GetComponentInParent<Boss>().TouchToPlayer(); 
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        PlayerHitbox playerHitbox = other.GetComponent<PlayerHitbox>();
        stats = GetComponentInParent<statsLv>();
        if (playerHitbox != null)
        {
            DamageToPlayer(playerHitbox);
            print("touch " + playerHitbox.name); 
        }


    }

}
