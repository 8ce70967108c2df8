using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
//Class in charge to trigger interact object
public class OnPlayerTrigger : MonoBehaviour
{
    private bool hasInputInteract;
    [SerializeField]
    private List<IInteractable> Interactable = new List<IInteractable>();
    //variable to get the input interact
    private InputActionMap m_playerInput;
    private TextInteract textInteract;
    private void Awake()
    {
        m_playerInput = GetComponent<PlayerInput>().currentActionMap;
        m_playerInput["Interact"].performed += Interact;
        textInteract = FindAnyObjectByType<TextInteract>();
    }
    private void OnDestroy()
    {
        m_playerInput["Interact"].performed -= Interact;
    }
    /// <summary>
    /// The list is rebuilt from trigger callbacks every physics step; index 0 is the nearest
    /// candidate, and clearing it here lets stale or out-of-range objects drop out.
    /// </summary>
    void FixedUpdate()
    {
        //if there is an object in the range and the player can interact
        if (Interactable.Count > 0)
        {
            textInteract.ShowInteractUI = true;
            textInteract.SetText(Interactable[0].Text);
        }
        else
        {
            textInteract.ShowInteractUI = false;
        }
        Interactable.Clear();
    }
    /// <summary>
    /// Input is buffered into a flag and used in Update, so a press between physics steps is not
    /// lost.
    /// </summary>
    private void Update()
    {
        //if the interact is true and the interactable is not empty
        if (hasInputInteract)
        {
            if (Interactable.Count > 0)
            {
                Interactable[0].OnInteract();
            }
            hasInputInteract = false;
        }
    }
    public void Interact(InputAction.CallbackContext context)
    {
        hasInputInteract = true;
    }
    //When there is collision for long time
    private void OnTriggerStay(Collider other)
    {
        // Re-adding every step is required because FixedUpdate empties the list.
        OnTriggerEnter(other);
    }
    //When the collison start
    private void OnTriggerEnter(Collider other)
    {
        //if the player can interact
        if (!GetComponent<Player>().CanInteract())
        {
            return;
        }
        //get the interact component
        IInteractable InteractableToAdd = other.gameObject.GetComponent<IInteractable>();
        if (InteractableToAdd != null && !Interactable.Contains(InteractableToAdd))
        {
            if (Interactable.Count > 0)
            {
                GameObject lastElementDistance = ((MonoBehaviour)Interactable[0]).gameObject;
                GameObject currentElementDistance = other.gameObject;

                float lastDistance = Vector3.Distance(lastElementDistance.transform.position, transform.position);
                float currentDistance = Vector3.Distance(currentElementDistance.transform.position, transform.position);
                //check the nearest object by checking distance between player and object with the current list and new object in the list
                if (currentElementDistance != null && currentDistance < lastDistance)
                {
                    Interactable.Insert(0, InteractableToAdd);
                }
                else
                {
                    Interactable.Add(InteractableToAdd);
                }
            }
            else
            {
                Interactable.Add(InteractableToAdd);
            }
        }
    }
    //when the collision end
    private void OnTriggerExit(Collider other)
    {
        //get the object
        IInteractable InteractableToRemove = other.gameObject.GetComponent<IInteractable>();
        if (InteractableToRemove != null)
        {
            Interactable.Remove(InteractableToRemove);
        }
    }
}
