using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Same hover tracking as CollidingButton, reset whenever the player state is Dead.
/// </summary>
public class CollidingButtonValid : MonoBehaviour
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
        // Overrides any Enter received while the player is dead.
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
