using UnityEngine;

/// <summary>
/// Walks the player through a boss fog wall as a small state machine driven from Update. OnInteract
/// locks input and starts turning the player to doorLookAt's yaw. Once the rotation matches, a
/// point enterRoomDistance ahead becomes the destination and the door collider is turned off. When
/// the player no longer has a destination, the collider returns, input is restored and the boss is
/// activated.
/// </summary>
public class ColliderBossDoor : MonoBehaviour, IInteractable
{
    [SerializeField] private float enterRoomDistance = 3;

    [SerializeField] BoxCollider doorCollision;
    [SerializeField] Transform doorLookAt;

    [SerializeField] private Transform destination;
    private bool IsInAnimation = false;
    private bool IsRotationRight = false;
    [SerializeField] private Boss boss;
    private Player player;

    private UnityEngine.AI.NavMeshAgent playerNav;
    private string text = "Cross the fog";
    public string Text { set { text = value; } get { return text; } }

    private float timer;


    public void OnInteract()
    {
        player = FindAnyObjectByType<Player>();

        IsInAnimation = true;
        IsRotationRight = false;
        player.DisableInputs();
        player.RotateTowards(Quaternion.Euler(0, doorLookAt.transform.rotation.eulerAngles.y, 0));
    }

    private void Start()
    {
    }

    public void AssociateBoss(Boss _boss)
    {
        boss = _boss;
    }

    void Update()
    {
        if (IsInAnimation)
        {
            if (!IsRotationRight)
            {
                // Uses exact quaternion equality, so the walk starts only once the player's
                // rotation equals GetModelRotation.
                if (player.transform.rotation == player.GetModelRotation())
                {
                    Vector3 destinationPos = player.transform.position;
                    // Example: a player at (0,0,0) facing +Z with the default distance of 3 gets
                    // the destination (0,0,3).
                    destinationPos += player.transform.forward * enterRoomDistance;

                    destination.position = destinationPos;
                    // The collider is off only while the player walks through; it is re-enabled at
                    // the end.
                    doorCollision.enabled = false;
                    player.SetDestination(destination);

                    IsRotationRight = true;
                }
            }
            else
            {
                if (!player.HasDestination())
                {
                    doorCollision.enabled = true;
                    IsInAnimation = false;
                    player.EnableInputs();
                    // Requires a boss to be assigned in the inspector or through AssociateBoss.
                    boss.ActiveBoss();
                }
            }
        }
    }
}
