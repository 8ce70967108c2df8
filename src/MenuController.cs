/*
 * Drives the main menu's main, options, load and credits screens. It switches screens by giving
 * one Cinemachine virtual camera priority 2 and the others 1, and it records the current screen in
 * the static stateMenu. Each switch also sets MenuManager animation flags and, through StateButton
 * and a 0.2 s timer, focuses a gamepad button after the move. Start restores the keyboard and
 * gamepad sensitivities from PlayerPrefs and picks one depending on whether a gamepad is present.
 * Cancel and Return go back to the main screen, or leave save delete mode when it is active.
 */
using Cinemachine;
using FMODUnity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour
{

    [SerializeField]
    private GameObject mainMenuUI;
    [SerializeField]
    private GameObject optionMenuUI;
    [SerializeField]
    private GameObject loadMenuUI;
    [SerializeField]
    private GameObject creditsMenuUI;
    [SerializeField]
    private GameObject buttonMenu;
    [SerializeField]
    private GameObject buttonMenuCredit;
    [SerializeField]
    private GameObject buttonOptions;
    [SerializeField]
    private UnityEngine.UI.Button buttonNewGame;
    [SerializeField]
    private GameObject buttonReturn;
    [SerializeField]
    private GameObject txtSave;
    [SerializeField]
    private CinemachineVirtualCamera[] cams;
    private InputActionMap menuActions;
    [SerializeField]
    private PlayerInput menuInput;
    private float buttonGamePad;

    /// <summary>
    /// Holds SetMenuScreen's integer argument cast to MenuState. MenuAction.BackToMainMenu also
    /// writes it.
    /// </summary>
    public static MenuState stateMenu;
    private float timer;
    private GameObject lastSelectedGameObject;

    private bool stateButtonReturn;

    void Start()
    {   
        timer = 0.2f;
        // Releases a cursor left locked by gameplay; MenuAction.Start locks it when a gamepad is
        // present.
        if (Cursor.lockState == CursorLockMode.Locked)
        {
            Cursor.lockState = CursorLockMode.None;
        }
        stateMenu = MenuState.MainMenu;
        if (Gamepad.current != null)
        {
            EventSystem.current.SetSelectedGameObject(buttonMenu);
        }
        menuActions = menuInput.actions.FindActionMap("Menu");
        MenuManager.instance.StateButton = false;
        stateButtonReturn = false;


        // PlayerPrefs.GetFloat returns 0 for a key that has never been saved.
        MenuManager.instance.ValueSensibilityKeyBoard = PlayerPrefs.GetFloat("Sensibility");
        MenuManager.instance.ValueSensibilityGamePad = PlayerPrefs.GetFloat("SensibilityGamepad");
        if (Gamepad.current != null)
        {
            MenuManager.instance.ValueSensibility = MenuManager.instance.ValueSensibilityGamePad;
        }
        else
        {
            MenuManager.instance.ValueSensibility = MenuManager.instance.ValueSensibilityKeyBoard;
        }

        GetComponentInChildren<SoundParameter>(true).Init();

        // Raises the main-screen camera above the others so Cinemachine shows it at start.
        cams[0].Priority = 2;
    }

    // Update is called once per frame
    void Update()
    {

        if (stateMenu != MenuState.MainMenu)
        {
            // Cancel is read as a float every frame while off the main screen, where 1 means
            // pressed. In delete mode a held press keeps repeating this branch.
            buttonGamePad = menuActions["Cancel"].ReadValue<float>();

            if (buttonGamePad == 1)
            {
                // In delete mode, Cancel leaves delete mode instead of changing screen. New game
                // is re-enabled and the save text hidden, and after the timer Update focuses
                // buttonReturn and clears ActiveDelete.
                if (!MenuManager.instance.ActiveDelete)
                {
                    SetMenuScreen(0);
                }
                else
                {
                    stateButtonReturn = true;
                    buttonNewGame.interactable = true;
                    txtSave.SetActive(false);
                }

            }

            // The credits screen focuses its own button 0.2 s after SetMenuScreen(3) sets
            // StateButton.
            if (stateMenu == MenuState.CreditsMenu && MenuManager.instance.StateButton)
            {
                timer -= Time.deltaTime;
                if (timer < 0.0f)
                {
                    if (Gamepad.current != null)
                    {
                        EventSystem.current.SetSelectedGameObject(buttonMenuCredit);
                    }
                    MenuManager.instance.StateButton = false;
                    timer = 0.2f;
                }

            }
        }

        if (stateButtonReturn)
        {
            timer -= Time.deltaTime;
            if (timer < 0.0f)
            {
                if (Gamepad.current != null)
                {
                    EventSystem.current.SetSelectedGameObject(buttonReturn);
                }
                stateButtonReturn = false;
                timer = 0.2f;
                MenuManager.instance.ActiveDelete = false;
            }
        }

        // The main screen focuses buttonMenu once the shared timer expires after StateButton is
        // set, as SetMenuScreen(0) does.
        if (stateMenu == MenuState.MainMenu && MenuManager.instance.StateButton)
        {
            timer -= Time.deltaTime;
            if (timer < 0.0f)
            {
                if (Gamepad.current != null)
                {
                    EventSystem.current.SetSelectedGameObject(buttonMenu);
                }
                MenuManager.instance.StateButton = false;
                timer = 0.2f;
            }
        }

        // Keeps some UI element selected by restoring the last remembered selection whenever focus
        // is lost.
        if (EventSystem.current.currentSelectedGameObject != null)
        {
            lastSelectedGameObject = EventSystem.current.currentSelectedGameObject;
        }
        if (EventSystem.current.currentSelectedGameObject == null)
        {
            EventSystem.current.SetSelectedGameObject(lastSelectedGameObject);
        }
    }

    public void SetMenuScreen(int state)
    {
        // Every camera drops to priority 1 first, so the single camera raised to 2 below is the
        // one Cinemachine uses.
        foreach (CinemachineVirtualCamera c in cams)
        {
            c.Priority = 1;
        }

        // The cases are 0 main, 1 options, 2 load and 3 credits. Options focuses its button at
        // once, while 0, 2 and 3 set StateButton. Any other value logs an error, yet it is still
        // cast and stored in stateMenu.
        switch (state)
        {
            case 0:
                MenuManager.instance.StateButton = true;
                MenuManager.instance.PlayAnimMain = true;
                cams[0].Priority = 2;
                break;
            case 1:
                MenuManager.instance.PlayAnimMainOptions = true;
                if (Gamepad.current != null)
                {
                    EventSystem.current.SetSelectedGameObject(buttonOptions);
                }
                cams[1].Priority = 2;
                break;
            case 2:
                MenuManager.instance.StateButton = true;
                MenuManager.instance.PlayAnimMainLoad = true;
                cams[2].Priority = 2;
                break;
            case 3:
                MenuManager.instance.PlayAnimMainCredits = true;
                MenuManager.instance.StateButton = true;
                cams[3].Priority = 2;
                break;
            default:
                Debug.Log("Erreur SetMenuScreen");
                break;

        }
        stateMenu = (MenuState)state;

    }

    /// <summary>
    /// Button counterpart of the Cancel handling in Update.
    /// </summary>
    public void Return()
    {
        if (!MenuManager.instance.ActiveDelete)
        {
            SetMenuScreen(0);
        }
        else
        {
            buttonNewGame.interactable = true;
            stateButtonReturn = true;
            txtSave.SetActive(false);
        }

    }

    public void Quit()
    {
        Application.Quit();
    }

    public void ChangeScene()
    {
        // Loads build index 2 directly, without MenuManager's loading screen.
        SceneManager.LoadScene(2);
    }

}
