/*
 * Spins the object about its Y axis at 180 degrees per second.
 */
using UnityEngine;

public class Logo : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        transform.Rotate(0, Time.deltaTime * 180.0f, 0);
    }
}
