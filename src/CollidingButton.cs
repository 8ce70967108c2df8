using UnityEngine;

/// <summary>
/// Tracks hover through Enter and Exit; cleared whenever the player is dead.
/// </summary>
public class CollidingButton : MonoBehaviour
{
    public bool isTouch;
    // Start is called before the first frame update
    void Start()
    {
        isTouch = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Cleared every frame while dead, so hover cannot persist through death.
        if (PlayerLV.instance.playerStats == PlayerLV.StatsPlayer.Dead)
        {
            isTouch = false;
        }
    }

    public void Enter()
    {
        isTouch = true;
    }

    public void Exit()
    {
        isTouch = false;
    }



}
