/*
 * Drives a boss's music and sounds: each frame the shared FadeInFmod fade is switched on while the
 * parent Boss has isDetected set, and off once its life is at or below zero, so a dead boss wins
 * when both hold. Public methods start the footstep, landing and dismember events.
 */
using UnityEngine;

public class BossSound : MonoBehaviour
{
    [SerializeField] private FadeInFmod FadeInFmod;
    [SerializeField] private FMOD_Event bossWalk;
    [SerializeField] private FMOD_Event dismember;
    [SerializeField] private FMOD_Event Land;
    private Boss boss;
    private Player player;
    // Start is called before the first frame update
    void Start()
    {
        bossWalk.Init();
        Land.Init();
        dismember.Init();
        boss = GetComponentInParent<Boss>();
        GameEvent.GetInstance().playerDeathEvent += OnPlayerDeath;
    }

    // Update is called once per frame
    void Update()
    {
        if (boss.isDetected)
        {
            FadeInFmod.IsPlaying = true;
        }

        if (boss.life <= 0 )
        {
            FadeInFmod.IsPlaying = false;
        }
    }

    public void FootStepBoss()
    {
        bossWalk.StartSound();
    }

    public void PlayLand()
    {
        Land.StartSound();
    }

    public void PlayDismember()
    {
        dismember.StartSound();
    }

    private void OnDestroy()
    {
        GameEvent.GetInstance().playerDeathEvent -= OnPlayerDeath;
    }

    private void OnPlayerDeath()
    {
        // Disabling the component stops Update, so isDetected cannot switch the music back on
        // after the player dies.
        enabled = false;
        FadeInFmod.IsPlaying = false;
    }





}
