/*
 * Plays a dog enemy's howl, bite and death events. Start prepares all four events and subscribes
 * Init to gameStart. Init attaches each event instance to this transform, using the main camera's
 * Rigidbody, but only when a main camera exists at that moment. The play methods only start their
 * event and do not check whether attachment happened.
 */
using UnityEngine;

public class DogSound : MonoBehaviour
{
    [SerializeField] private FMOD_Event howl;
    [SerializeField] private FMOD_Event doublebite;
    [SerializeField] private FMOD_Event singlebite;
    [SerializeField] private FMOD_Event die;
    bool hasInit = false;
    // Start is called before the first frame update
    void Start()
    {
        howl.Init();
        die.Init();
        doublebite.Init();
        singlebite.Init();
        GameEvent.GetInstance().gameStart += Init;
    }

    public void Init()
    {

        if (Camera.main != null)
        {
            hasInit = true;
            FMODUnity.RuntimeManager.AttachInstanceToGameObject(howl.EventInstance, this.transform, Camera.main.GetComponent<Rigidbody>());
            FMODUnity.RuntimeManager.AttachInstanceToGameObject(die.EventInstance, this.transform, Camera.main.GetComponent<Rigidbody>());
            FMODUnity.RuntimeManager.AttachInstanceToGameObject(doublebite.EventInstance, this.transform, Camera.main.GetComponent<Rigidbody>());
            FMODUnity.RuntimeManager.AttachInstanceToGameObject(singlebite.EventInstance, this.transform, Camera.main.GetComponent<Rigidbody>());
        }
    }

    public void PlayHowl()
    {
        howl.StartSound();
    }


    public void PlayDie()
    {
        die.StartSound();
    }


    public void DoubleBite()
    {
        doublebite.StartSound();
    }


    public void SingleBite()
    {
        singlebite.StartSound();
    }

    private void OnDestroy()
    {
        // Removes the gameStart handler so that event cannot initialise a destroyed dog.
        GameEvent.GetInstance().gameStart -= Init;
    }

}
