/*
 * Switches the options screen between its sound, display and control panels, showing one at a time
 * and tracking which one in the static stateOption. The left and right input callbacks cycle
 * through the three in a loop and focus the matching tab button. SetOptionScreen already sets that
 * focus, so the selection in the callbacks repeats it. Start opens on display.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

public class Options : MonoBehaviour
{
    [SerializeField]
    private GameObject panelSound;
    [SerializeField]
    private GameObject panelDisplay;
    [SerializeField]
    private GameObject panelControl;
    [SerializeField]
    private GameObject buttonSound;
    [SerializeField]
    private GameObject buttonDisplay;
    [SerializeField]
    private GameObject buttonControl;
    /// <summary>
    /// Static, so every Options instance shares it and it persists across scene loads; Start resets
    /// it to display.
    /// </summary>
    public static OptionState stateOption;

    // Start is called before the first frame update
    void Start()
    {
        stateOption = OptionState.OptionDisplay;

        panelSound.SetActive(false);
        panelControl.SetActive(false);
        panelDisplay.SetActive(true);
        // Selects the display tab at start even without a gamepad, unlike the menu scripts, which
        // check Gamepad.current first.
        EventSystem.current.SetSelectedGameObject(buttonDisplay);

    }

    public void ChangeMenuOptionRight(InputAction.CallbackContext callbackContext)
    {

        // Right cycles sound to control, control to display, and display to sound, which is 0 to 2
        // to 1 to 0 in SetOptionScreen numbers.
        if (callbackContext.performed)
        {
            if (stateOption == OptionState.OptionSound)
            {
                SetOptionScreen(2);
                EventSystem.current.SetSelectedGameObject(buttonControl);
            }
            else if (stateOption == OptionState.OptionControl)
            {
                SetOptionScreen(1);
                EventSystem.current.SetSelectedGameObject(buttonDisplay);
            }
            else if (stateOption == OptionState.OptionDisplay)
            {
                SetOptionScreen(0);
                EventSystem.current.SetSelectedGameObject(buttonSound);
            }
        }

    }

    public void ChangeMenuOptionLeft(InputAction.CallbackContext callbackContext)
    {

        if (callbackContext.performed)
        {
            // Left goes the other way: sound to display, display to control, and control to sound.
            if (stateOption == OptionState.OptionSound)
            {
                SetOptionScreen(1);
                EventSystem.current.SetSelectedGameObject(buttonDisplay);
            }
            else if (stateOption == OptionState.OptionControl)
            {
                SetOptionScreen(0);
                EventSystem.current.SetSelectedGameObject(buttonSound);
            }
            else if (stateOption == OptionState.OptionDisplay)
            {
                SetOptionScreen(2);
                EventSystem.current.SetSelectedGameObject(buttonControl);
            }
        }

    }

    public void SetOptionScreen(int state)
    {
        // The cases are 0 sound, 1 display and 2 control, matching the OptionState cast at the
        // end. Any other value logs an error and leaves the panels unchanged, but it is still
        // stored in stateOption.
        switch (state)
        {
            case 0:
                panelSound.SetActive(true);
                panelDisplay.SetActive(false);
                panelControl.SetActive(false);
                EventSystem.current.SetSelectedGameObject(buttonSound);
                break;
            case 1:
                panelSound.SetActive(false);
                panelDisplay.SetActive(true);
                panelControl.SetActive(false);
                EventSystem.current.SetSelectedGameObject(buttonDisplay);
                break;
            case 2:
                panelSound.SetActive(false);
                panelDisplay.SetActive(false);
                panelControl.SetActive(true);
                EventSystem.current.SetSelectedGameObject(buttonControl);
                break;
            default:
                Debug.Log("Erreur SetOptionScreen");
                break;

        }
        stateOption = (OptionState)state;
    }
}
