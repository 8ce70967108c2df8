/*
 * Holds a replaceable Transform reference, set in the inspector or through ChangeLookAtCenter, and
 * returns it to callers.
 */
using UnityEngine;

public class EnemyLookAtCenter : MonoBehaviour
{
    [SerializeField]
    private Transform m_lookAtCenter;

    public Transform GetLookAtCenter()
    {
        return m_lookAtCenter;
    }
    
    public void ChangeLookAtCenter(Transform _newCenter)
    {
        m_lookAtCenter = _newCenter;
    }
}
