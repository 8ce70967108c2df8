using UnityEngine;

public class ParentPosition : MonoBehaviour
{
    [SerializeField]
    GameObject parent;

    [SerializeField]
    Vector3 offset;

    // Update is called once per frame
    void Update()
    {
        // Follows only the parent's position, in world space, with no rotation.
        transform.position = parent.transform.position + offset;
    }
}
