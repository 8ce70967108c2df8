/*
 * Wraps this object's capsule collider so that other code can switch it on and off or read it. It
 * also finds the Player among the object's parents.
 */
using UnityEngine;

public class PlayerHitbox : MonoBehaviour
{
    private CapsuleCollider m_collider;
    public Player m_player;

    void Start()
    {
        m_collider = GetComponent<CapsuleCollider>();
        // This overwrites whatever was assigned to m_player in the inspector.
        m_player = GetComponentInParent<Player>();
    }

    public void DisableCollider()
    {
        m_collider.enabled = false;
    }
    public void EnableCollider()
    {
        m_collider.enabled = true;
    }

    public Collider GetCollider()
    {
        return m_collider;
    }
}
