/*
 * Plays a campfire loop that is positioned at this object and heard only near the camera. After
 * gameStart calls Init, and only if a main camera existed then, Update starts the loop within 20
 * units of the camera and stops it immediately farther out. While a collider stays in the trigger,
 * the Distance parameter is set to 0 or 15 depending on whether the parent CampFire is activated.
 */
using UnityEngine;

public class CampFireSound : MonoBehaviour
{
    [SerializeField] private FMOD_Event eventRef;
    public FMOD_Event EventRef => eventRef;

    [SerializeField] private FMOD_Event oninteract;
    public FMOD_Event Oninteract => oninteract;

    private bool hasInit = false;
    public bool HasInit => hasInit;

    // Start is called before the first frame update
    void Start()
    {
        eventRef.Init();
        oninteract.Init();
        GameEvent.GetInstance().gameStart += Init;
    }

    public void Init()
    {
        if(Camera.main != null)
        {
            hasInit = true;
            FMODUnity.RuntimeManager.AttachInstanceToGameObject(eventRef.EventInstance, this.transform, Camera.main.GetComponent<Rigidbody>());
        }
        // This runs whether or not a camera was found, so the loop starts on gameStart even
        // without being attached.
        eventRef.PlaySOundIfNotPlaying();
    }

    // Update is called once per frame
    void Update()
    {
        if (hasInit)
        {
            if (Vector3.Distance(transform.position, Camera.main.transform.position) < 20)
            {
                eventRef.PlaySOundIfNotPlaying();
            }
            else
            {
                eventRef.StopSound(FMOD.Studio.STOP_MODE.IMMEDIATE);
            }
        }
    }


    void OnTriggerStay(Collider other)
    {
        bool isActivate = GetComponentInParent<CampFire>().IsActivate;
        if (isActivate) {

            eventRef.SetParam("Distance", 0f);
            return;
        }
        eventRef.SetParam("Distance", 15f);


    }

    private void OnDestroy()
    {
        GameEvent.GetInstance().gameStart -= Init;
    }

}
