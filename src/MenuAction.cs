/*
 * Runs the in-game pause menu. ActiveMenu opens the action panel and suspends player input, camera
 * control and the HUD canvas. Option, MenuStat and MenuInventory swap in sub-panels, and the Exit
 * input callbacks return to the action panel. ExitPause and ReturnGame restore play. It shares
 * StateButton and ActiveDelete with MenuManager so that a gamepad button can be focused 0.2 s
 * after a panel switch. Update also hides every panel when the player dies, and it keeps some UI
 * element selected by restoring the last selection whenever focus is lost.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem.UI;
using FMODUnity;
using FMOD.Studio;

public class MenuAction : MonoBehaviour
{
    [SerializeField]
    private GameObject MenuActionUI;
    [SerializeField]
    private GameObject OptionMenu;
    [SerializeField]
    private GameObject buttonOption;
    [SerializeField]
    private GameObject buttonOptionMenu;
    [SerializeField]
    private GameObject buttonStats;
    [SerializeField]
    private GameObject buttonStatsMenu;
    [SerializeField]
    private GameObject menuStats;
    [SerializeField]
    private GameObject menuInventory;
    [SerializeField]
    private GameObject boutonInventory;
    [SerializeField]
    private GameObject txtReturn;
    private Player playerMovement;
    private PlayerCamera playerCamera;
    private float buttonGamePad;
    private float buttonMenuAction;
    private InputActionMap menuActions;
    [SerializeField]
    private PlayerInput menuInput;
    private IngameUI playerUI;
    private GameObject lastSelectedGameObject;
    [SerializeField]
    private UIStatsPlayer uistats;

    /// <summary>
    /// True from ActiveMenu until ReturnGame or death. The delayed re-selection and the gamepad
    /// return hint in Update run only while it is set.
    /// </summary>
    private bool menuActionActive;
    /// <summary>
    /// Countdown in seconds shared by both delayed re-selection paths in Update. It is reset to 0.2
    /// after either one fires.
    /// </summary>
    private float timer;
    private Pause pause;
    /// <summary>
    /// Set by ReturnMenuPause. When the timer runs out, Update selects buttonOption and clears
    /// MenuManager's delete flag.
    /// </summary>
    private bool stateButtonReturn;


    public void DisableInputs()
    {
        menuInput.DeactivateInput();
    }

    public void EnableInputs()
    {
        menuInput.ActivateInput();
    }

    // Start is called before the first frame update
    void Start()
    {
        menuActionActive = false;
        MenuActionUI.SetActive(false);
        menuActions = menuInput.actions.FindActionMap("Menu");
        txtReturn.SetActive(false);
        // Scene references are looked up only when not already set. ActiveMenu repeats the same
        // null-checked lookups for the player, camera and HUD.
        if (playerMovement == null)
        {
            playerMovement = FindAnyObjectByType<Player>();
        }
        timer = 0.2f;
        if (pause == null)
        {
            pause = FindAnyObjectByType<Pause>();
        }
        if (playerCamera == null)
        {
            playerCamera = FindAnyObjectByType<PlayerCamera>();
        }
        if (playerUI == null)
        {
            playerUI = FindAnyObjectByType<IngameUI>();
        }
        stateButtonReturn = false;
        // With a gamepad connected, the mouse cursor is locked at start.
        if (Gamepad.current != null)
        {
            Cursor.lockState = CursorLockMode.Locked;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (menuActionActive)
        {
            // After MenuStat sets StateButton, this waits 0.2 s before focusing the stats menu
            // button and then clears the flag. At 60 fps that is roughly 12 frames.
            if (MenuManager.instance.StateButton)
            {
                timer -= Time.deltaTime;
                if (timer < 0.0f)
                {
                    if (Gamepad.current != null)
                    {
                        EventSystem.current.SetSelectedGameObject(buttonStatsMenu);
                    }
                    MenuManager.instance.StateButton = false;
                    timer = 0.2f;
                }
            }

            // Both delayed paths subtract from the same timer, so if both flags are set at once it
            // runs down twice as fast.
            if (stateButtonReturn)
            {
                timer -= Time.deltaTime;
                if (timer < 0.0f)
                {
                    if (Gamepad.current != null)
                    {
                        EventSystem.current.SetSelectedGameObject(buttonOption);
                    }
                    stateButtonReturn = false;
                    timer = 0.2f;
                    MenuManager.instance.ActiveDelete = false;
                }
            }
            if (Gamepad.current != null)
            {
                txtReturn.SetActive(true);
            }
        }


        // This runs every frame while the player is dead, whether or not the menu was open. It
        // hides all panels and re-enables the HUD canvas.
        if (playerMovement.IsDead())
        {
            menuActionActive = false;
            MenuActionUI.SetActive(false);
            OptionMenu.SetActive(false);
            menuStats.SetActive(false);
            menuInventory.SetActive(false);
            playerUI.gameObject.GetComponentInParent<Canvas>().enabled = true;
        }

        // Remembers the current UI selection. When nothing is selected, the last remembered object
        // is selected again so gamepad navigation keeps a target.
        if (EventSystem.current.currentSelectedGameObject != null)
        {
            lastSelectedGameObject = EventSystem.current.currentSelectedGameObject;
        }
        if (EventSystem.current.currentSelectedGameObject == null)
        {
            EventSystem.current.SetSelectedGameObject(lastSelectedGameObject);
        }

    }
    public void ExitOption(InputAction.CallbackContext context)
    {
        // Acts only in the Performed phase and only while the options panel is open. It returns to
        // the action panel, focusing the options button for gamepads.
        if (context.phase == InputActionPhase.Performed && OptionMenu.activeSelf)
        {
            MenuActionUI.SetActive(true);
            OptionMenu.SetActive(false);
            menuStats.SetActive(false);
            if (Gamepad.current != null)
            {
                EventSystem.current.SetSelectedGameObject(buttonOption);
            }
        }
    }

    public void ExitStat(InputAction.CallbackContext context)
    {
        // Same pattern for the stats panel, focusing the stats button on return.
        if (context.phase == InputActionPhase.Performed && menuStats.activeSelf)
        {
            MenuActionUI.SetActive(true);
            OptionMenu.SetActive(false);
            menuStats.SetActive(false);
            if (Gamepad.current != null)
            {
                EventSystem.current.SetSelectedGameObject(buttonStats);
            }
        }
    }

    public void ExitInventory(InputAction.CallbackContext context)
    {
        // The inventory can be left only in the PLACEMENTCHOICE inventory state. Leaving also
        // restores the normal camera and disables the inventory's own PlayerInput.
        if (context.phase == InputActionPhase.Performed && menuInventory.activeSelf && InventoryManager.Instance.stateInventory == InventoryManager.StateInventory.PLACEMENTCHOICE)
        {
            MenuActionUI.SetActive(true);
            OptionMenu.SetActive(false);
            menuStats.SetActive(false);
            menuInventory.SetActive(false);
            playerCamera.ExitInventoryCam();
            InventoryManager.Instance.GetComponent<PlayerInput>().enabled = false;
            if (Gamepad.current != null)
            {
                EventSystem.current.SetSelectedGameObject(boutonInventory);
            }
        }
    }

    public void ExitPause(InputAction.CallbackContext context)
    {
        // Resumes play only from the top-level action panel, not while options or stats are shown.
        if (context.phase == InputActionPhase.Performed && MenuActionUI.activeSelf && !menuStats.activeSelf && !OptionMenu.activeSelf)
        {
            ReturnGame();
        }
    }


    public void ActiveMenu(InputAction.CallbackContext context)
    {
        // Opens only for a living player with no sub-panel open, so a press while a sub-panel is
        // visible is ignored.
        if (!playerMovement.IsDead() && context.phase == InputActionPhase.Performed && !OptionMenu.activeSelf && !menuStats.activeSelf && !menuInventory.activeSelf)
        {
            menuActionActive = true;
            MenuActionUI.SetActive(true);
            if (Gamepad.current != null)
            {
                EventSystem.current.SetSelectedGameObject(buttonOption);
            }
            // The Pause object stays inactive while this menu is shown; ReturnGame reactivates it.
            pause.gameObject.SetActive(false);
            if (playerCamera == null)
            {
                playerCamera = FindAnyObjectByType<PlayerCamera>();
            }
            if (playerUI == null)
            {
                playerUI = FindAnyObjectByType<IngameUI>();
            }
            if (playerMovement == null)
            {
                playerMovement = FindAnyObjectByType<Player>();
            }
            // Mouse users get a visible cursor. Gameplay input, camera control and the HUD canvas
            // are then switched off.
            if (Gamepad.current == null)
            {
                playerMovement.EnableMouseCursor();
            }
            playerMovement.DisableInputs();
            playerCamera.enabled = false;
            playerUI.gameObject.GetComponentInParent<Canvas>().enabled = false;
        }
    }
    /// <summary>
    /// Undoes ActiveMenu. Player input comes back only if the player is alive, while the camera,
    /// cursor, HUD canvas and Pause are restored in either case.
    /// </summary>
    public void ReturnGame()
    {
        menuActionActive = false;
        MenuActionUI.SetActive(false);
        if (!playerMovement.IsDead())
        {
            playerMovement.EnableInputs();
        }
        playerCamera.enabled = true;
        playerMovement.DisableMouseCursor();
        playerUI.gameObject.GetComponentInParent<Canvas>().enabled = true;
        pause.gameObject.SetActive(true);
    }

    public void Option()
    {
        MenuActionUI.SetActive(false);
        OptionMenu.SetActive(true);
        menuStats.SetActive(false);
        if (Gamepad.current != null)
        {
            EventSystem.current.SetSelectedGameObject(buttonOptionMenu);
        }
        // With a gamepad, the cursor lock is released while options are open.
        if (Gamepad.current != null)
        {
            Cursor.lockState = CursorLockMode.None;
        }
    }

    /// <summary>
    /// Button handler that goes back to the action panel from any sub-panel and leaves the
    /// inventory camera and input. Focus is not set here; Update sets it later through
    /// stateButtonReturn.
    /// </summary>
    public void ReturnMenuPause()
    {
        MenuActionUI.SetActive(true);
        OptionMenu.SetActive(false);
        menuStats.SetActive(false);
        menuInventory.SetActive(false);
        playerCamera.ExitInventoryCam();
        InventoryManager.Instance.GetComponent<PlayerInput>().enabled = false;
        stateButtonReturn = true;
    }

    public void MenuStat()
    {
        // Asks Update to focus buttonStatsMenu once the 0.2 s delay has passed.
        MenuManager.instance.StateButton = true;
        MenuActionUI.SetActive(false);
        OptionMenu.SetActive(false);
        menuStats.SetActive(true);
        uistats.SetText();
    }

    public void MenuInventory()
    {
        MenuActionUI.SetActive(false);
        OptionMenu.SetActive(false);
        menuStats.SetActive(false);
        menuInventory.SetActive(true);
        // The inventory's PlayerInput is enabled here and disabled again by ExitInventory or
        // ReturnMenuPause.
        InventoryManager.Instance.GetComponent<PlayerInput>().enabled = true;
        playerCamera.EnterInventoryCam();
    }

    public void BackToMainMenu()
    {
        // Resets the static menu state and the enemy manager's actions before the Menu scene
        // replaces the current one.
        MenuController.stateMenu = MenuState.MainMenu;
        EnemyManager.instance.ResetAction();
        SceneManager.LoadScene("Menu");
    }
}
