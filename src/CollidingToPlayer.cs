/*
 * Lets the player switch PlayerLV between its None and Stats states with E while inside the
 * trigger of an object named "pnj_amelioration". The player also drives this object every frame
 * from the Vertical and Horizontal axes. The trigger callbacks set a flag that gates the key
 * press, and every accepted press raises PlayerLV's changeState.
 */
using UnityEngine;

public class CollidingToPlayer : MonoBehaviour
{
    /// <summary>
    /// Only the two trigger callbacks set this flag, so E does nothing away from that object.
    /// </summary>
    private bool isEnable;

    void Start()
    {
        isEnable = false;
    }

    void Update()
    {


        if (Input.GetKeyDown(KeyCode.E) && isEnable == true)
        {

            switch (PlayerLV.instance.playerStats)
            {
                case PlayerLV.StatsPlayer.None:
                    PlayerLV.instance.playerStats = PlayerLV.StatsPlayer.Stats;
                    break;
                // Leaving Stats needs all five stats at zero or below: i counts the positive ones,
                // so stats of 0,0,2,0,0 give i = 1 and the state stays Stats.
                case PlayerLV.StatsPlayer.Stats:
                    float i = 0;
                    for(int x = 0; x < 5; x++)
                    {
                        if(PlayerLV.instance.GetStats(x) > 0)
                        {
                            i++;
                        }
                    }
                    if (i == 0)
                    {
                        PlayerLV.instance.playerStats = PlayerLV.StatsPlayer.None;
                    }
                    break;
            }
            // This is raised on every accepted press, even when the state above did not change.
            PlayerLV.instance.changeState = true;
        }


        float Mouv = Input.GetAxis("Vertical");
        float roty = Input.GetAxis("Horizontal");
        this.transform.Rotate(new Vector3(0, roty, 0));
        // Input on the Vertical axis moves the object along its local negative Z, and Horizontal
        // turns it by that many degrees each frame.
        this.transform.Translate(new Vector3(0, 0, -Mouv));

    }

    private void OnTriggerEnter(Collider other)
    { 
        if(other.gameObject.name== "pnj_amelioration")
        {
            isEnable = true; 
        }

    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == "pnj_amelioration")
        {
            isEnable = false;
        }

    }
}
