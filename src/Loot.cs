using UnityEngine;

/// <summary>
/// Chest that grants its equipment once; the save marks it taken so it does not reappear.
/// </summary>
public class Loot : MonoBehaviour, IInteractable
{
    //Component caisse pour le loot

    [SerializeField] private FMOD_Event fMOD_Event;

    private string text ="Get Loot";
    public string Text   
    {   
        get 
        {
            return text;
        }
        set 
        { 
            text = value; 
        } 
    }  

    [SerializeField] Equipment equipment;

    ParticleSystem ps;

    /// <summary>
    /// Unity does not use constructors to create MonoBehaviours, so equipment comes from the
    /// serialized field.
    /// </summary>
    Loot(Equipment weapon)
    {
        this.equipment = weapon;
    }

    private void Awake()
    {
        text = "Get Loot";
        ps = GetComponentInChildren<ParticleSystem>();
    }

    void Start()
    {
        
        // Already looted in the save: the chest is removed before the sound is initialised.
        if (SaveManager.instance.LoadItems(this.equipment) == true)
        {
            
            Destroy(gameObject);
        }
        else
        {
            fMOD_Event.Init();

        }

    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Adds the item to the inventory and records it as taken before any effects play.
    /// </summary>
    void IInteractable.OnInteract()
    {
        // Assumes a Player exists in the scene; a missing one throws when the animation starts.
        Player player =  FindObjectOfType<Player>();
        //Get an interaction response and add the item to the equipment tab of the inventory

        InventoryManager.Instance.AddItem(equipment);
        SaveManager.instance.SaveItem(equipment);
        player.StartInteractAnim();
        ps.Stop();
        fMOD_Event.StartSound();
        // Collider off prevents a second pickup during the 3 second delay before destruction.
        GetComponent<CapsuleCollider>().enabled = false;
        Destroy(gameObject, 3);
    }
    

}
