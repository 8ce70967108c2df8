/*
 * Controls a MobBase from outside. Each public method only writes fields, agent settings or
 * animator parameters of the serialized mob, switching its weapon collider, its facing, its combo
 * count and its action state at set moments of an attack or a hit.
 */
using FMODUnity;
using UnityEngine;

public class AnimScript : MonoBehaviour
{

    [SerializeField]
    MobBase mob;


    public void ActiveCollider()
    {
        mob.weaponCollider.enabled = true;
    }

    public void DesactiveLook()
    {
        mob.lookWhenAttack = false;
    }


    /// <summary>
    /// This only acts in the Attack state. With comboAttackMax 3, index steps 0, 1, 2, 3 at
    /// SpeedHit 1.5. At 3 it resets to a random 0 to 2, because the int Range excludes the maximum.
    /// attackRate becomes 3 and the mob switches to Retreat.
    /// </summary>
    public void Combo()
    {
        if (mob.actionTypes == MobBase.Actionning.Attack)
        {

            if (mob.index < mob.comboAttackMax)
            {
                
                mob.attackRate = 1;
                mob.anim.SetFloat("SpeedHit", mob.attackRate + 0.5F);
                mob.index++;
            }
            else
            {
                mob.anim.SetFloat("SpeedHit", 1);
                mob.index = Random.Range(0, mob.comboAttackMax);
                mob.attackRate = 3;
                mob.anim.SetInteger("Rand", mob.index);
                mob.actionTypes = MobBase.Actionning.Retreat;
            }
            mob.attacking = false;
            mob.weaponCollider.enabled = false;
            mob.lookWhenAttack = true;
        }
    }


    public void Touch()
    {

        mob.agent.isStopped = true;
        mob.anim.ResetTrigger("Attack");
        mob.anim.ResetTrigger("Attack_Run");
        mob.anim.ResetTrigger("AttackCharge");
        mob.actionTypes = MobBase.Actionning.IsTouch;
    }

    public void EndTouch()
    {


        mob.agent.isStopped = false;
        mob.actionTypes = MobBase.Actionning.Move;
    }

    public void EndAttackCharge()
    {
        mob.agent.speed = 3.5F;
        mob.isTouch = false;
    }

    public void ResetAttackCharge()
    {
        mob.GetLastPos = false;
        mob.actionTypes = MobBase.Actionning.None;
        mob.weaponCollider.enabled = false;
        
    }

    public void GiveMoneyPlayer()
    {

    }
}
