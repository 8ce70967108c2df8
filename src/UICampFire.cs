/*
 * Runs a campfire's main menu of three buttons (upgrade, teleport, leave) for both mouse and
 * controller. Controller input switches to a hidden, locked cursor with a highlighted index, and
 * any mouse movement seen in Update switches back. stateCampFire records which submenu is open, so
 * Return either leaves the campfire, closes the upgrade panel or returns to the main state.
 * TeleportationManager calls TPQuit when it closes the teleport submenu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class UICampFire : MonoBehaviour
{
    [SerializeField]
    List<ButtonSpriteChange> button;
    [SerializeField]
    GameObject CampFireUI;

    CampFire campFire;
    StateCampFire stateCampFire;

    /// <summary>
    /// Index into button of the highlighted entry; it is -1 while the controller is inactive.
    /// </summary>
    int index;

    bool controllerActive;

    enum StateCampFire
    {
        MAIN,
        LVLUPGRADE,
        TELEPORTATION,
        LEAVE
    }

    // Start is called before the first frame update
    void Start()
    {
        campFire = GetComponent<CampFire>();
        stateCampFire = StateCampFire.MAIN;
        controllerActive = false;
        index = -1;
    }

    // Update is called once per frame
    void Update()
    {
        if (controllerActive)
        {
            if (Input.GetAxis("Mouse X") < 0 || Input.GetAxis("Mouse X") > 0 || Input.GetAxis("Mouse Y") < 0 || Input.GetAxis("Mouse Y") > 0)
            {
                UnActiveController();
            }
        }
    }

    public void GoUp(UnityEngine.InputSystem.InputAction.CallbackContext context)
    {
        if (context.phase == UnityEngine.InputSystem.InputActionPhase.Performed)
        {
            // Si le controller est inactif, l'activer
            if (!controllerActive)
            {
                // ActiveController sets index to 0, so the first press highlights the top button
                // instead of moving.
                ActiveController();
                button[index].HighLightButton();
                return;
            }


            // Change l'apparence du bouton actif
            if (index != -1)
            {
                button[index].BaseButton();
            }

            // Bouge l'index
            index--;

            // Wraps upward: with three buttons, index 0 goes to -1 and then to 2.
            if (index < 0)
            {
                index = button.Count - 1;
            }

            // Change l'apparence pour montrer le bouton actif
            button[index].HighLightButton();
        }
    }

    // Select the lower button
    public void GoDown(UnityEngine.InputSystem.InputAction.CallbackContext context)
    {
        if (context.phase == UnityEngine.InputSystem.InputActionPhase.Performed)
        {
            // Si le controller est inactif, l'activer
            if (!controllerActive)
            {
                ActiveController();
                button[index].HighLightButton();
                return;
            }

            // Change l'apparence du bouton actif
            if (index != -1)
            {
                button[index].BaseButton();
            }

            // Bouge l'index
            index++;

            // Wraps downward: with three buttons, index 2 goes to 3 and then back to 0.
            if (index > button.Count - 1)
            {
                index = 0;
            }

            // Change l'apparence pour montrer le bouton actif
            button[index].HighLightButton();
        }
    }

    // Désactive la controller innactif
    public void UnActiveController()
    {
        if (controllerActive)
        {
            UnityEngine.Cursor.visible = true;
            UnityEngine.Cursor.lockState = CursorLockMode.None;
            index = -1;
            controllerActive = false;

            for (int i = 0; i < button.Count; i++)
            {
                button[i].BaseButton();
            }
        }
    }

    // Active le controller active
    public void ActiveController()
    {
        if (!controllerActive)
        {
            UnityEngine.Cursor.visible = false;
            UnityEngine.Cursor.lockState = CursorLockMode.Locked;
            index = 0;
            controllerActive = true;
        }
    }

    // Quitter le menu level Up
    public void UpgradeQuit()
    {
        stateCampFire = StateCampFire.MAIN;
        CampFireUI.SetActive(true);
        GetComponentInChildren<LvUpgrade>(true).gameObject.SetActive(false);
        PlayerLV.instance.ActiveUpgrade(false);

        // Re-enabling PlayerInput undoes SelectUpgrade turning it off, so the main menu takes
        // input again.
        GetComponentInChildren<PlayerInput>().enabled = true;

    }

    // Back a menu
    public void Return(UnityEngine.InputSystem.InputAction.CallbackContext context)
    {
        if (context.phase == UnityEngine.InputSystem.InputActionPhase.Performed)
        {
            if (stateCampFire == StateCampFire.MAIN)
            {
                for(int i = 0; i < button.Count; i++)
                {
                    button[i].BaseButton();
                }


                campFire.UICampFireExit();
            }

            // These checks run in order on the state as it changes. UpgradeQuit sets MAIN only
            // after the MAIN check has already passed, so leaving the upgrade panel does not also
            // leave the campfire.
            if (stateCampFire == StateCampFire.LVLUPGRADE )
            {
                UpgradeQuit();

            }

            // Only the state changes here; TPQuit is what shows the menu again and re-enables its
            // input.
            if (stateCampFire == StateCampFire.TELEPORTATION)
            {
                stateCampFire = StateCampFire.MAIN;
            }
        }
    }

    //Select an button
    public void Select(UnityEngine.InputSystem.InputAction.CallbackContext context)
    {
        if (context.phase == UnityEngine.InputSystem.InputActionPhase.Performed)
        {

            // index is -1 while the controller is inactive, so a Select press then picks nothing.
            if (index == 0)
            {
                SelectUpgrade();

            }
            else if (index == 1)
            {
                SelectTeleportation();

            }
            else if (index == 2)
            {
                SelectLeave();

            }

            // Selecting any entry ends controller mode, which clears the highlights and restores
            // the cursor.
            UnActiveController();
        }
    }

    public void SelectUpgrade()
    {

        stateCampFire = StateCampFire.LVLUPGRADE;
        // The menu's PlayerInput stays off while the upgrade panel is open and is turned back on
        // in UpgradeQuit.
        GetComponentInChildren<PlayerInput>().enabled = false;
        for (int i = 0; i < button.Count; i++)
        {
            // Setting index inside the loop leaves it at 0 afterward whenever the list has at
            // least one button.
            index = 0;
            button[i].BaseButton();
        }
        CampFireUI.SetActive(false);
        GetComponentInChildren<LvUpgrade>(true).gameObject.SetActive(true);
        PlayerLV.instance.changeState = true;
    }

    public void SelectTeleportation()
    {
        stateCampFire = StateCampFire.TELEPORTATION;
        for (int i = 0; i < button.Count; i++)
        {
            index = 0;
            button[i].BaseButton();
        }
        
        // Passing the current campfire's name lets PrepareMenu hide that campfire's own button in
        // the teleport list.
        TeleportationManager.instance.PrepareMenu(gameObject.GetComponent<CampFire>().GetCampFireName());

        // The menu's input is disabled and the menu hidden, as TPQuit undoes.
        button[index].GetComponentInParent<PlayerInput>().enabled = false;
        CampFireUI.SetActive(false);
        PlayerLV.instance.refresh = true;

    }

    // Quitter le menu Tp
    public void TPQuit()
    {
        stateCampFire = StateCampFire.MAIN;
        CampFireUI.SetActive(true);

        GetComponentInChildren<PlayerInput>().enabled = true;

    }

    public void SelectLeave()
    {
        stateCampFire = StateCampFire.MAIN;
        for (int i = 0; i < button.Count; i++)
        {
            index = 0;
            button[i].BaseButton();
        }
        // The state and button looks are reset first, so the menu opens fresh next time.
        campFire.UICampFireExit();
    }
}
