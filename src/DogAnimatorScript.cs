/*
 * Exposes parameterless callbacks that act on a Dog: toggling its weapon collider, ending a bite,
 * ending the howl and ending a wander pause. SetAttackInformation records where the player stands
 * at that moment, shifting the inFront/behind and lenght tallies that Dog reads when picking its
 * next move.
 */
using UnityEngine;

public class DogAnimatorScript : MonoBehaviour
{
    [SerializeField] private Dog dogMob;

    /// <summary>
    /// Hands the dog to Choose, so GetDistanceAttackInformation picks the next move on the next
    /// frame; playerInCamp overrides that with Wander. Setting afterAttack starts the timer that
    /// SetSpeedValue reads.
    /// </summary>
    public void EndAttack()
    {
        dogMob.weaponCollider.enabled = false;
        dogMob.canLook = true;
        dogMob.attack = false;
        dogMob.afterAttack = true;
        dogMob.attackRate = dogMob.attackRateInit;
        dogMob.attacking = false;
        dogMob.action = Dog.Actionning.Choose;
        if (dogMob.playerInCamp)
        {
            dogMob.action = Dog.Actionning.Wander;
        }
    }
    public void ActiveCollider()
    {
        dogMob.weaponCollider.enabled = true;
    }

    public void DesactiveCollider()
    {
        dogMob.weaponCollider.enabled = false;
    }

    public void HowerActivacte()
    {
        dogMob.HowerScript.SetActive(true);
    }

    public void HowerDesactived()
    {
        // Resumes the agent stopped in DetectPlayer and leaves the Howler state.
        dogMob.agent.isStopped = false;
        dogMob.HowerScript.SetActive(false);
        dogMob.action = Dog.Actionning.None;
    }

    public void SetAttackInformation()
    {
        // Within 90° of the dog's forward counts as in front. Example: the player 3 units away
        // behind the dog gives behind +1, inFront −1 and lenght +1.
        if (Vector3.Angle(dogMob.transform.forward, dogMob.player.transform.position - dogMob.transform.position) <= 90.0f)
        {
            dogMob.inFront++;
            dogMob.behind--;
        }
        else
        {
            dogMob.behind++;
            dogMob.inFront--;
        }
        if (Vector3.Distance(dogMob.player.transform.position, dogMob.transform.position) <= 5.0f)
        {
            dogMob.lenght++;
        }
        else
        {
            dogMob.lenght--;
        }
    }

    public void GiveMoneyPlayer()
    {
    }

    public void EndBreakDog()
    {
        dogMob.isWander = true;
    }
}
