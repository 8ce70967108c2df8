/*
 * StandScript enables the sibling MobBase and restarts its patrol from point 0 when the player is
 * under 100 units away or the mob is disabled. Start caches the mob, the player and a random Frame
 * from 0 to 4.
 */
using UnityEngine;

public class ReloadMob : MonoBehaviour
{
    // script enemy base
    private MobBase mob;
    private Player player;
    private int Frame;
    // Start is called before the first frame update
    void Start()
    {
        mob = GetComponent<MobBase>();
        player = FindObjectOfType<Player>();
        Frame = Random.Range(0, 5);
    }

    private void StandScript()
    {
        if (Vector3.Distance(player.transform.position, transform.position) < 100f || !mob.enabled)
        {
            mob.enabled = true;
            mob.ResetAgentPatrol();
        }
    }

    void FixedUpdate()
    {
    }
}
