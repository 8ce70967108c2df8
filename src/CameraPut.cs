using UnityEngine;

/// <summary>
/// Puts this canvas in front of the main camera at distance 1 so it renders in camera space.
/// </summary>
public class CameraPut : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        gameObject.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
        gameObject.GetComponent<Canvas>().planeDistance = 1;
        gameObject.GetComponent<Canvas>().worldCamera = Camera.main;
    }
}
