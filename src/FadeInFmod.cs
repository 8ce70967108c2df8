/*
 * Fades one event by ramping a timer, sent each frame as the FadeIn parameter, upward while
 * IsPlaying is true and downward while it is false, at speed per second. The event is started
 * while playing and is stopped only on destroy.
 */
using UnityEngine;

public class FadeInFmod : MonoBehaviour
{
    [SerializeField] private FMOD_Event fMOD_Event;
    [SerializeField] private int speed = 1;

    [SerializeField] private bool isplaying;

    public bool IsPlaying
    {
        get { return isplaying; }
        set
        {
            isplaying = value; 
            // Turning on from a negative timer restarts the ramp at 0. Turning off above
            // FadeInOutTime drops the timer to 3, so 7.5 becomes 3 and the fade-out starts at
            // once.
            if(value == true && timer <= 0) 
            {
                timer = 0;
            }
            else if(timer > FadeInOutTime && value == false) 
            {
                timer = FadeInOutTime;
            }
        }
    }


    private const float FadeInOutTime = 3;

    private float timer = 0;
    // Start is called before the first frame update
    void Start()
    {
        fMOD_Event.Init();
    }

    // Update is called once per frame
    void Update()
    {
        if (isplaying)
        {
            fMOD_Event.PlaySOundIfNotPlaying();
            timer += Time.deltaTime * speed;
            fMOD_Event.SetParam("FadeIn", timer);
        }
        else
        {
            timer -= Time.deltaTime * speed;
            fMOD_Event.SetParam("FadeIn", timer);
        }
    }

    private void OnDestroy()
    {
        fMOD_Event.StopSound(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
    }

}
