// Stand-in for Unity's navigation (UnityEngine.AI): an agent that walks straight to its destination, written from the game's calls.
using System;

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>Every point counts as on the mesh: the hit is the point given.</summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit();
            hit.position = sourcePosition;
            return true;
        }
    }

    /// <summary>
    /// Each frame, while it has a path and is not stopped, moves its transform straight toward
    /// the destination at speed; otherwise it stands still.
    /// </summary>
    public class NavMeshAgent : MonoBehaviour
    {
        public float speed = 3.5f;
        public float acceleration = 8f;
        public float baseOffset;
        public bool isStopped;
        public Vector3 velocity = new Vector3(0f, 0f, 0f);

        private Vector3 m_destination;
        private bool m_hasPath;
        private float m_remainingDistance;

        public float remainingDistance
        {
            get { return m_remainingDistance; }
        }

        public bool SetDestination(Vector3 target)
        {
            m_destination = target;
            m_hasPath = true;
            m_remainingDistance = Vector3.Distance(transform.position, target);
            return true;
        }

        public void ResetPath()
        {
            m_hasPath = false;
            m_remainingDistance = 0f;
        }

        private void Update()
        {
            if (!m_hasPath || isStopped)
            {
                velocity = new Vector3(0f, 0f, 0f);
                return;
            }

            Vector3 toTarget = m_destination - transform.position;
            float distance = toTarget.magnitude;
            float step = speed * Time.deltaTime;
            if (distance <= step || distance < 1e-5f)
            {
                transform.position = m_destination;
                velocity = new Vector3(0f, 0f, 0f);
                m_remainingDistance = 0f;
                m_hasPath = false;
                return;
            }

            transform.position = transform.position + toTarget * (step / distance);
            velocity = toTarget * (speed / distance);
            m_remainingDistance = distance - step;
        }
    }
}
