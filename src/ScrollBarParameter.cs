/*
 * Lets a gamepad scroll two option panels. While a gamepad is connected, the ScrollWheel action
 * moves the scrollbar of whichever panel is currently visible.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
public class ScrollBarParameter : MonoBehaviour
{
    private UnityEngine.InputSystem.InputActionMap menuActions;
    [SerializeField]
    private Scrollbar scrollBar;
    [SerializeField]
    private Scrollbar scrollBarGamePad;
    [SerializeField]
    private GameObject pannelKey;
    [SerializeField]
    private GameObject pannelGamepad;
    [SerializeField]
    private UnityEngine.InputSystem.PlayerInput menuInput;
    private Vector2 value;
    void Start()
    {
        menuActions = menuInput.actions.FindActionMap("Menu");
        scrollBar.value = 1;
        scrollBarGamePad.value = 1;
    }

    void Update()
    {
        if (Gamepad.current != null)
        {
            if (pannelKey.activeSelf)
            {
                value = menuActions["ScrollWheel"].ReadValue<Vector2>();
                // A full deflection of y = 1 adds 0.01 per frame, so crossing the whole bar takes
                // about 100 frames; Scrollbar keeps the value between 0 and 1.
                scrollBar.value += value.y / 100;
            }
            if (pannelGamepad.activeSelf)
            {
                value = menuActions["ScrollWheel"].ReadValue<Vector2>();
                scrollBarGamePad.value += value.y / 100;
            }
        }
    }
}
