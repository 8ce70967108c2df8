using UnityEngine;

public class CollidingPlayerToContenerRight : MonoBehaviour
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
    /// Mirror of the left container trigger, driving the right-side flag.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {   
            //Check si le collider qui a été touché est le Player
            if (other.gameObject.tag == "Player")
            {
                //Active la variable booléenne du PlayerLV
                PlayerLV.instance.isCollidingRight = true;
            }
    }

    /// <summary>
    /// Clears the flag on exit; both handlers assume PlayerLV.instance already exists.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        //Check si le collider est le Player
        if (other.gameObject.tag == "Player")
        {
            //Désactive la variable booléenne du PlayerLV
            PlayerLV.instance.isCollidingRight = false;
        }
    }
}
