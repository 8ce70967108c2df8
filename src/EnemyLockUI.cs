/*
 * Singleton that places a screen-space indicator over the locked target's world position each
 * frame, and hides it while no target is set through SetTarget.
 */
using UnityEngine;

public class EnemyLockUI : MonoBehaviour
{
    [SerializeField] Transform m_enemyIndicator;

    private Transform m_target;
    private Camera m_camera;

    public static EnemyLockUI m_instance;

    private void Awake()
    {
        if (m_instance == null)
        {
            // Later copies destroy their whole GameObject, so m_instance stays the first one.
            m_instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        m_camera = Camera.main;
    }

    private void Update()
    {
        if (m_target != null)
        {
            DisplayIndicator();
        }
        else
            m_enemyIndicator.gameObject.SetActive(false);
    }

    public void SetTarget(Transform _target)
    {
        m_target = _target;
    }

    private void DisplayIndicator()
    {
        Vector2 screenPos = m_camera.WorldToScreenPoint(m_target.position);

        if (!m_enemyIndicator.gameObject.activeSelf)
        {
            m_enemyIndicator.gameObject.SetActive(true);
        }
        // The z is kept, so only screen x and y follow the target.
        m_enemyIndicator.transform.position = new Vector3(screenPos.x, screenPos.y, m_enemyIndicator.transform.position.z);

    }
}
