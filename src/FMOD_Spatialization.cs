/*
 * Plays one looping event positioned at this object, only while the main camera is closer than
 * playDistance. Init, run by gameStart or called directly by other components, attaches the
 * instance when a main camera exists and sets HasInit; until then Update does nothing. On destroy
 * the handler is removed, the sound is stopped and the instance is released.
 */
using UnityEngine;

public class FMOD_Spatialization : MonoBehaviour
{
    [SerializeField] private FMOD_Event eventRef;
    public FMOD_Event EventRef => eventRef;
    /// <summary>
    /// The comparison is strict less-than, so a value of zero keeps the sound stopped.
    /// </summary>
    [SerializeField] private float playDistance;

    private bool hasInit = false;
    public bool HasInit => hasInit;

    // Start is called before the first frame update
    void Start()
    {
        eventRef.Init();
        GameEvent.GetInstance().gameStart += Init;
    }

    public void Init()
    {
        if (Camera.main != null)
        {
            hasInit = true;
            FMODUnity.RuntimeManager.AttachInstanceToGameObject(eventRef.EventInstance, this.transform, Camera.main.GetComponent<Rigidbody>());
        }
        


    }

    // Update is called once per frame
    void Update()
    {
        // Waits for Init to find the main camera.
        if (!hasInit)
        {
            return;
        }
        if (Vector3.Distance(transform.position, Camera.main.transform.position) < playDistance)
        {
            eventRef.PlaySOundIfNotPlaying();
        }
        else
        {
            eventRef.StopSound(FMOD.Studio.STOP_MODE.IMMEDIATE);
        }
    }

    private void OnDestroy()
    {
        GameEvent.GetInstance().gameStart -= Init;
        eventRef.StopSound(FMOD.Studio.STOP_MODE.IMMEDIATE);
        eventRef.EventInstance.release();
    }


}
