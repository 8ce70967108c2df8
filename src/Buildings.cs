/*
 * Holds an inspector-set float, space, and exposes it as read-only.
 */
using UnityEngine;

public class Buildings : MonoBehaviour
{

    [SerializeField] private float space;
    public float Space { get => space; }

}
