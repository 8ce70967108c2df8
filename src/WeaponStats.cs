/*
 * A serializable bundle of a weapon's name, damage kinds, critical boost, weight and stamina
 * costs, editable in the Unity inspector.
 */
using System;
using UnityEngine;

[Serializable]
public struct WeaponStats
{
    [Tooltip("The name of the weapon")]
    [SerializeField] public string weaponName;
    [Tooltip("The base damage")]
    [SerializeField] public int physical;
    [Tooltip("The magic damage")]
    [SerializeField] public int magic;
    [Tooltip("The fire Damage")]
    [SerializeField] public int fire;
    [Tooltip("The critical boost (critical = behind attack and 'pierce' after stun)")]
    [SerializeField] public int criticalBoost;
    [Tooltip("The weight")]
    [SerializeField] public float weight;

    /// <summary>
    /// The stamina costs and heavy damage cap have no tooltips, so the inspector shows only their
    /// names.
    /// </summary>
    [SerializeField] public float normalAttackStaminaCost;
    [SerializeField] public float heavyAttackStaminaCost;
    [SerializeField] public int maxHeavyDamage;
}
