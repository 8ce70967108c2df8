/*
 * Loads, applies, edits and saves the display settings: a resolution preset, full screen and
 * vertical sync. OnEnable and Start read PlayerPrefs into MenuManager, and Start also applies the
 * values to the screen, the dropdown and the on/off markers. The button handlers only raise a
 * flag; Update performs the toggle after a short delay and then gives focus back to the button for
 * gamepad users. OnDisable writes everything back to PlayerPrefs, so the changes persist when the
 * panel closes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class DisplayParameter : MonoBehaviour
{
    [SerializeField] private GameObject FullScreenActive;
    [SerializeField] private GameObject AsyncActive;
    [SerializeField] private TMPro.TMP_Dropdown DropdownResolution;
    [SerializeField] private GameObject btnFS, btnV;
    /// <summary>
    /// Width and height of the chosen preset, filled in by ChangeResolution.
    /// </summary>
    private Vector2Int resolution;
    /// <summary>
    /// vSyncCount value kept alongside the Vsync bool and stored under its own key: 0 with vsync
    /// off, 1 with it on.
    /// </summary>
    private int valueVsync;
    /// <summary>
    /// Delay in seconds before a toggle is applied. The full-screen and vsync toggles both count
    /// down this single field, and each resets it to 0.2 when it finishes.
    /// </summary>
    private float timer = 0.2f;
    private bool stateButtonFS, stateButtonV;

    public void OnEnable()
    {
        // OnEnable runs before Start, so MenuManager already holds the saved values when Start
        // reads them. A missing key keeps the current MenuManager value.
        MenuManager.instance.ResolutionType = PlayerPrefs.GetInt("Resolution", MenuManager.instance.ResolutionType);
        if (PlayerPrefs.GetInt("FullScreen", MenuManager.instance.ResolutionType) == 0)
        {
            MenuManager.instance.FullScreen = false;
        }
        else
        {
            MenuManager.instance.FullScreen = true;
        }

        // The field's own value is the fallback, so a missing key leaves it at its current value,
        // which is 0 on a fresh instance.
        valueVsync = PlayerPrefs.GetInt("ValueVsync", valueVsync);
        if (PlayerPrefs.GetInt("Vsync", valueVsync) == 0)
        {
            MenuManager.instance.Vsync = false;
        }
        else
        {
            MenuManager.instance.Vsync = true;
        }
    }
    void Start()
    {
        MenuManager.instance.ResolutionType = PlayerPrefs.GetInt("Resolution", MenuManager.instance.ResolutionType);
        // Moving the dropdown to the saved index keeps the displayed choice in step with the
        // applied resolution.
        DropdownResolution.value = MenuManager.instance.ResolutionType;

        if (PlayerPrefs.GetInt("FullScreen", MenuManager.instance.ResolutionType) == 0)
        {
            MenuManager.instance.FullScreen = false;
        }
        else
        {
            MenuManager.instance.FullScreen = true;
        }

        FullScreenActive.SetActive(MenuManager.instance.FullScreen);
        // Full screen is set before ChangeResolution because SetResolution receives the same flag
        // as its third argument.
        Screen.fullScreen = MenuManager.instance.FullScreen;
        ChangeResolution();
        stateButtonFS = false;

        valueVsync = PlayerPrefs.GetInt("ValueVsync", valueVsync);
        if (PlayerPrefs.GetInt("Vsync", valueVsync) == 0)
        {
            MenuManager.instance.Vsync = false;
        }
        else
        {
            MenuManager.instance.Vsync = true;
        }

        AsyncActive.SetActive(MenuManager.instance.Vsync);
        // vSyncCount 0 turns vsync off, and 1 waits for every vertical blank.
        QualitySettings.vSyncCount = valueVsync;
    }

    void Update()
    {
        if (stateButtonFS)
        {
            // Example: a press sets stateButtonFS. At 60 frames per second the 0.2 s timer drops
            // below 0 after about 13 frames, the value flips once and the flag clears, so one
            // press causes one toggle.
            timer -= Time.deltaTime;
            if (timer < 0)
            {
                if (MenuManager.instance.FullScreen)
                {
                    MenuManager.instance.FullScreen = false;
                }
                else
                {
                    MenuManager.instance.FullScreen = true;
                }

                FullScreenActive.SetActive(MenuManager.instance.FullScreen);
                Screen.fullScreen = MenuManager.instance.FullScreen;
                if (Gamepad.current != null)
                {
                    // Reselecting the button keeps gamepad focus on it after the toggle.
                    EventSystem.current.SetSelectedGameObject(btnFS);
                }
                stateButtonFS = false;
                timer = 0.2f;
            }
        }

        if (stateButtonV)
        {
            timer -= Time.deltaTime;
            if (timer < 0)
            {
                if (MenuManager.instance.Vsync)
                {
                    MenuManager.instance.Vsync = false;
                    valueVsync = 0;
                }
                else
                {
                    MenuManager.instance.Vsync = true;
                    valueVsync = 1;
                }
                AsyncActive.SetActive(MenuManager.instance.Vsync);
                QualitySettings.vSyncCount = valueVsync;
                if (Gamepad.current != null)
                {
                    EventSystem.current.SetSelectedGameObject(btnV);
                }
                stateButtonV = false;
                timer = 0.2f;
            }
        }
    }

    /// <summary>
    /// Mets à jour la résolution selon ce qui a été choisit
    /// </summary>
    public void ChangeResolution()
    {
        // Indices 0 to 14 map to fixed sizes, so for example index 10 gives 1280 x 720. Any other
        // index, negative ones included, falls back to 1920 x 1080, the same as index 0.
        switch (MenuManager.instance.ResolutionType)
        {
            case 0:
                resolution.x = 1920;
                resolution.y = 1080;
                break;
            case 1:
                resolution.x = 1768;
                resolution.y = 992;
                break;
            case 2:
                resolution.x = 1680;
                resolution.y = 1050;
                break;
            case 3:
                resolution.x = 1440;
                resolution.y = 1080;
                break;
            case 4:
                resolution.x = 1366;
                resolution.y = 768;
                break;
            case 5:
                resolution.x = 1360;
                resolution.y = 768;
                break;
            case 6:
                resolution.x = 1280;
                resolution.y = 1024;
                break;
            case 7:
                resolution.x = 1280;
                resolution.y = 960;
                break;
            case 8:
                resolution.x = 1280;
                resolution.y = 800;
                break;
            case 9:
                resolution.x = 1280;
                resolution.y = 768;
                break;
            case 10:
                resolution.x = 1280;
                resolution.y = 720;
                break;
            case 11:
                resolution.x = 1176;
                resolution.y = 664;
                break;
            case 12:
                resolution.x = 1152;
                resolution.y = 864;
                break;
            case 13:
                resolution.x = 1024;
                resolution.y = 768;
                break;
            case 14:
                resolution.x = 800;
                resolution.y = 600;
                break;
            default:
                resolution.x = 1920;
                resolution.y = 1080;
                break;

        }

        Screen.SetResolution(resolution.x, resolution.y, MenuManager.instance.FullScreen);
    }

    public void SetResolutionType(int _resolutionType)
    {
        // This only records the choice; the screen changes when ChangeResolution is called
        // afterwards.
        MenuManager.instance.ResolutionType = _resolutionType;
    }

    /// <summary>
    /// Active le booléen de FullScreen
    /// </summary>
    public void ActiveFullSreen()
    {
        // The toggle is deferred to Update through this flag and the shared timer.
        stateButtonFS = true;
    }

    /// <summary>
    /// Active le booléen de Vsync
    /// </summary>
    public void ActiveVsync()
    {
        stateButtonV = true;
    }

    /// <summary>
    /// Apllique la résolution par défaut
    /// </summary>
    public void DefaultResolution()
    {
        // Restores preset 0 with full screen and vsync on, and updates both markers and the
        // dropdown. The values reach PlayerPrefs in OnDisable.
        MenuManager.instance.ResolutionType = 0;
        MenuManager.instance.FullScreen = true;
        FullScreenActive.SetActive(MenuManager.instance.FullScreen);
        DropdownResolution.value = 0;
        Screen.fullScreen = MenuManager.instance.FullScreen;
        ChangeResolution();
        MenuManager.instance.Vsync = true;
        valueVsync = 1;
        AsyncActive.SetActive(MenuManager.instance.Vsync);
        QualitySettings.vSyncCount = valueVsync;
    }
    public void OnDisable()
    {
        // Booleans are stored as 1 or 0 because PlayerPrefs only holds ints, floats and strings.
        // Save writes them to disk immediately.
        PlayerPrefs.SetInt("Resolution", MenuManager.instance.ResolutionType);
        if (MenuManager.instance.FullScreen)
        {
            PlayerPrefs.SetInt("FullScreen", 1);
        }
        else
        {
            PlayerPrefs.SetInt("FullScreen", 0);
        }

        PlayerPrefs.SetInt("ValueVsync", valueVsync);
        if (MenuManager.instance.Vsync)
        {
            PlayerPrefs.SetInt("Vsync", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Vsync", 0);
        }

        PlayerPrefs.Save();
    }
}
