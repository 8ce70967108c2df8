/*
 * Plays the player's footstep, sword, landing, hit, get-hit and death events. Footsteps come from
 * animation events filtered by clip weight. A timer, counted down in Update and held at zero,
 * spaces out lighter steps. Player death triggers PlayDeath, which is subscribed in Start and
 * removed in OnDestroy.
 */
using UnityEngine;

public class PlayerSound : MonoBehaviour
{
    [SerializeField] private FMOD_Event footstepRef;
    [SerializeField] private FMOD_Event swordRef;
    [SerializeField] private FMOD_Event landRef;
    [SerializeField] private FMOD_Event hitsoundRef;
    public FMOD_Event HitSoundRef => hitsoundRef;
    [SerializeField] private float footstepSpeed = 0.3f;
    [SerializeField] private FMOD_Event deathSound;
    [SerializeField] private FMOD_Event playerGetHit;

    float timer = 0;


    // Start is called before the first frame update
    void Start()
    {
        deathSound.Init();
        footstepRef.Init();
        swordRef.Init();
        landRef.Init();
        hitsoundRef.Init();
        playerGetHit.Init();
        GameEvent.GetInstance().playerDeathEvent += PlayDeath;
    }


    private void PlayFootSteps(AnimationEvent animationEvent)
    {
        // A fully weighted clip always plays and resets the timer. A blended clip above 0.25 plays
        // only once the timer has run out, so with footstepSpeed 0.3 there is at most one such
        // step per 0.3 seconds.
        if (animationEvent.animatorClipInfo.weight >= 1f)
        {
            footstepRef.StartSound();
            timer = footstepSpeed;
        }
        else if (animationEvent.animatorClipInfo.weight > 0.25f && timer <= 0)
        {
            footstepRef.StartSound();
            timer = footstepSpeed;
        }
    }


    // Update is called once per frame
    void Update()
    {
        timer -= Time.deltaTime;
        timer = Mathf.Max(timer, 0);
    }

    public void PlaySwordSound(int sword)
    {
        // Passing -1 leaves SwordComboParam at its previous value.
        if (sword != -1)
        {
            swordRef.SetParam("SwordComboParam", sword);
        }

        swordRef.StartSound();
    }

    public void PlayDeath() 
    {
        deathSound.PlaySOundIfNotPlaying();
    }

    public void PlayLand()
    {
        landRef.StartSound();
    }

    public void PlayerGetHit() 
    {
        playerGetHit.StartSound();
    }

    public void OnDestroy()
    {
        GameEvent.GetInstance().playerDeathEvent -= PlayDeath;
    }

}
