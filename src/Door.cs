/*
 * Swings a door 90 degrees about a pivot, away from the player. Start caches the player's
 * transform. OnInteract picks the open rotation from the side the player stands on. Action flips
 * m_isClosing and starts the matching coroutine, which eases the pivot toward its target each
 * frame until it arrives or the flag flips.
 */
using System.Collections;
using UnityEngine;

public class Door : MonoBehaviour, IInteractable
{
    private Transform m_playerTransform;
    private bool m_isClosing = true;
    [SerializeField] private float m_speed = 10;

    private float yRotAbsOpen = 90;
    private Quaternion closeRot = Quaternion.Euler(0, 0, 0);
    private Quaternion openRot = Quaternion.Euler(0, 0, 0);

    [SerializeField]
    private Transform m_pivotRotation;

    private string text = "Open Door";
    public string Text
    {
        get { return text; }
        set { text = value; }
    }

    public void OnInteract()
    {
        //check if player is behind or in front of door.
        if (Vector3.Dot(m_playerTransform.position - transform.position, transform.forward) > 0)
        {
            // rotate against player
            openRot = Quaternion.Euler(0, -yRotAbsOpen, 0);
        }
        else
        {
            // rotate towards player
            openRot = Quaternion.Euler(0, yRotAbsOpen, 0);
        }

        Action();
    }
    void Start()
    {
        m_playerTransform = FindObjectOfType<OnPlayerTrigger>().transform;
    }

    /// <summary>
    /// The running coroutines check m_isClosing each frame, so toggling the flag ends the other
    /// loop.
    /// </summary>
    void Action()
    {
        m_isClosing = !m_isClosing;

        if (m_isClosing)
        {
            StopCoroutine(Open());
            StartCoroutine(Close());
        }
        else
        {
            StopCoroutine(Close());
            StartCoroutine(Open());
        }
    }

    IEnumerator Open()
    {
        while (!m_isClosing)
        {
            // This compares only the y component of the two quaternions. For a pure y rotation of
            // plus or minus 90 degrees that is about ±0.707, so the sign tells the two open
            // targets apart.
            if (Mathf.Approximately(m_pivotRotation.localRotation.y, openRot.y))
            {
                break;
            }

            // With m_speed 10 at 60 frames per second, each frame covers about a sixth of the
            // remaining angle, so the motion slows as it nears the target.
            m_pivotRotation.localRotation = Quaternion.Slerp(m_pivotRotation.localRotation, openRot, Time.deltaTime * m_speed);
            yield return null;
        }
        StopCoroutine(Open());
    }

    IEnumerator Close()
    {

        while (m_isClosing)
        {

            if (Mathf.Approximately(m_pivotRotation.localRotation.y, closeRot.y))
            {
                break;
            }

            m_pivotRotation.localRotation = Quaternion.Slerp(m_pivotRotation.localRotation, closeRot, Time.deltaTime * m_speed);
            yield return null;
        }
        StopCoroutine(Close());
    }

}
