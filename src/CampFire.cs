/*
 * Runs a camp fire that the player interacts with. The first interaction lights it, registers it
 * with TeleportationManager and plays a restore text animation while player controls are off.
 * Later interactions show a load text and trigger the EnterFireCamp animation. The menu path
 * (UICampFireEnter and UICampFireExit) turns controls and the camera off and back on, refills
 * potions, reloads the gun and respawns enemies. Scene references are found lazily by Setvariable,
 * which runs at the start of ActiveScript and UnactiveScript.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using UnityEngine;

public class CampFire : MonoBehaviour, IInteractable
{
    
    [SerializeField] private Transform Respawn;
    [SerializeField] private GameObject UICampFire;
    [SerializeField] private GameObject TextRestored;
    [SerializeField] private GameObject TextLoad;

    [SerializeField] private UnityEngine.InputSystem.PlayerInput playerInput;

    [SerializeField] private Pause pause;
    MenuAction menuAction;
    [SerializeField] private PlayerCamera playerCamera;
    [SerializeField] private IngameUI playerUI;




    [SerializeField] private CinemachineInputProvider playerCameraProvider;

    [SerializeField] private string nameCampFire;
    private Animator Textanimator;


    private RespawnPlayer playerSpawn;
    private Player playerMovement;
    public bool IsActivate = false;

    private string text = "Open Camp Fire";
    public string Text { set { text = value; } get { return text; } }

    void Awake()
    {

        // Overwrites any inspector value with whichever PlayerInput is in the scene; if none
        // exists yet, the coroutine keeps looking.
        playerInput = UnityEngine.Object.FindAnyObjectByType<UnityEngine.InputSystem.PlayerInput>();

        if (playerInput == null)
        {
            StartCoroutine(GetPlayerInput());
        }

        Textanimator = GetComponent<Animator>();
        
        
    }

    /// <summary>
    /// Polls once per frame until a PlayerInput exists, then stores it and ends.
    /// </summary>
    IEnumerator GetPlayerInput()
    {
        bool exitWhile = false;

        while (!exitWhile)
        {
            playerInput = UnityEngine.Object.FindAnyObjectByType<UnityEngine.InputSystem.PlayerInput>();

            if (playerInput == null)
            {
                yield return null;
                continue;
            }

            exitWhile = true;
        }
    }

    #region Getters
    public Transform GetCampFire()
    {
        return gameObject.transform;
    }

    public string GetCampFireName()
    {
        return nameCampFire;
    }

    public Transform GetRespawn()
    {
        return Respawn.transform;
    }
    #endregion



    /// <summary>
    /// Fills only the references that are still null, so calling it repeatedly is cheap after the
    /// first success.
    /// </summary>
    private void Setvariable()
    {
        
        if(playerMovement == null)
        {
            playerMovement = UnityEngine.Object.FindAnyObjectByType<Player>();
        }

        if(pause == null)
        {
                pause = UnityEngine.Object.FindAnyObjectByType<Pause>();
        }

        if (menuAction == null)
        {
            menuAction = UnityEngine.Object.FindAnyObjectByType<MenuAction>();
        }

        if (playerSpawn == null)
        {
            playerSpawn = UnityEngine.Object.FindAnyObjectByType<RespawnPlayer>();
        }

        if(playerCamera == null)
        {
                playerCamera = UnityEngine.Object.FindAnyObjectByType<PlayerCamera>();
        }
        
        if(playerCameraProvider == null)
        {
                playerCameraProvider = UnityEngine.Object.FindAnyObjectByType<CinemachineInputProvider>();
        }

        if(playerUI == null)
        {
            playerUI = UnityEngine.Object.FindAnyObjectByType<IngameUI>();
        }
    }

    /// <summary>
    /// Shows the restored text and turns player controls off; the controls come back through
    /// TextAnimEnd, which also clears InAnim so interaction is possible again.
    /// </summary>
    public void TextAnimStart()
    {
        TextRestored.SetActive(true);
        UnactiveScript();
        Textanimator.SetTrigger("Restore");
    }

    public void TextAnimEnd()
    {
        TextRestored.SetActive(false);
        ActiveScript();
        Textanimator.SetBool("InAnim", false);
    }

    private void ActiveScript()
    {
        Setvariable();
        playerMovement.EnableInputs();
        pause.enabled = true;
        pause.EnableInputs();
        menuAction.enabled = true;
        menuAction.EnableInputs();
        EnemyManager.instance.EnemiesAttack(false);
        playerMovement.DisableMouseCursor();
    }

    /// <summary>
    /// Mirrors ActiveScript: it shows the cursor, disables player, pause and menu inputs, and
    /// passes true to EnemiesAttack where ActiveScript passes false.
    /// </summary>
    public void UnactiveScript()
    {
        Setvariable();
        playerMovement.EnableMouseCursor();
        playerMovement.DisableInputs();
        pause.enabled = false;
        pause.DisableInputs();
        menuAction.enabled = false;
        menuAction.DisableInputs();
        EnemyManager.instance.EnemiesAttack(true);
    }


    /// <summary>
    /// UnactiveScript must run first, because its Setvariable call fills playerCamera, playerUI and
    /// playerMovement, which are used below.
    /// </summary>
    public void UICampFireEnter()
    {
        Inventory playerInventory = UnityEngine.Object.FindAnyObjectByType<Inventory>();
        UnactiveScript();
        UICampFire.SetActive(true);

        playerCamera.enabled = false;
        // The camera's PlayerInput is deactivated here and reactivated in UICampFireExit, so the
        // two calls must stay paired.
        playerCamera.GetComponent<UnityEngine.InputSystem.PlayerInput>().DeactivateInput();
        playerUI.gameObject.GetComponentInParent<Canvas>().enabled = false;
        playerMovement.RotateTowards(transform);
        PlayerLV.instance.refresh = true;


        // Passes the inventory's maximum potion count to AddPotion.
        playerInventory.AddPotion(playerInventory.PotionMax);
        playerMovement.ReloadGun();
        EnemyManager.instance.RespawnEnemies();
    }

    public void EndLoad()
    {
        TextLoad.SetActive(false);
        Textanimator.SetBool("InAnim", false);
    }

    public void UICampFireExit()
    {
        ActiveScript();

        playerCamera.enabled = true;
        playerUI.gameObject.GetComponentInParent<Canvas>().enabled = true;
        playerCamera.GetComponent<UnityEngine.InputSystem.PlayerInput>().ActivateInput();
        UICampFire.SetActive(false);
    }

    public void ActivateCampFire()
    {
        ParticleSystem[] particle = GetComponentsInChildren<ParticleSystem>();
        Light light = GetComponentInChildren<Light>();
        IsActivate = true;
        light.enabled = true;
        for (int i = 0; i < particle.Count(); i++)
        {
            particle[i].Play();
        }
    }

    public void OnInteract()
    {
        // InAnim blocks re-entry while an animation runs. TextAnimEnd clears it for the first
        // visit and EndLoad clears it for later visits.
        if (Textanimator.GetBool("InAnim") == false)
        {
            Textanimator.SetBool("InAnim", true);
            // Saves this fire as the last one on every accepted interaction, whether it is a first
            // visit or a later one.
            SaveManager.instance.SaveLastCampFires(this);
            if (IsActivate == false)
            {
                TeleportationManager.instance.NewCampFire(this);
                GetComponentInChildren<CampFireSound>().Oninteract.PlaySOundIfNotPlaying();
                ActivateCampFire();
                TextAnimStart();
                // playerMovement is non-null here only because TextAnimStart, via UnactiveScript,
                // already ran Setvariable; keep this call after it.
                playerMovement.StartInteractAnim();
            }
            else
            {
                // Fills playerMovement before UpdateMaxValues uses it below.
                Setvariable();
                TextLoad.SetActive(true);

                Textanimator.SetTrigger("EnterFireCamp");
                playerMovement.UpdateMaxValues();
            }
        }
    }
}
