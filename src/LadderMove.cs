/*
 * Moves the player through a ladder climb in stages. ActivePlayerOnLadder sets the state, then
 * Update turns the player toward the ladder and, once the rotation matches, snaps the player to
 * the ladder's front and disables the entry colliders. After that the exit colliders are toggled
 * from the vertical velocity each frame. UnactivePlayerOnLadder places the player at the matching
 * end and resets the flags and colliders for the next use. The player is found by object name, and
 * a coroutine retries every frame if it is not there yet.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class LadderMove : MonoBehaviour
{
    /// <summary>
    /// Index 0 is the placement point for a top exit and index 1 for a bottom exit, so at least two
    /// entries are needed.
    /// </summary>
    [SerializeField] private List<GameObject> CollisionEnter = new List<GameObject>();
    /// <summary>
    /// Index 0 is enabled while moving up and index 1 while moving down, so at least two entries
    /// are needed.
    /// </summary>
    [SerializeField] private List<GameObject> CollisionExit = new List<GameObject>();
    
    private bool playerOnLadder;
    private bool playerInTop;
    /// <summary>
    /// Starts true so that the first frames after mounting run the rotation stage; dismounting sets
    /// it back to true.
    /// </summary>
    private bool inRotation = true;
    private Player player;
    private InputAction playerAction;
    
    void Start()
    {
        player = GameObject.Find("Player")?.GetComponent<Player>();
        if(player == null)
        {
            StartCoroutine(GetPlayer());
        }
    }
    /// <summary>
    /// Runs the search once per frame until an object named Player with a Player component exists.
    /// </summary>
    IEnumerator GetPlayer()
    {
        var stopWhile = false;
        while (!stopWhile)
        {
            player = GameObject.Find("Player")?.GetComponent<Player>();
            if (player == null)
            {
                yield return null;
            }
            else
            {
                stopWhile = true;
            }
        }
    }

    void Update()
    {
        if (playerOnLadder)
        {
            if (inRotation)
            {
                player.RotateTowards(transform);
                
                if (player.transform.rotation == player.GetModelRotation())
                {
                    var newPos = player.transform.position;
                    newPos.x = gameObject.transform.position.x;
                    newPos.z = gameObject.transform.position.z;

                    // Example: a ladder at x=3, z=0 facing +z puts the player at (3, y, 0.5).
                    // Mounting from the top then lowers y by 1, and mounting from the bottom
                    // raises it by 0.2.
                    newPos += gameObject.transform.forward * 0.5f;
                    
                    if (playerInTop)
                    {
                        newPos.y--;
                    }
                    else
                    {
                        newPos.y += 0.2f;
                    }
                    
                    player.transform.position = newPos;

                    inRotation = false;
                    

                    // The entry colliders stay disabled until UnactivePlayerOnLadder turns them
                    // back on.
                    for (var i = 0; i < CollisionEnter.Count; i++)
                    {
                        CollisionEnter[i].SetActive(false);
                    }
                }
            }
            else
            {
                UpdateExitColliders();   
            }
        }
    }

    void UpdateExitColliders()
    {
        var velocity = player.GetComponent<Rigidbody>().velocity.y;

        // Only the exit in the direction of travel is active. Rising enables index 0, falling
        // enables index 1, and zero vertical velocity enables neither.
        if (velocity > 0)
        {
            CollisionExit[0].SetActive(true);
            CollisionExit[1].SetActive(false);
        }
        else if (velocity < 0)
        {
            CollisionExit[0].SetActive(false);
            CollisionExit[1].SetActive(true);
        }
        else
        {
            CollisionExit[0].SetActive(false);
            CollisionExit[1].SetActive(false);
        }
    }
    /// <summary>
    /// Reads the vertical input, reduces it to -1, 0 or 1, and toggles the exits as
    /// UpdateExitColliders does. It then sets a purely vertical velocity of 5 units per second, so
    /// an input of 0.3 gives (0, 5, 0).
    /// </summary>
    void MoveOnLadder()
    {
        var directionY = playerAction.ReadValue<Vector2>().y;

        if (directionY < 0)
        {
            directionY = -1;
            
            CollisionExit[0].SetActive(false);
            CollisionExit[1].SetActive(true);
        }
        else if (directionY > 0)
        {
            directionY = 1;
            
            CollisionExit[0].SetActive(true);
            CollisionExit[1].SetActive(false);
        }
        else
        {
            directionY = 0;
            
            CollisionExit[0].SetActive(false);
            CollisionExit[1].SetActive(false);
        }


        player.GetComponent<Rigidbody>().velocity = new Vector3(0, directionY * 5, 0);
    }

    /// <summary>
    /// EnterExitLadder is called both here and when dismounting.
    /// </summary>
    public void ActivePlayerOnLadder(bool _topCol)
    {
        player.EnterExitLadder();

        playerInTop = _topCol;
        playerOnLadder = true;
    }
    public void UnactivePlayerOnLadder(bool _topCol)
    {
        if(_topCol)
        {
            // The player is placed 0.2 units above the entry collider at the end being exited.
            player.GetComponent<Rigidbody>().position = CollisionEnter[0].transform.position + new Vector3(0, 0.2f, 0);
        }
        else
        {
            player.GetComponent<Rigidbody>().position = CollisionEnter[1].transform.position + new Vector3(0, 0.2f, 0);
        }

        player.EnterExitLadder();

        playerInTop = _topCol;
        playerOnLadder = false;
        player.StopMoving();

        // Only a bottom exit snaps the player back to the ground.
        if (!playerInTop)
        {
            player.SnapBackToGround();
        }

        inRotation = true;

        for (var i = 0; i < CollisionEnter.Count; i++)
        {
            CollisionEnter[i].SetActive(true);
        }

        for (var i = 0; i < CollisionExit.Count; i++)
        {
            CollisionExit[i].SetActive(false);
        }
    }

    /// <summary>
    /// Re-enables the Player component half a second after it starts.
    /// </summary>
    IEnumerator WaitAFrame()
    {
        yield return new WaitForSeconds(0.5f);
        player.enabled = true;
    }
}
