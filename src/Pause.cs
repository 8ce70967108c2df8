/*
 * Drives the in-game pause menu from the Menu action map. Each frame, Update polls the Pause
 * action and, while paused, keeps player input, the player camera, the in-game canvas and the
 * MenuAction object switched off. ReturnGame, reached from a button or through ExitPause, switches
 * them back on, and a dead player cancels any pause. The camera and in-game UI references are
 * found lazily during paused frames, so ReturnGame expects at least one paused Update to have run
 * first.
 */
using UnityEngine;
using UnityEngine.InputSystem;
public class Pause : MonoBehaviour
{
    [SerializeField]
    private GameObject PauseUI;
    [SerializeField]
    private GameObject buttonPlay;
    private Player playerMovement;
    private PlayerCamera playerCamera;
    private float buttonGamePad;
    private float buttonPause;
    private InputActionMap menuActions;
    [SerializeField]
    private PlayerInput menuInput;
    private IngameUI playerUI;
    /// <summary>
    /// Last UI element that had focus, used to restore gamepad selection when a click leaves
    /// nothing selected.
    /// </summary>
    private GameObject lastSelectedGameObject;
    private MenuAction menuAction;
    private bool pauseActive;
    private float timer;
    private bool stateButtonReturn;      
    private bool stateButtonExit;         
    private float timerExitPause;         
    private void Start()
    {
        pauseActive = false;
        PauseUI.SetActive(false);
        // Start must run before Update, because Update reads the Pause action from this map every
        // frame.
        menuActions = menuInput.actions.FindActionMap("Menu");
        if (playerMovement == null)
        {
            playerMovement = FindAnyObjectByType<Player>();
        }
        timer = 0.2f;
        timerExitPause = 0.2f;          
        stateButtonReturn = false;            
        stateButtonExit = false;              
        if (menuAction == null)
        {
            menuAction = FindAnyObjectByType<MenuAction>();
        }
    }
    public void DisableInputs()
    {
        menuInput.DeactivateInput();    
    }
    public void EnableInputs()
    {
        menuInput.ActivateInput();      
        pauseActive = false;
    }
    private void Update()
    {
        buttonPause = menuActions["Pause"].ReadValue<float>();
        // A pressed button reads as 1, so holding it reopens the menu on each frame it is held;
        // pausing is refused once the player is dead.
        if (!playerMovement.IsDead() && buttonPause == 1)
        {
            pauseActive = true;
            PauseUI.SetActive(true);

            if (Gamepad.current != null)
            {
                UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(buttonPlay);
            }
        }
        // This runs on every paused frame rather than once, so anything that re-enables player
        // input or the camera in the meantime is switched off again.
        if (pauseActive)
        {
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
            if (Gamepad.current == null)
            {
                playerMovement.EnableMouseCursor();
            }
            playerMovement.DisableInputs();
            playerCamera.enabled = false;
            playerUI.gameObject.GetComponentInParent<Canvas>().enabled = false;
            if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject != null)
            {
                lastSelectedGameObject = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
            }
            if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == null)
            {
                UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(lastSelectedGameObject);
            }
            menuAction.gameObject.SetActive(false);
        }
        // Death overrides pause: the menu is hidden and the in-game canvas shown, even if the
        // pause branch above ran this same frame.
        if (playerMovement.IsDead())
        {
            if (playerUI == null)
            {
                playerUI = FindAnyObjectByType<IngameUI>();
            }
            pauseActive = false;
            PauseUI.SetActive(false);
            playerUI.gameObject.GetComponentInParent<Canvas>().enabled = true;
        }
    }
    // Permet de retourner en jeu depuis les pause en apuyant sur echap
    public void ExitPause(InputAction.CallbackContext context)
    {
        // Only the Performed phase counts, so one press closes the menu once; the PauseUI check
        // ignores the action while the menu is closed.
        if (context.phase == InputActionPhase.Performed && PauseUI.activeSelf)
        {
            ReturnGame();
        }
    }
    public void BackToMainMenu()
    {
        // Change the MenuState to MainMenu to indicate the return to the main menu
        MenuController.stateMenu = MenuState.MainMenu;

        // Reset all enemies' actions and positions with the EnemyManager instance
        EnemyManager.instance.ResetAction();

        // Load the main menu scene
        UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
    }
    public void ReturnGame()
    {
        pauseActive = false;
        PauseUI.SetActive(false);
        playerMovement.EnableInputs();
        playerCamera.enabled = true;

        playerMovement.DisableMouseCursor();
        playerUI.gameObject.GetComponentInParent<Canvas>().enabled = true;
        menuAction.gameObject.SetActive(true);
    }
}
