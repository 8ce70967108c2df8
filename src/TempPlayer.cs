/*
 * A simple test controller that sets its Rigidbody's velocity from the movement axes each frame.
 * It keeps a list of the interactable objects whose triggers it is inside and calls the first one
 * on Interact.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem.Utilities;

public class TempPlayer : MonoBehaviour
{
    List<GameObject> Interactable = new List<GameObject>();

    [SerializeField]
    GameObject AlertInCampFire;

    Rigidbody body;
    // Start is called before the first frame update
    void Start()
    {
        body = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 vel = body.velocity;

        vel.z = Input.GetAxis("Vertical") * 5;
        vel.x = Input.GetAxis("Horizontal") * 5;

        // Velocity is built in local axes and then turned by the object's rotation, so Vertical 1
        // and Horizontal 0.5 give 5 forward and 2.5 sideways.
        body.velocity = Quaternion.Euler(transform.rotation.eulerAngles) * vel;
    }

    public void Interact(UnityEngine.InputSystem.InputAction.CallbackContext context)
    {
        if (context.phase == UnityEngine.InputSystem.InputActionPhase.Performed)
        {
            if (Interactable.Count > 0)
            {
                Interactable[0].GetComponent<IInteractable>().OnInteract();
            }
        }

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other != null)
        {
            if (other.GetComponent<IInteractable>() != null)
            {
                // An object with two trigger colliders is added twice, and each exit removes only
                // one entry.
                Interactable.Add(other.gameObject);

            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other != null)
        {
            if (other.GetComponent<IInteractable>() != null)
            {
                Interactable.Remove(other.gameObject);
            }
        }
    }

}
