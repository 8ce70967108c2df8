/*
 * Damages any player hitbox entering this trigger. The amount comes from the parent statsLv attack
 * against the player's physical defence, with no per-swing limit.
 */
using UnityEngine;

public class WeaponMobBase : MonoBehaviour
{
    private statsLv stats;

    void DamageToPlayer(PlayerHitbox playerHitbox)
    {
        int attack = (int)stats.PhysicAttack(PlayerLV.instance.GetDefencePhysical());
        playerHitbox.m_player.TakeDamage(attack);
    }

    private void OnTriggerEnter(Collider other)
    {
        PlayerHitbox playerHitbox = other.GetComponent<PlayerHitbox>();
        stats = GetComponentInParent<statsLv>();
        if (playerHitbox != null)
        {
            DamageToPlayer(playerHitbox);

        }


    }

}
