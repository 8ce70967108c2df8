using UnityEngine;

public class CollidingPlayerToContenerLeft : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Raises the left-side flag on the PlayerLV singleton while an object tagged "Player" overlaps
    /// this trigger.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {   
        //Check si le player touche un collider
        if (other != null)
        {
            ////Check si le collider qui a été touché est le Player
            if (other.gameObject.tag == "Player")
            {
                //Active la variable booléenne du PlayerLV
                PlayerLV.instance.isCollidingLeft = true;
            }
        }
    }

    /// <summary>
    /// No null check here, unlike the enter handler.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        //Check si le collider est le Player
        if (other.gameObject.tag == "Player")
        {
            //Désactive la variable booléenne du PlayerLV
            PlayerLV.instance.isCollidingLeft = false;
        }
    }
}
