/*
 * Interactable drop: interacting recovers the player's money through PlayerLV and erases the saved
 * drop through the scene's DropManager. It also stops the visual effects, the particles and the
 * sound cue, then destroys the object after four seconds. Awake caches the effects before Start
 * initializes the sound event.
 */
using UnityEngine;
using UnityEngine.VFX;

public class PlayerDrop : MonoBehaviour, IInteractable
{

    [SerializeField] private FMOD_Event Fmodevent;
    private string text = "Get Drop";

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


    VisualEffect[] visualEffects;
    ParticleSystem ps;

    private void Start()
    {
        Fmodevent.Init();
    }
    void Awake()
    {
        visualEffects = GetComponentsInChildren<VisualEffect>();
        ps = GetComponentInChildren<ParticleSystem>();
    }
    void Update()
    {
        
    }
    public void OnInteract()
    {

        DropManager drop = FindAnyObjectByType<DropManager>();

        PlayerLV.instance.RecoveryMoney();
        SaveManager.instance.EraseDrop(drop);
        
        foreach (VisualEffect v in visualEffects)
        {
            v.Stop();
        }

        ps.Stop();
        Fmodevent.PlaySOundIfNotPlaying();

        // Disabling the collider first keeps the drop from being hit again during the four-second
        // delay.
        GetComponent<SphereCollider>().enabled = false;
        Destroy(gameObject, 4);
    }
}
