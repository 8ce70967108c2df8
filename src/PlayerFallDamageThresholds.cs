using UnityEngine;

/// <summary>
/// Serializable so Unity shows and saves these heights in the Inspector.
/// </summary>
[System.Serializable]
struct PlayerFallDamageThresholds
{
    [SerializeField] public float m_minimumHeight;
    // height at which damages > build up to the max amount
    [SerializeField] public float m_secondThreshold;
    // height at which instakill occur
    [SerializeField] public float m_deathHeight;
}
