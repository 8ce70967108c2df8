/*
 * Inspector-set data for one weapon part: its part kind, damage type, body type, unique type,
 * damage stats, weight and stamina costs. The fields are private and only read back through the
 * getters, so nothing in this class changes them at runtime. Per the tooltips, damage type applies
 * to head and unique parts, body type to body parts for choosing the animation, and unique type to
 * parts that can't be fused.
 */
using UnityEngine;

public class WeaponPart : MonoBehaviour
{
    // Part Type
    [Header("Part Type")]
    [Space(10)]
    [Tooltip("Select the type of part of the weapon")]
    [SerializeField] Part weaponPart;

    // Damage Type 
    [Space(20)]
    [Header("Damage Type (for Head Part or Unique)")]
    [Space(10)]
    [Tooltip("Select the damage type for the unique part type and the Head Type only")]
    [SerializeField] DamageType damageType;

    // Body Type
    [Space(20)]
    [Header("Body Type")]
    [Space(10)]
    [Tooltip("Select the body type for body type only, this variable is for the choice of the animation")]
    [SerializeField] BodyType bodyType;

    // Unique Type
    [Space(20)]
    [Header("Unique Type")]
    [Space(10)]
    [Tooltip("Select the unique type for unique type only, thsi variable is for the part which can't make the fusion")]
    [SerializeField] UniqueType uniqueType;

    // Stats 
    [Space(20)]
    [Header("Stats")]
    [Space(10)]
    [Tooltip("The name of the weapon")]
    [SerializeField] string weaponName;

    /// <summary>
    /// Damage stats are whole numbers here, while Weapon's getters return floats.
    /// </summary>
    [Tooltip("The base damage")]
    [SerializeField] int physical;

    [Tooltip("The magic damage")]
    [SerializeField] int magic;

    [Tooltip("The fire Damage")]
    [SerializeField] int fire;

    [Tooltip("The critical boost (critical = behind attack and 'pierce' after stun)")]
    [SerializeField] int criticalBoost;

    [Tooltip("The weight")]
    [SerializeField] float weight;

    /// <summary>
    /// Default costs of 15 and 30 apply until the Inspector overrides them.
    /// </summary>
    [SerializeField] float normalAttackStaminaCost = 15f;
    [SerializeField] float heavyAttackStaminaCost = 30f;

    void Start()
    {

    }

    #region Getters
    public Part GetPart()
    {
        return weaponPart;
    }

    public DamageType GetDamageType()
    {
        return damageType;
    }

    public BodyType GetBodyType()
    {
        return bodyType;
    }

    public UniqueType GetUniqueTpe()
    {
        return uniqueType;
    }

    /// <summary>
    /// Returns the GameObject's name, not the serialized weaponName field.
    /// </summary>
    public string GetName()
    {
        return transform.name;
    }

    public int GetPhysical()
    {
        return physical;
    }

    public int GetMagic()
    {
        return magic;
    }

    public int GetFire()
    {
        return fire;
    }

    public int GetCriticalBoost()
    {
        return criticalBoost;
    }

    public float GetWeight()
    {
        return weight;
    }

    public float GetNormalAttackStamina()
    {
        return normalAttackStaminaCost;
    }

    public float GetHeavyAttackStamina()
    {
        return heavyAttackStaminaCost;
    }
    #endregion

    void Update()
    {
    }

    #region Types

    // THE PART OF PARTS
    /// <summary>
    /// Unity stores these enums by index, so new values go at the end to keep existing assets
    /// valid.
    /// </summary>
    public enum Part
    {
        HEAD,
        BODY,
        UNIQUE
    }

    // ALL THE DAMAGE TYPE
    public enum DamageType
    {
        /// <summary>
        /// NONE is value 0, so a DamageType left unset in the Inspector stays NONE.
        /// </summary>
        NONE,
        BLUNT,
        SLASH,
        PIERCE,
        MAGIC
    }

    // ALL OF THE BODY TYPES
    /// <summary>
    /// Used for BODY parts to choose the animation.
    /// </summary>
    public enum BodyType
    {
        /// <summary>
        /// Index 0 is NONE, so a part that never sets a body type keeps NONE.
        /// </summary>
        NONE,
        SPEAR,
        SWORD,
        DAGGER,
        HAMMER,
        AXE,
        RAPIER,
        HALBERD
    }

    // ALL OF THE UNIQUE TYPES
    public enum UniqueType
    {
        /// <summary>
        /// FIREARM is the only unique kind; NONE, value 0, is the default.
        /// </summary>
        NONE,
        FIREARM
    }
    #endregion
}
