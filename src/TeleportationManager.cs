using FMODUnity;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Singleton that survives scene loads; owns the list of discovered rest points, the teleport menu
/// buttons and the teleport sequence driven by the "TP" animator trigger.
/// </summary>
public class TeleportationManager : MonoBehaviour
{

    [SerializeField]
    GameObject parentMenu;
    [SerializeField]
    GameObject PrefabButton;

    List<GameObject> tpButtons;
    List<CampFire> campFireActive;
    string actualCampFire;
    string lastCampFire;
    string menuCampFire;

    PlayerCamera playerCamera;
    Player player;

    CampFire tpDestination;

    Animator tpAnimator;

    public static TeleportationManager instance;

    int index;
    bool controllerActive;

    bool isTp;

    /// <summary>
    /// A duplicate destroys itself, but the rest of Awake still runs on it before the destroy takes
    /// effect.
    /// </summary>
    void Awake()
    {
        if(instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        tpButtons = new List<GameObject>();
        controllerActive = false;
        isTp = false;
        // -1 means no button is selected by controller; GoUp/GoDown treat -1 as "nothing to
        // unhighlight".
        index = -1;

        tpAnimator = gameObject.GetComponent<Animator>();
    }

    void Start()
    {

        // Rest points are loaded only when the game start event fires, so campFireActive stays
        // null until then or until NewCampFire creates it.
        GameEvent.GetInstance().gameStart += InitCampFire;
    }

    public void InitCampFire()
    {
        // Writes through instance so a duplicate that was subscribed still fills the surviving
        // singleton.
        instance.campFireActive = SaveManager.instance.LoadCampFires();
        instance.tpDestination = SaveManager.instance.LoadLastCampFires();

        // With no saved last rest point the player keeps the scene's spawn position.
        if(tpDestination != null)
        {
            StartCoroutine(TpPlayer());
        }
    }

    /// <summary>
    /// Polls once per frame until a Player exists in the scene, then teleports and waits one frame
    /// before ending so the moved position settles before EndTp rotates and grounds the player.
    /// </summary>
    IEnumerator TpPlayer()
    {
        bool stopWhile = false;

        while(!stopWhile)
        {
            
            player = FindAnyObjectByType<Player>();
            
            if(player != null)
            {
                stopWhile = true;
                LaunchTeleportation();

                yield return null;
                EndTp();
            }
            else
            {
                yield return null;
            }
        }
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

        // While teleporting, the player is kept facing the destination each frame, flattened to a
        // yaw-only rotation so it never tilts.
        if(isTp )
        {
            
            Player player = FindAnyObjectByType<Player>();

            player.gameObject.transform.LookAt(tpDestination.gameObject.transform);
            player.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, player.transform.rotation.eulerAngles.y, 0));
            player.SetModelRotation(player.transform.rotation);
        }
    }

    public void NewCampFire(CampFire _campFire)
    {
        if (campFireActive == null)
        {
            campFireActive = new List<CampFire>();
        }

        // Duplicates are not filtered; registering the same rest point twice adds a second entry
        // and a second menu button.
        campFireActive.Add(_campFire);
        SaveManager.instance.SaveCampFires(campFireActive);

    }

    /// <summary>
    /// Builds one button per discovered rest point, in discovery order; the button for the current
    /// rest point is hidden and flagged inactive so it cannot be chosen.
    /// </summary>
    public void PrepareMenu(string _actualCF)
    {
        actualCampFire = _actualCF;
        menuCampFire = _actualCF;

        // Active le MENU
        parentMenu.GetComponentInParent<Canvas>(true).gameObject.SetActive(true);

        // Creation des Buttons
        for (int i = 0; i < campFireActive.Count; i++)
        {
            // Ajouter les boutons et initialiser le nom des camp fire
            GameObject button = Instantiate(PrefabButton, parentMenu.transform);
            // tpButtons[i] matches campFireActive[i] only because the list is emptied in CloseMenu
            // before each rebuild.
            tpButtons.Add(button);
            tpButtons[i].GetComponent<TeleportButton>().Init(campFireActive[i].GetCampFireName());


            if (tpButtons[i].GetComponent<TeleportButton>().GetName() == actualCampFire)
            {
                tpButtons[i].SetActive(false);
                tpButtons[i].GetComponent<TeleportButton>().SetIsActive(false);



            }
        }
    }

    /// <summary>
    /// Resets selection and scroll to the top, destroys all buttons (including hidden ones) and
    /// hands control back to the rest point's own menu.
    /// </summary>
    public void CloseMenu()
    {
        // Desactive le MENU
        index = -1;
        parentMenu.GetComponentInParent<ScrollRect>().verticalScrollbar.value = 1;
        parentMenu.GetComponentInParent<Canvas>().gameObject.SetActive(false);
        foreach(TeleportButton a in parentMenu.GetComponentsInChildren<TeleportButton>(true))
        {
            Destroy(a.gameObject);
            tpButtons.Remove(a.gameObject);
        }
        // The campfire whose menu opened this one (after a teleport actualCampFire is the destination); First() throws
        // if no discovered rest point has that name.
        campFireActive.Where(x => x.GetCampFireName() == menuCampFire).First().gameObject.GetComponent<UICampFire>()
            .TPQuit();

    }

    /// <summary>
    /// Only starts the animation; the actual move happens in LaunchTeleportation, presumably via an
    /// animation event. Inactive or unknown rest points are ignored.
    /// </summary>
    public void TeleportationCampFire(string _name)
    {

        List<CampFire> temp = campFireActive.Where(x => x.GetCampFireName() == _name).ToList();

        // Récupérer le bon camp fire
        if (temp.Count > 0 && temp[0].gameObject.activeSelf)
        {
            // lastCampFire is kept so the hidden button can be relabelled with the point just
            // left.
            lastCampFire = actualCampFire;
            actualCampFire = _name;
            tpDestination = temp[0];
            tpAnimator.SetTrigger("TP");
        }

    }

    public void TeleportationToLastCampFire()
    {
        TeleportationCampFire(SaveManager.instance.LoadLastCampFires().GetCampFireName());
    }

    public void LaunchTeleportation()
    {
        if(player == null)
        {
            
            player = FindAnyObjectByType<Player>();
        }
        // Moves the Rigidbody position rather than the transform so physics picks up the new
        // location.
        player.gameObject.GetComponent<Rigidbody>().position = tpDestination.GetRespawn().position;

        // Swaps which button is hidden: the previously hidden one is shown and renamed to the
        // point just left, and the one for the new point is hidden. The new point is saved as the
        // last rest point.
        if (tpButtons.Count > 0)
        {
            var ActiveButton = tpButtons.Where(x => x.activeSelf == false).First().GetComponent<TeleportButton>();

            // Récupérer le bouton a désactiver            
            var UnactiveButton = tpButtons.Where(x => x.GetComponent<TeleportButton>().GetName() == actualCampFire).First().GetComponent<TeleportButton>();

            ActiveButton.gameObject.SetActive(true);
            ActiveButton.gameObject.GetComponent<TeleportButton>().SetIsActive(true);

            ActiveButton.Init(lastCampFire);
            UnactiveButton.gameObject.SetActive(false);
            UnactiveButton.gameObject.GetComponent<TeleportButton>().SetIsActive(false);
            SaveManager.instance.SaveLastCampFires(campFireActive.Where(x => x.GetCampFireName() == UnactiveButton.GetName()).First());
        }

        
        //Téléporter la camera
        if (playerCamera == null)
        {
            playerCamera = FindAnyObjectByType<PlayerCamera>();
        }
        // Moves the camera rig with the player so it does not sweep across the map.
        playerCamera.transform.parent.position = player.transform.position;


        // Player control is off until EndTp; Update keeps the facing in the meantime.
        player.enabled = false;
        isTp = true;

    }

    /// <summary>
    /// Re-finds the player every time rather than trusting the cached reference.
    /// </summary>
    public void EndTp()
    {
        player = FindAnyObjectByType<Player>();
        player.RotateTowards(tpDestination.transform);

        if(playerCamera == null)
        {
            playerCamera = FindAnyObjectByType<PlayerCamera>();
        }
        playerCamera.SetFreeCamBehindPlayer();

        player.enabled = true;

        player.SnapBackToGround();

        isTp = false;

    }

    // Close the TP menu
    public void Return(UnityEngine.InputSystem.InputAction.CallbackContext context)
    {
        if (context.phase == UnityEngine.InputSystem.InputActionPhase.Performed)
        {
            CloseMenu();
        }
    }

    // Select the up button
    public void GoUp(UnityEngine.InputSystem.InputAction.CallbackContext context)
    {
        if (context.phase == UnityEngine.InputSystem.InputActionPhase.Performed)
        {
            // Si le controller est inactif, l'activer
            if (!controllerActive)
            {
                // First controller input only activates the controller and highlights the first
                // shown button (if any) without moving.
                ActiveController();
                if (index >= 0)
                {
                    tpButtons[index].GetComponent<ButtonSpriteChange>().HighLightButtonInChildren();
                }

                parentMenu.GetComponentInParent<ScrollRect>().verticalScrollbar.value = 1;

                return;
            }


            // Change l'apparence du bouton actif
            if (index != -1)
            {
                tpButtons[index].GetComponent<ButtonSpriteChange>().BaseButtonInChildren();
            }

            // Bouge l'index
            index--;

            // Vérifie que l'index n'est pas le camp fire activé
            if (index >= 0 && tpButtons[index].GetComponent<TeleportButton>().GetName() == actualCampFire)
            {
                index--;
            }

            // Monte la scroll view
            parentMenu.GetComponentInParent<ScrollRect>().verticalScrollbar.value += (1f / ((float)tpButtons.Count - 2));

            // Si l'index est trop loin, on le met sur le dernier camp fire
            if (index < 0)
            {
                // Wraps to the last button and scrolls to the bottom.
                index = tpButtons.Count - 1;

                if (index >= 0 && tpButtons[index].GetComponent<TeleportButton>().GetName() == actualCampFire)
                {
                    index--;
                }

                // Descend la scroll view
                parentMenu.GetComponentInParent<ScrollRect>().verticalScrollbar.value = 0;
            }

            // Change l'apparence pour montrer que c'est le camp fire actif (-1: only the hidden one)
            if (index >= 0)
            {
                tpButtons[index].GetComponent<ButtonSpriteChange>().HighLightButtonInChildren();
            }
        }
    }

    // Select the down button
    public void GoDown(UnityEngine.InputSystem.InputAction.CallbackContext context)
    {
        if (context.phase == UnityEngine.InputSystem.InputActionPhase.Performed)
        {

            // Si le controller est inactif, l'activer
            if (!controllerActive)
            {
                ActiveController();
                if (index >= 0)
                {
                    tpButtons[index].GetComponent<ButtonSpriteChange>().HighLightButtonInChildren();
                }

                parentMenu.GetComponentInParent<ScrollRect>().verticalScrollbar.value = 1;

                return;
            }


            // Change l'apparence du bouton actif
            if (index != -1)
            {
                tpButtons[index].GetComponent<ButtonSpriteChange>().BaseButtonInChildren();
            }

            // Bouge l'index
            index++;

            // Vérifie que l'index n'est pas le camp fire activé
            if (index < tpButtons.Count && tpButtons[index].GetComponent<TeleportButton>().GetName() == actualCampFire)
            {
                index++;
            }

            // Descend la scroll view
            parentMenu.GetComponentInParent<ScrollRect>().verticalScrollbar.value -= (1f / ((float)tpButtons.Count - 2));

            // Si l'index est trop loin, on le met sur le premier camp fire
            if (index > tpButtons.Count - 1)
            {
                // Wraps to the first button and scrolls back to the top.
                index = 0;

                if (index < tpButtons.Count && tpButtons[index].GetComponent<TeleportButton>().GetName() == actualCampFire)
                {
                    index++;
                }

                // Monte la scroll view
                parentMenu.GetComponentInParent<ScrollRect>().verticalScrollbar.value = 1;
            }


            // Change l'apparence pour montrer que c'est le camp fire actif; past the end only the
            // hidden one is left, so nothing is selected (-1)
            if (index < tpButtons.Count)
            {
                tpButtons[index].GetComponent<ButtonSpriteChange>().HighLightButtonInChildren();
            }
            else
            {
                index = -1;
            }
        }
    }

    // Désactive la controller innactif
    public void UnActiveController()
    {
        // Any mouse movement hands control back to the mouse: cursor shown and unlocked, all
        // highlights cleared.
        if (controllerActive)
        {
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            index = -1;
            controllerActive = false;

            for (int i = 0; i < tpButtons.Count; i++)
            {
                tpButtons[i].GetComponent<ButtonSpriteChange>().BaseButtonInChildren();
            }
        }
    }

    // Active le controller active
    public void ActiveController()
    {
        if (!controllerActive)
        {
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;
            // The first shown button: the current camp fire's is hidden; -1 if it is the only one
            index = tpButtons.FindIndex(x => x.GetComponent<TeleportButton>().GetName() != actualCampFire);
            controllerActive = true;
        }
    }

    // Select an action button
    public void Select(UnityEngine.InputSystem.InputAction.CallbackContext context)
    {

        // Unlike GoUp/GoDown, Select turns the controller on without locking or hiding the cursor.
        if (context.phase == UnityEngine.InputSystem.InputActionPhase.Performed)
        {
            // Si le controller est inactif, l'activer
            if (!controllerActive)
            {
                index = 0;
                controllerActive = true;
            }

            // Guards against a stale index after buttons were destroyed.
            if (index >= 0 && index < tpButtons.Count)
            {
                tpButtons[index]?.GetComponent<TeleportButton>().CampFireSelected();
            }
        }
    }
}
