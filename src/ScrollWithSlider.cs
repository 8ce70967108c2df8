using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the ScrollRect from the slider every frame; 1 is the top and 0 the bottom.
/// </summary>
public class ScrollWithSlider : MonoBehaviour
{
    [SerializeField] private ScrollRect Rect;
    [SerializeField] private Slider ScrollSlider;

    // Update is called once per frame
    void Update()
    {
        Rect.verticalNormalizedPosition = ScrollSlider.value;
    }
}
