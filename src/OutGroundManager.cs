/*
 * Every frame, checks the IsColliding flag of the first ColliderOutGround on this object or its
 * children, and reads m_Target's position when the flag is set.
 */
using UnityEngine;

public class OutGroundManager : MonoBehaviour
{
    //Out of Map manager

    [SerializeField] private Transform m_Target;
    
    void Start()
    {
        
    }

    
    void Update()
    {
        if (GetComponentInChildren<ColliderOutGround>().IsColliding)
        {
            Vector3 newPos = new Vector3(m_Target.position.x, m_Target.position.y, m_Target.position.z);
        }
    }
}
