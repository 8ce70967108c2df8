/*
 * Switches a mob's spatialized sound between states read from the parent MobBase's actionTypes,
 * and treats every value at or above Attack as Attack. On a change, the event is stopped, its
 * EnemyState parameter is set and firstFrameBefore is raised; the next frame where the state still
 * matches restarts the sound. Until the FMOD_Spatialization has initialised, Init is called each
 * frame instead.
 */
using UnityEngine;
using static MobBase;

public class MobSound : MonoBehaviour
{
    MobBase mob;
    private Actionning currentstate;
    private Actionning newstate;
    [SerializeField] private FMOD_Spatialization splatialization;
    /// <summary>
    /// True between a stop-and-set and the restart that follows it on a later frame.
    /// </summary>
    bool firstFrameBefore = false;
    void Start()
    {
        mob = GetComponentInParent<MobBase>();
        splatialization = GetComponent<FMOD_Spatialization>();
        currentstate = mob.actionTypes;
        newstate = mob.actionTypes;
    }

    // Update is called once per frame
    void Update()
    {
        if (!transform.parent.gameObject.activeInHierarchy)
        {
            return;
        }

        if (splatialization.HasInit)
        {
            UpdateState();

            // Restarts the sound one frame after a state change, once the new parameter value is
            // set; states at or above Attack count as Attack.
            if ((currentstate == newstate || (currentstate == Actionning.Attack && newstate >= Actionning.Attack)) && firstFrameBefore == true)
            {
                splatialization.EventRef.PlaySOundIfNotPlaying();
                firstFrameBefore = false;
            }
            // Once currentstate is Dead, no further changes are processed.
            if (currentstate != newstate && currentstate != Actionning.Dead)
            {
                // Keeps the attack sound running while the mob drops to None but still has the
                // player detected.
                if (currentstate == Actionning.Attack && newstate == Actionning.None && mob.playerIsDetected == true)
                {
                    return;
                }
                // Any state from Attack upward maps to Attack, so moving between two such states
                // does not restart the sound.
                if (newstate >= Actionning.Attack && currentstate != Actionning.Attack)
                {

                    currentstate = Actionning.Attack;
                    splatialization.EventRef.StopSound(FMOD.Studio.STOP_MODE.IMMEDIATE);
                    splatialization.EventRef.SetParam("EnemyState", (int)currentstate);
                    firstFrameBefore = true;
                    return;
                }
                if (newstate < Actionning.Attack)
                {
                    currentstate = newstate;
                    splatialization.EventRef.StopSound(FMOD.Studio.STOP_MODE.IMMEDIATE);
                    splatialization.EventRef.SetParam("EnemyState", (int)currentstate);
                    firstFrameBefore = true;
                    return;
                }
            }
        }
        else
        {
            splatialization.Init();
        }

    }
    private void OnDestroy()
    {
        splatialization.EventRef.StopSound(FMOD.Studio.STOP_MODE.IMMEDIATE);
    }

    void UpdateState()
    {
        newstate = mob.actionTypes;
    }


}
