/*
 * Declares inspector settings for a ray display flag, a ray distance and three rotation angles;
 * its Start and Update bodies are empty.
 */
using UnityEngine;

public class SpawnBuilding : MonoBehaviour
{
    [SerializeField] bool displayRay;
    [SerializeField] float distRay;
    [SerializeField] float xRotation;
    [SerializeField] float yRotation;
    [SerializeField] float zRotation;
    void Start()
    {
    }

    void Update()
    {
    }

}
