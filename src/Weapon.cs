/*
 * Equipment component that toggles a melee hitbox and trail and exposes damage stats. Start caches
 * the object's CapsuleCollider and an optional child TrailRenderer, turning the trail off;
 * EnableHitbox and DisableHitbox switch both together. Type and the damage getters read linkItem
 * rather than the serialized fields.
 */
using System;
using UnityEngine;

public class Weapon : Equipment
{
    CapsuleCollider headHitbox;
    [SerializeField] WeaponStats stats;
    [SerializeField] WeaponType type;
    [SerializeField] int attackCombo;

    TrailRenderer m_trail;

    public WeaponStats Stats => stats;
    public int AttackCombo => attackCombo;

    private void Start()
    {
        headHitbox = GetComponent<CapsuleCollider>();
        m_trail = GetComponentInChildren<TrailRenderer>();

        // The trail is optional, so every toggle checks it for null.
        if (m_trail != null)
            m_trail.enabled = false;
    }

    public void EnableHitbox()
    {
        headHitbox.enabled = true;
        if (m_trail != null)
            m_trail.enabled = true;
    }

    public void DisableHitbox()
    {
        headHitbox.enabled = false;
        if (m_trail != null)
            m_trail.enabled = false;
    }

    #region properties
    public WeaponType Type => linkItem.WeaponType;
    public float GetPhysical()
    {
        return linkItem.physic;
    }

    public float GetMagic()
    {
        return linkItem.magic;
    }

    public float GetFire()
    {
        return linkItem.fire;
    }

    public float GetLightning()
    {
        return linkItem.lightning;
    }
    public float GetHoly()
    {
        return linkItem.holy;
    }

    public float GetCritical()
    {
        return linkItem.critic;
    }
    #endregion
}
