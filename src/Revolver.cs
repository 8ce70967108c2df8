/*
 * Ranged weapon with a fixed magazine that fires a hitscan ray. Start fills the magazine, which
 * also pushes the count to the Hotbar, then readies the shoot sound and caches the child visual
 * effect. Shoot spends one round, plays its effects, aims at the target or along the player's
 * forward, and damages only the first solid collider the ray meets, if that collider is an enemy.
 */
using System.Linq;
using UnityEngine;

public class Revolver : Weapon
{
    [SerializeField] private int m_maxAmmo = 5;
    [SerializeField] Transform m_shootPoint;
    [SerializeField] FMOD_Event m_shootSound;
    UnityEngine.VFX.VisualEffect m_visualEffect;
    int m_currentAmmoNb;

    public int Ammo => m_currentAmmoNb;
    void Start()
    {
        ReloadAmmo();
        m_shootSound.Init();
        m_visualEffect = GetComponentInChildren<UnityEngine.VFX.VisualEffect>();
    }

    public Transform ShootPoint => m_shootPoint;

    public bool HasEnoughAmmo() => m_currentAmmoNb > 0;

    public void ReloadAmmo()
    {
        m_currentAmmoNb = m_maxAmmo;
        Hotbar.instance.UpdateAmmoAmount(m_currentAmmoNb);
    }

    /// <summary>
    /// Damage is recomputed from the target's defence, so damageValue is kept only when neither
    /// target is given; mob hits also ping EnemyUI, boss hits do not.
    /// </summary>
    void GetDamageEnemy(int damageValue, Mob mob = null, Boss boss = null)
    {
        int totalDamage = damageValue;

        if (mob != null)
        {
            totalDamage = PlayerLV.instance.GetDamageWeapon(GetComponent<Weapon>(), mob.GetComponent<statsLv>().GetDefence(), false, 0f);
            mob.TakesDamage(totalDamage);
            mob.GetComponentInChildren<EnemyUI>().PingUI();
        }
        else if (boss != null)
        {
            totalDamage = PlayerLV.instance.GetDamageWeapon(GetComponent<Weapon>(), boss.GetComponent<statsLv>().GetDefence(), false, 0f);
            boss.TakesDamage(totalDamage);
        }
    }

    public void Shoot(Vector3 _playerForward, Transform _playerTarget)
    {
        Vector3 _shootDir = Vector3.zero;
        // Decremented before the Hotbar update so the display shows the rounds left, e.g. 5
        // becomes 4.
        m_currentAmmoNb--;
        Hotbar.instance.UpdateAmmoAmount(m_currentAmmoNb);

        m_visualEffect.Play();

        m_shootSound.StartSound();

        // Without a target the ray follows the player's forward; with one it runs from the shoot
        // point toward the target's position.
        if (_playerTarget == null)
            _shootDir = _playerForward;
        else
            _shootDir = (_playerTarget.position - m_shootPoint.position).normalized;

        // RaycastAll returns hits in no set order, hence the sort by distance below.
        RaycastHit[] hits = Physics.RaycastAll(m_shootPoint.position, _shootDir);

        // Sorted by the distance of each hit along the ray.
        var sortedHits = hits.OrderBy(hit => hit.distance);

        foreach (var hit in sortedHits)
        {
            // Trigger colliders are skipped; the first solid collider ends the loop whether or not
            // it is an enemy, so walls stop the shot.
            if (!hit.collider.isTrigger)
            {
                // hit
                if (hit.collider.GetComponent<IEnemy>() != null)
                {
                    if (hit.collider.GetComponent<Mob>() != null)
                        GetDamageEnemy(PlayerLV.instance.GetDamageWeapon(GetComponent<Weapon>(), hit.collider.GetComponent<statsLv>().GetDefence(), false, 0f), hit.collider.GetComponent<Mob>());

                    if (hit.collider.GetComponent<Boss>() != null)
                        GetDamageEnemy(PlayerLV.instance.GetDamageWeapon(GetComponent<Weapon>(), hit.collider.GetComponent<statsLv>().GetDefence(), false, 0f), boss: hit.collider.GetComponent<Boss>());
                }
                break;
            }
        }
    }
}
