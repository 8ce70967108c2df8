/*
 * Trigger hitbox on a melee weapon that damages whatever it touches. Start caches the hit sound
 * from the scene's PlayerSound, and OnTriggerEnter plays it on each enemy hit. GetDamage asks
 * PlayerLV for the weapon's damage against the target's defence, passing the parent Player's
 * heavy-attack charge when a heavy attack is in progress. Mobs are checked first, then dogs, then
 * boss body colliders; any other object tagged Destructible is destroyed.
 */
using UnityEngine;

public class HeadHitbox : MonoBehaviour
{
    FMOD_Event hitSound;

    private void Start()
    {
        PlayerSound playerSound = FindAnyObjectByType<PlayerSound>();
        hitSound = playerSound.HitSoundRef;
    }
    private void Update()
    {
    }

    int GetDamage(Weapon weapon, statsLv stats)
    {
        Player player = GetComponentInParent<Player>();

        int physic = (int)weapon.GetPhysical();
        int magic = (int)weapon.GetMagic();
        int fire = (int)weapon.GetFire();
        int holy = (int)weapon.GetHoly();


        int totalDamage = physic;

        // The heavy branch passes the player's charge completion; a normal hit passes false and
        // zero.
        if (player.IsHeavyAttacking)
        {
            totalDamage = PlayerLV.instance.GetDamageWeapon(weapon, stats.GetDefence(), true, player.HeavyChargeCompletion);
        }
        else
        {
            totalDamage = PlayerLV.instance.GetDamageWeapon(weapon, stats.GetDefence(), false, 0);
        }



        return totalDamage;
    }

    private void OnTriggerEnter(Collider other)
    {
        // Boss is looked up on the collider or its parents, so a hit on a child body part still
        // finds it; Mob and Dog are looked up only on the collider's own object.
        Boss boss = other.GetComponentInParent<Boss>();
        Dog dog = other.GetComponent<Dog>();
        MobBase mob = other.GetComponent<MobBase>();


        // ENEMIES
        if (mob != null)
        {
            // Plays the first ParticleSystem found on the hit object or its children as the hit
            // effect.
            other.GetComponentInChildren<ParticleSystem>().Play();

            mob.anim.SetTrigger("Hit");

            int damage = GetDamage(GetComponent<Weapon>(), mob.GetComponent<statsLv>());
            mob.TakesDamage(damage);

            hitSound.StartSound();
            mob.GetComponentInChildren<EnemyUI>().PingUI();
        }

        else if (dog != null)
        {
            other.GetComponentInChildren<ParticleSystem>().Play();

            int damage = GetDamage(GetComponent<Weapon>(), dog.GetComponent<statsLv>());
            dog.TakesDamage(damage);

            dog.SetSpeedValue();

            hitSound.StartSound();
            dog.GetComponentInChildren<EnemyUI>().PingUI();
        }
        else if (boss != null)
        {
            // object hit is a part of the boss
            for (int i = 0; i < boss.BodyCollider.Count; i++)
            {

                // A boss hit counts only when the collider's name matches a BodyCollider entry;
                // the break after the first match applies damage once per trigger.
                if (other.name == boss.BodyCollider[i].name)
                {
                    boss.simpleBloodParticle.Play();

                    int damage = GetDamage(GetComponent<Weapon>(), boss.GetComponent<statsLv>());
                    boss.TakesDamage(damage);


                    hitSound.StartSound();

                    // The boss may have no EnemyUI, so the ping is guarded.
                    if (boss.GetComponentInChildren<EnemyUI>() != null)
                        boss.GetComponentInChildren<EnemyUI>().PingUI();

                    print(other.name);
                    break;
                }
            }
        }
        else
        {
            // hit the world
            if (other.gameObject.CompareTag("Destructible"))
            {
                // destroy
                Destroy(other.gameObject);
            }

        }
    }
}
