using UnityEngine;

public class LadderExitCol : MonoBehaviour
{
    [SerializeField] private bool isTop;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        // Any collider belonging to a Player, even an inactive one, ends the climb at this end.
        if (other != null && other.GetComponentInParent<Player>(true) != null)
        {
            GetComponentInParent<LadderMove>().UnactivePlayerOnLadder(isTop);
        }
    }
}
