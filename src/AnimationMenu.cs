/*
 * Slides the main menu and one of three submenus (load, options, credits) sideways across the
 * screen, driven by flags on the shared MenuManager instance. Start places every submenu one
 * screen width to the right, and Update checks the three pairs on each frame. Anim pushes both
 * panels left until the submenu reaches x 0, then hides the main menu at minus one width.
 * AnimReturn pushes both panels right until the submenu reaches the screen width, then hides it,
 * snaps the main menu to 0 and clears PlayAnimMain. Only the submenu that is currently active
 * responds to a return request.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using static MenuManager;

public class AnimationMenu : MonoBehaviour
{
    private Vector3 posMainMenuUI = Vector3.zero;
    private Vector3 posUI = Vector3.zero;
    [SerializeField] private GameObject mainMenuUI;
    [SerializeField] private GameObject loadMenuUI;
    [SerializeField] private GameObject optionsMenuUI;
    [SerializeField] private GameObject creditsMenuUI;
    [SerializeField] private GameObject buttonMainMenu;
    /// <summary>
    /// Slide speed in units per second. At 60 frames per second each step is 1500 / 60 = 25 units,
    /// so crossing a 1920-wide screen takes about 77 frames, roughly 1.3 seconds.
    /// </summary>
    private float speed = 1500;
    void Start()
    {
        // Clearing the flag here means the load slide only runs after a button sets it again.
        MenuManager.instance.PlayAnimMainLoad = false;
        int height = Screen.height;
        int width = Screen.width;

        // Setting x to the screen width puts the submenus just off the right edge, which is the
        // start point Anim moves them from.
        loadMenuUI.transform.position = new Vector3(width, 0, 0);
        optionsMenuUI.transform.position = new Vector3(width, 0, 0);
        creditsMenuUI.transform.position = new Vector3(width, 0, 0);
    }

    void Update()
    {
        AnimMainLoad();
        AnimMainOptions();
        AnimMainCredits();
    }

    /// <summary>
    /// Gère l'animation du tranfert entre le menu principal et la sauvegarde
    /// </summary>
    private void AnimMainLoad()
    {
        if (MenuManager.instance.PlayAnimMainLoad)
        {
           Anim(posMainMenuUI, mainMenuUI, loadMenuUI);
        }

        // activeSelf selects the open submenu, because all three share the one return flag. The
        // opening flag is cleared so that Anim stops pulling the panel left on later frames while
        // it slides back.
        if (MenuManager.instance.PlayAnimMain && loadMenuUI.activeSelf)
        {
            MenuManager.instance.PlayAnimMainLoad = false;
            AnimReturn(posUI, posMainMenuUI, loadMenuUI, mainMenuUI);
        }
    }

    /// <summary>
    /// Gère l'animation du tranfert entre le menu principal et les options
    /// </summary>
    private void AnimMainOptions()
    {
        if (MenuManager.instance.PlayAnimMainOptions)
        {
            Anim(posMainMenuUI, mainMenuUI, optionsMenuUI);
        }

        if (MenuManager.instance.PlayAnimMain && optionsMenuUI.activeSelf)
        {
            MenuManager.instance.PlayAnimMainOptions = false;
            AnimReturn(posUI, posMainMenuUI, optionsMenuUI, mainMenuUI);
        }
    }

    /// <summary>
    /// Gère l'animation du tranfert entre le menu principal et les crédits
    /// </summary>
    private void AnimMainCredits()
    {
        if (MenuManager.instance.PlayAnimMainCredits)
        {
           Anim(posMainMenuUI, mainMenuUI, creditsMenuUI);
        }

        if (MenuManager.instance.PlayAnimMain && creditsMenuUI.activeSelf)
        {
            MenuManager.instance.PlayAnimMainCredits = false;
            AnimReturn(posUI, posMainMenuUI, creditsMenuUI, mainMenuUI);
        }
    }

    /// <summary>
    /// Anime l'ouverture de l'UI (panel2)
    /// </summary>
    /// <param name="_posPanel1"></param>
    /// <param name="_panel1"></param>
    /// <param name="_panel2"></param>
    private void Anim(Vector3 _posPanel1, GameObject _panel1, GameObject _panel2)
    {
        int width = Screen.width;
        // The submenu is activated on every step, so it is visible from the first frame of the
        // slide.
        _panel2.SetActive(true);
        _posPanel1 = _panel1.transform.position;
        _posPanel1.x -= Time.deltaTime * speed;
        _panel1.transform.position = _posPanel1;
        posUI = _panel2.transform.position;
        posUI.x -= Time.deltaTime * speed;
        _panel2.transform.position = posUI;

        // When the submenu passes 0 it is snapped to exactly 0, and the main menu is parked at
        // minus one width, which is where AnimReturn slides it back from. While the opening flag
        // stays set, later frames repeat the step and the snap, so the submenu stays at 0.
        if (_panel2.transform.position.x <= 0)
        {
            posUI.x = Vector3.zero.x;
            _panel2.transform.position = posUI;
            _panel1.SetActive(false);
            _posPanel1 = new Vector3(-width, 0, 0);
            _panel1.transform.position = _posPanel1;
        }
    }

    /// <summary>
    /// Anime la fermeture de l'UI (panel2)
    /// </summary>
    /// <param name="_posPanel1"></param>
    /// <param name="_posPanel2"></param>
    /// <param name="_panel1"></param>
    /// <param name="_panel2"></param>
    private void AnimReturn(Vector3 _posPanel1, Vector3 _posPanel2, GameObject _panel1, GameObject _panel2)
    {
        if (MenuManager.instance.PlayAnimMain)
        {
            int width = Screen.width;
            _posPanel1 = _panel1.transform.position;
            _posPanel1.x += Time.deltaTime * speed;
            _panel1.transform.position = _posPanel1;
            _panel2.SetActive(true);
            _posPanel2 = _panel2.transform.position;
            _posPanel2.x += Time.deltaTime * speed;
            _panel2.transform.position = _posPanel2;

            // Both panels move by the same step. When the submenu, which started at 0, reaches the
            // width, the main menu, which started at minus the width, is near 0 and is snapped
            // there. Example with width 1920: the submenu moves 0 → 1920 and the main menu moves
            // −1920 → 0.
            if (_panel1.transform.position.x >= width)
            {
                _posPanel2.x = 0;
                _panel2.transform.position = _posPanel2;
                _panel1.SetActive(false);
                MenuManager.instance.PlayAnimMain = false;
                _posPanel1 = new Vector3(width, 0, 0);
                _panel1.transform.position = _posPanel1;

                // With a gamepad there is no pointer to pick a button, so focus is put back on the
                // main menu button.
                if (Gamepad.current != null)
                {
                    EventSystem.current.SetSelectedGameObject(buttonMainMenu);
                }
            }
        }
    }
}
