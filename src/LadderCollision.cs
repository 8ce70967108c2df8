/*
 * Interactable ladder end: interacting passes isOnTheTop to the parent LadderMove, which starts
 * the climb from that end. Text holds the prompt string.
 */
using UnityEngine;

public class LadderCollision : MonoBehaviour, IInteractable
{
    [SerializeField] private bool isOnTheTop;

    private string text = "Get on Ladder";
    public string Text
    {
        get
        {
            return text;
        }
        set
        {
            text = value;
        }
    }

    public void OnInteract()
    {
        GetComponentInParent<LadderMove>().ActivePlayerOnLadder(isOnTheTop);
    }
    void Start()
    {
    }
}
