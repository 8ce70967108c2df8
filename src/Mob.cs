/*
 * Base enemy that holds shared life, detection and activity flags, plus empty virtual state hooks
 * that MobBase overrides and drives from its own Update. TakesDamage ignores hits while isTouch is
 * set, until LooseInvincibility clears it. TakeBackstab compares life with a stored snapshot to
 * notice damage taken before the player was spotted.
 */
using UnityEngine;
using UnityEngine.AI;

public class Mob : MonoBehaviour
{

    [SerializeField]
    protected int maxLife = 100;

    public bool attack;
    protected bool backstab;
    public bool dead;
    public bool IsActive;
    public bool isTouch;
    public bool playerInCamp;
    public bool playerIsDetected;
    protected float deadTimer;
    public int life;
    protected int lifeBeforeBackstab;
    protected Quaternion InitRotation;
    protected Vector3 InitPose;

    // reload script enemy
    public virtual void Reload()
    {

    }
    protected virtual void DetectPlayer()
    {

    }
    protected virtual void LookPlayer()
    {

    }
    protected virtual void DoNothing()
    {

    }
    protected virtual void Move()
    {

    }
    protected virtual void Searching()
    {

    }
    protected virtual void ResetPosition()
    {

    }
    protected virtual void BackToInitPosition()
    {

    }
    protected virtual void Attack()
    {

    }

    protected virtual void Dead()
    {

    }

    // check backstab
    protected void TakeBackstab()
    {
        // Any life lost since lifeBeforeBackstab was recorded counts as a backstab. For example, a
        // snapshot of 100 and a life of 90 marks the player as detected; MobBase refreshes the
        // snapshot on reset.
        if (life < lifeBeforeBackstab)
        {
            playerIsDetected = true;
            backstab = true;
        }
    }
    protected virtual void UpdateState()
    {

    }
    public void LooseInvincibility()
    {
        isTouch = false;
    }

    public virtual void SetIsInCamp(bool isInCamp)
    {
        playerInCamp = isInCamp;
    }

    public int GetMaxLife()
    {
        return maxLife;
    }

    public int GetLife()
    {
        return life;
    }
    public bool GetPlayerIsDetected()
    {
        return playerIsDetected;
    }
    public void TakesDamage(int _playerDamage)
    {
        if (!isTouch)
        {
            // Hands LooseInvincibility to EnemyManager so that isTouch can be cleared later; until
            // then, every further hit is ignored.
            EnemyManager.instance.AddHit(LooseInvincibility);
            life -= _playerDamage;
            isTouch = true;
        }
    }
    public void DeactiveEnemy()
    {
        // Passing true finds the EnemyUI even while it is inactive.
        GetComponentInChildren<EnemyUI>(true).gameObject.SetActive(false);
        enabled = false;
    }
    public void ActiveEnemy()
    {
        GetComponentInChildren<EnemyUI>(true).gameObject.SetActive(true);
        enabled = true;
    }
}
