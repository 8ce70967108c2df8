/*
 * Drives a physics-based third-person character by reading the "Player" input action map, turning
 * stick input into Rigidbody velocity, and tracking movement, combat, healing and interaction
 * through boolean state flags. FixedUpdate runs the movement pipeline: ground check, movement,
 * sprint cut-off, rotation, jump and fall, then crouch. Update advances timers, stamina, model
 * rotation, animator parameters, scripted destinations and death. Input callbacks and public
 * methods only flip flags or start actions, and those flags then gate which later callbacks and
 * movement steps may run. Stamina, health, the weapons in hand and the weapons shown as stored on
 * the body all live here, with Inventory and PlayerLV supplying the weapons and maximum values.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using FMOD.Studio;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Interactions;

public class Player : MonoBehaviour
{
    [SerializeField] private float m_walkSpeed = 10f;
    [SerializeField] private float m_sprintSpeed = 20f;
    [SerializeField] private float m_crouchSpeed = 5f;

    [SerializeField] private float m_rollSpeed = 8f;
    [SerializeField] private float m_rollAnimSpeed = 2f;
    [SerializeField] private float m_isGroundedRaycastDistance = 0.1f;
    [SerializeField] private float m_jumpHeight = 4f;

    [SerializeField] private float m_healthPoints = 100f;
    [SerializeField] private float m_maxHealthPoints = 100f;
    /// <summary>
    /// Not serialized; Start and UpdateMaxValues overwrite it with m_maxStamina, so the initializer
    /// only matters before Start runs.
    /// </summary>
    private float m_stamina = 100f;
    [SerializeField] private float m_maxStamina = 100f;
    /// <summary>
    /// Stamina regained per second, applied only once m_staminaRegenCooldown seconds have passed
    /// since the last UseStamina call.
    /// </summary>
    [SerializeField] private float m_staminaRegenAmmount = 1f;
    [SerializeField] private float m_jumpStaminaCost = 5f;
    [SerializeField] private float m_dodgeStaminaCost = 5f;
    /// <summary>
    /// Cost per second while sprinting and moving; UpdateStamina multiplies it by Time.deltaTime.
    /// </summary>
    [SerializeField] private float m_sprintStaminaCost = 1f;
    [SerializeField] private float m_staminaRegenCooldown = 2f;
    /// <summary>
    /// Seconds after an attack ends before the combo index falls back to 0.
    /// </summary>
    [SerializeField] private float m_attackComboMaxTime = 0.25f;
    /// <summary>
    /// Grace period after a jump during which IsGrounded ignores every hit and the jump cannot end,
    /// so the take-off frames are not read as a landing.
    /// </summary>
    private float m_allowGroundedJumpTime = 0.5f;
    /// <summary>
    /// Seconds of stun after which AvoidGettingStuckForever re-enables input on its own.
    /// </summary>
    [SerializeField] private float m_softLockSecurityCooldown = 2f;
    /// <summary>
    /// Ground angles below this, in degrees, are walked along; steeper ground pushes the player
    /// down in SlopeBehaviour.
    /// </summary>
    [SerializeField] private float m_maxSlopeAngle = 40f;
    [SerializeField] private float m_ladderSpeed = 0.5f;

    /// <summary>
    /// Height at which the player last left the ground; NegativeInfinity means no fall is being
    /// tracked, and HandleFallDamage sets it back to that after each landing.
    /// </summary>
    private float m_fallYStart = float.NegativeInfinity;
    /// <summary>
    /// Multiplier for the steering added to velocity each physics step while jumping or falling.
    /// </summary>
    [SerializeField] private float m_airControlSpeed = 0.1f;
    /// <summary>
    /// Horizontal air speed cap used when take-off speed was below 0.1, so a standing jump can
    /// still drift.
    /// </summary>
    [SerializeField] private float m_inAirSpeedNoInitSpeed = 1f;

    [SerializeField] private float stepHeight = 0.3f;
    [SerializeField] private float stepSmooth = 2f;
    /// <summary>
    /// Roll direction in world space, with x and z packed into a Vector2; set once per dodge and
    /// read back by GetDirectionInput.
    /// </summary>
    private Vector2 m_rollDirection = Vector3.zero;
    /// <summary>
    /// Working vector shared by every step of Move; each step reads the previous step's result from
    /// here.
    /// </summary>
    private Vector3 m_movementVector = Vector3.zero;
    /// <summary>
    /// True for free camera movement, where the body faces its velocity; false locks the body's yaw
    /// onto m_target in UpdateRotation.
    /// </summary>
    private bool m_isUsingFreecam = true;
    [SerializeField] private int m_maxAttackCombo = 3;
    /// <summary>
    /// Order must follow HitboxPart: SwitchToHitbox and the i-frame methods index this list by the
    /// enum value (Default 0, Jump 1).
    /// </summary>
    [SerializeField] private List<PlayerHitbox> m_playerHitboxes = new List<PlayerHitbox>();

    // Components
    private Camera m_camera;
    private PlayerInput m_playerInput;
    private Rigidbody m_rigidbody;
    private Animator m_animator;

    /// <summary>
    /// Horizontal speed of the rigidbody, recomputed by UpdateCurrentVelocity and fed to the
    /// animator.
    /// </summary>
    private float m_currentVelocity;

    // Stamina
    private float m_staminaRegenTimer;

    /// <summary>
    /// Degrees the model may turn this frame; 0 when model and root already match.
    /// </summary>
    private float m_modelRotationLerpFactor;
    private float m_attackComboTimer;
    private float m_softLockSecurityTimer;
    private float m_timeSinceJumping;
    /// <summary>
    /// Horizontal speed limit while airborne, captured at take-off or when a fall begins.
    /// </summary>
    private float m_maxAirMagnitude;
    /// <summary>
    /// Heavy attack charge between 0.25 and 1, fixed when the button is released.
    /// </summary>
    private float m_heavyAttackPercentageCompletion;
    [SerializeField] private Vector3 m_rPtsRotation;
    /// <summary>
    /// Rotation shown on the model; it chases transform.rotation so the root can snap while the
    /// model turns smoothly.
    /// </summary>
    private Quaternion m_modelRotation;

    // States
    private bool m_isMoving;
    private bool m_isJumping;
    private bool m_isFalling;
    private bool m_isSprinting;
    private bool m_isCrouching;
    private bool m_isDodging;
    private bool m_isAttacking;
    private bool m_isHeavyAttack;
    private bool m_forceHeavyAttack;
    private bool m_alreadyHit;
    private bool m_isStunned;
    public bool m_needCameraReset;
    private bool m_isDead;
    private bool m_isGrounded;
    private bool m_isOnLadder;
    private bool m_wasOnSlope;
    private bool m_prepareJump;
    private bool m_isShooting;
    private bool m_isHealing;
    private bool m_isInteracting;
    public bool Grounded => m_isGrounded;

    // ATTACK CONTROL
    private int m_attackIndex;

    // Hotbar
    private int m_LWeaponIndex;
    private int m_RWeaponIndex;
    public bool IsHeavyAttacking => m_isHeavyAttack;
    public float HeavyChargeCompletion => m_heavyAttackPercentageCompletion;
    public Transform Target => m_target;

    [SerializeField] private CapsuleCollider m_mainCollider;
    private CapsuleCollider m_crouchCollider;

    private Transform m_target;
    /// <summary>
    /// represents the model component in the prefab, used for animations
    /// </summary>
    [SerializeField] private Transform m_modelTransform;
    [SerializeField] private Transform m_RSwordPoint;
    [SerializeField] private Transform m_LSwordPoint;
    /// <summary>
    /// Scripted walk target; while set, GetDirectionInput steers toward it instead of reading the
    /// stick.
    /// </summary>
    private Transform m_destination;
    [SerializeField] private Transform[] m_storedWeaponsPoints;
    [SerializeField] private DropManager m_dropManager;
    private GameObject m_RWeaponObject;
    private GameObject m_LWeaponObject;
    [SerializeField] private GameObject stepRayUpper;
    [SerializeField] private GameObject stepRayLower;
    [SerializeField] private GameObject m_stimPrefab;

    private GameObject m_stimInHand;

    // Weapon
    private Weapon m_RWeapon;
    private Weapon m_LWeapon;

    // Inventory
    private Inventory m_inventory;

    // PlayerActions
    private InputActionMap m_playerActions;

    private PlayerSound m_playerSound;

    public enum HitboxPart { Default, Jump }
    private HitboxPart m_currentHitboxPart;



    /// <summary>
    /// Last ground hit from IsGrounded; GetRealNormal may replace its normal, and SlopeBehaviour
    /// reads it.
    /// </summary>
    private RaycastHit m_groundedHit;

    [SerializeField] private PlayerFallDamageThresholds m_fallDamageThresholds;
    private DeathParticule m_deathParticles;

    /// <summary>
    /// Cache of the last mesh collider stood on, with copies of its vertex and triangle arrays, so
    /// they are read from the mesh only when the ground collider changes.
    /// </summary>
    private MeshCollider m_currentMeshCollider;
    private Vector3[] m_colliderVertices;
    private int[] m_colliderTriangles;
    private PlayerClothes m_playerClothes;
    private ItemDatabase m_itemDatabase;

    /// <summary>
    /// Input stays off from here until Start has finished wiring weapons, stats and callbacks.
    /// </summary>
    private void Awake()
    {
        m_playerInput = GetComponent<PlayerInput>();
        m_playerInput.DeactivateInput();

        m_rigidbody = GetComponent<Rigidbody>();
        m_animator = GetComponent<Animator>();
        m_inventory = GetComponent<Inventory>();
        m_playerSound = GetComponent<PlayerSound>();
        m_playerClothes = GetComponent<PlayerClothes>();
        m_deathParticles = GetComponentInChildren<DeathParticule>();

        stepRayUpper.transform.position = new Vector3(stepRayUpper.transform.position.x, stepHeight, stepRayUpper.transform.position.z);
    }

    private void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
        m_camera = Camera.main;

        // Left is set before right because SetRWeapon also rebuilds the stored-weapon display from
        // both hotbar indices.
        SetLWeapon(m_inventory.GetHotBarWeapon((int)Inventory.HotBarWeaponSide.LEFT, m_LWeaponIndex));
        SetRWeapon(m_inventory.GetHotBarWeapon((int)Inventory.HotBarWeaponSide.RIGHT, m_RWeaponIndex));

        m_healthPoints = m_maxHealthPoints;
        m_stamina = m_maxStamina;
        // Starts the model facing the same way as the root, so UpdateModelRotation has nothing to
        // catch up on.
        m_modelRotation = transform.rotation;

        IgnoreCollidersOwnCollision();
        m_playerInput.ActivateInput();
        InitInputActions();
        // Runs after the health and stamina assignments above, so when PlayerLV exists its values
        // replace the inspector maximums and refill both bars.
        UpdateMaxValues();
    }

    private void InitInputActions()
    {
        // Actions are looked up by name, and the InputActionMap indexer throws if a name is
        // missing from the "Player" map.
        m_playerActions = m_playerInput.actions.FindActionMap("Player");
        m_playerActions["Jump"].performed += OnJumpPressed;
        // Sprint and dodge share this action; OnDodgeSprintPerformed tells them apart by the
        // interaction that fired.
        m_playerActions["Sprint"].performed += OnDodgeSprintPerformed;
        m_playerActions["Sprint"].canceled += OnSprintCanceled;
        m_playerActions["Attack"].performed += OnAttackPerformed;
        m_playerActions["Heavy Attack"].performed += OnHeavyAttackPerformed;
        m_playerActions["Heavy Attack"].canceled += OnHeavyAttackCanceled;
        m_playerActions["Shoot"].performed += OnShootPerformed;
        m_playerActions["Cycle L Weapon"].performed += OnCycleLWeaponPerformed;
        m_playerActions["Cycle R Weapon"].performed += OnCycleRWeaponPerformed;
        m_playerActions["Use Object"].performed += OnUseObjectPerformed;
    }

    /// <summary>
    /// Makes every player collider, hitboxes included, ignore every other one, so the body does not
    /// push against its own parts; null entries are skipped.
    /// </summary>
    private void IgnoreCollidersOwnCollision()
    {
        List<Collider> allPlayerColliders = new List<Collider>();
        allPlayerColliders.Add(m_mainCollider);
        allPlayerColliders.Add(m_crouchCollider);
        foreach (PlayerHitbox hitbox in m_playerHitboxes)
        {
            allPlayerColliders.Add(hitbox.GetCollider());
        }

        foreach (Collider playerCollider1 in allPlayerColliders)
        {
            foreach (Collider playerCollider2 in allPlayerColliders)
            {
                if (playerCollider2 != null)
                {
                    if (playerCollider1 != null) Physics.IgnoreCollision(playerCollider1, playerCollider2);
                }
            }
        }
    }

    /// <summary>
    /// Movement writes Rigidbody velocity, so it runs on the physics step.
    /// </summary>
    private void FixedUpdate()
    {
        UpdateMovements();
    }

    /// <summary>
    /// CheckDeath runs after UpdateAnimationValues, so the animator sees the dead flag from the
    /// next Update on.
    /// </summary>
    private void Update()
    {
        UpdateAttackComboTime();
        UpdateModelRotation();
        UpdateStamina();
        UpdateAnimationValues();

        AvoidGettingStuckForever();

        UpdateDestination();

        CheckDeath();
    }

    private void LateUpdate()
    {
    }

    private void AvoidWeirdWeaponRotation()
    {
        if (m_RSwordPoint.transform.localRotation.eulerAngles != m_rPtsRotation)
            m_RSwordPoint.transform.localRotation = Quaternion.Euler(m_rPtsRotation);
    }

    /// <summary>
    /// Ends a scripted walk once within 0.5 units of the target and halts the body;
    /// Vector3.Distance counts height as well.
    /// </summary>
    private void UpdateDestination()
    {
        if (m_destination != null)
        {
            if (Vector3.Distance(m_destination.position, transform.position) < 0.5f)
            {
                m_destination = null;
                StopMoving();
            }
        }
    }

    /// <summary>
    /// Health at or below 0 triggers the death setup once, guarded by m_isDead. After that, every
    /// frame keeps horizontal velocity at zero and all action flags cleared, while gravity still
    /// moves the body vertically.
    /// </summary>
    private void CheckDeath()
    {
        if(IsDead() && m_isDead == false)
        {
            m_isDead = true;
            DisableInputs();
            EverythingFalse();
            m_rigidbody.velocity = new Vector3(0, m_rigidbody.velocity.y, 0);
            GetComponent<PlayerDeathShaders>().m_startTimer = true;
            m_deathParticles.PlayParticules();
        }

        if(m_isDead == true)
        {
            m_rigidbody.velocity = new Vector3(0, m_rigidbody.velocity.y, 0);
            EverythingFalse();
        }
    }

    /// <summary>
    /// Safety net for stun: if nothing else re-enables input, a stun lasts at most
    /// m_softLockSecurityCooldown seconds (2 by default). EnableInputs then clears both the stun
    /// and the one-hit guard.
    /// </summary>
    private void AvoidGettingStuckForever()
    {
        if(m_isStunned && !m_isDead)
        {
            m_softLockSecurityTimer += Time.deltaTime;
            if(m_softLockSecurityTimer > m_softLockSecurityCooldown)
            {
                m_softLockSecurityTimer = 0;
                EnableInputs();
            }
        }
    }

    /// <summary>
    /// The combo window only runs between attacks; while attacking, or before the first hit of a
    /// combo, the timer is held at 0. With the default 0.25, if no attack starts within 0.25 s
    /// after EndAttack, m_attackIndex drops to 0 and the next swing starts a new combo.
    /// </summary>
    private void UpdateAttackComboTime()
    {
        if (m_attackIndex == 0 || m_isAttacking)
        {
            m_attackComboTimer = 0;
            return;
        }
        m_attackComboTimer += Time.deltaTime;
        if (m_attackComboTimer >= m_attackComboMaxTime)
        {
            m_attackComboTimer = 0;
            m_attackIndex = 0;
        }
    }

    /// <summary>
    /// Sprinting while moving drains stamina every frame and holds regen off, since UseStamina
    /// zeroes the regen timer; sprinting while standing still neither drains nor regenerates.
    /// Otherwise regen waits m_staminaRegenCooldown seconds, then adds m_staminaRegenAmmount per
    /// second up to the maximum. With the defaults, after a jump costing 5, stamina stays put for 2
    /// s and then climbs 1 per second.
    /// </summary>
    private void UpdateStamina()
    {
        if (m_isMoving && m_isSprinting)
        {
            UseStamina(m_sprintStaminaCost * Time.deltaTime);
            return;
        }

        if (m_isSprinting)
        {
            return;
        }

        m_staminaRegenTimer += Time.deltaTime;
        if (m_staminaRegenTimer > m_staminaRegenCooldown)
        {
            m_stamina += m_staminaRegenAmmount * Time.deltaTime;
            if (m_stamina > m_maxStamina)
            {
                m_stamina = m_maxStamina;
            }
        }
    }

    /// <summary>
    /// Ground state is refreshed first, so Move, the slope step and the jump and fall step all use
    /// this step's result. Move is skipped while stunned or busy with an attack, shot, heal or
    /// interaction, which leaves the velocity to physics and other code.
    /// </summary>
    private void UpdateMovements()
    {
        if (m_isDead)
            return;

        m_isGrounded = IsGrounded();
        if (m_isStunned == false && m_isAttacking == false && m_isHeavyAttack == false && m_isShooting == false && m_isHealing == false && m_isInteracting == false)
        {
            Move();
        }

        // Sprint ends as soon as stamina reaches 0, and CancelSprint lets regen start without the
        // usual wait.
        if (HasEnoughStamina() == false && m_isSprinting)
        {
            CancelSprint();
        }

        UpdateCurrentVelocity();
        UpdateRotation();
        UpdateJumpAndFall();
        UpdateCrouch();
    }

    /// <summary>
    /// Returns the raw direction in priority order: the stored roll direction during a dodge, then
    /// the stick when input is active and no destination is set, then the horizontal direction to
    /// the destination. It is zero when input is off and there is no destination, for example while
    /// stunned.
    /// </summary>
    private Vector3 GetDirectionInput()
    {
        if (m_isDodging)
        {
            return new Vector3(m_rollDirection.x, 0f, m_rollDirection.y);
        }

        if (m_playerInput.inputIsActive == true && m_destination == null)
        {
            return new Vector3(m_playerActions["Move"].ReadValue<Vector2>().x, 0f, m_playerActions["Move"].ReadValue<Vector2>().y);
        }

        if (m_destination != null)
        {
            // Only x and z are kept after normalizing in 3D, so a target above or below gives a
            // horizontal vector shorter than 1: a target 1 up and 1 ahead yields (0, 0.707,
            // 0.707), keeping 0.707.
            Vector3 dir = (m_destination.position - transform.position);
            dir = dir.normalized;
            return new Vector3(dir.x, 0f, dir.z);
        }

        return Vector3.zero;
    }

    private Vector3 GetRotatedInput()
    {
        if (m_playerInput.isActiveAndEnabled)
        {
            Vector3 input = new Vector3(m_playerActions["Move"].ReadValue<Vector2>().x, 0f, m_playerActions["Move"].ReadValue<Vector2>().y);
            Quaternion cameraRotation = Quaternion.Euler(0, m_camera.transform.eulerAngles.y, 0);
            return cameraRotation * input;
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Scales the direction by walk speed. On a ladder, forward and back input (z) becomes vertical
    /// motion and sideways input is dropped.
    /// </summary>
    private Vector3 ApplyBaseSpeed()
    {
        if (m_isOnLadder)
            return new Vector3(0, m_movementVector.z * m_walkSpeed, 0);

        return new Vector3(m_movementVector.x * m_walkSpeed, m_movementVector.y, m_movementVector.z * m_walkSpeed);
    }

    /// <summary>
    /// Turns stick input from camera space to world space using only the camera's yaw. Dodge and
    /// destination directions are already in world space, so they pass through unrotated.
    /// </summary>
    private Vector3 ApplyCameraRotation()
    {
        Vector3 cameraCorrectMovement;
        Quaternion cameraRotation = Quaternion.Euler(0, m_camera.transform.eulerAngles.y, 0);

        if (m_isDodging || m_destination != null)
            cameraCorrectMovement = m_movementVector;
        else
            cameraCorrectMovement = cameraRotation * m_movementVector;

        return cameraCorrectMovement;
    }

    /// <summary>
    /// Applies the state multiplier on top of the walk speed from ApplyBaseSpeed, so the factors
    /// multiply rather than replace: a full sprint input reaches m_walkSpeed × m_sprintSpeed.
    /// Precedence is dodge, then ladder, then sprint, then air; plain walking keeps factor 1.
    /// </summary>
    private Vector3 ApplySpeedChange()
    {
        Vector3 resultMovement = m_movementVector;
        if (m_isDodging)
        {
            resultMovement *= m_rollSpeed;
        }
        else
        {
            if (m_isOnLadder)
                resultMovement *= m_ladderSpeed;
            else if (m_isSprinting)
            {
                resultMovement *= m_sprintSpeed;
            }
            else if (m_isJumping || m_isFalling)
            {
                resultMovement *= m_airControlSpeed;
            }
        }

        return resultMovement;
    }

    /// <summary>
    /// Gravity is off on a ladder, so vertical input alone moves the player. In the air the
    /// rigidbody's own vertical speed is kept, letting gravity build up; on the ground the y from
    /// the slope projection is used.
    /// </summary>
    private float HandleGravity()
    {
        if (m_isOnLadder)
            m_rigidbody.useGravity = false;
        else
            m_rigidbody.useGravity = true;

        float yResult = m_movementVector.y;

        if (m_isGrounded == false && m_isOnLadder == false)
        {
            yResult = m_rigidbody.velocity.y;
        }
        return yResult;
    }

    /// <summary>
    /// Moving means any nonzero horizontal velocity, however small; vertical speed is ignored in
    /// both the flag and the speed value.
    /// </summary>
    private void UpdateCurrentVelocity()
    {
        if (new Vector2(m_rigidbody.velocity.x, m_rigidbody.velocity.z) != Vector2.zero)
        {
            m_isMoving = true;
        }
        else
        {
            m_isMoving = false;
        }

        m_currentVelocity = new Vector2(m_rigidbody.velocity.x, m_rigidbody.velocity.z).magnitude;
    }

    /// <summary>
    /// On the ground the computed vector replaces the velocity outright. In the air it is added as
    /// horizontal steering, and when the horizontal speed then exceeds m_maxAirMagnitude the
    /// velocity is rescaled and its vertical part restored.
    /// </summary>
    private void ApplyToRigidbody()
    {
        if (m_isJumping || m_isFalling)
        {
            m_movementVector.y = 0;
            m_rigidbody.velocity += m_movementVector;
            if (new Vector2(m_rigidbody.velocity.x, m_rigidbody.velocity.z).magnitude > m_maxAirMagnitude)
            {
                Vector3 newTotalMovement = m_rigidbody.velocity.normalized * m_maxAirMagnitude;
                newTotalMovement.y = m_rigidbody.velocity.y;
                m_rigidbody.velocity = newTotalMovement;
            }
        }
        else
        {
            m_rigidbody.velocity = m_movementVector;
        }
    }

    /// <summary>
    /// Each step reads the previous result through m_movementVector, so the order is part of the
    /// behaviour: for example, the slope projection works on a world-space vector already scaled by
    /// walk speed, and the state multiplier is applied after it.
    /// </summary>
    private void Move()
    {
        m_movementVector = GetDirectionInput();
        m_movementVector = ApplyBaseSpeed();
        m_movementVector = ApplyCameraRotation();
        m_movementVector = SlopeBehaviour();

        m_movementVector = ApplySpeedChange();
		m_movementVector.y = HandleGravity();

        ApplyToRigidbody();
    }

    void StepClimb()
    {
        RaycastHit hitLower;
        RaycastHit hitUpper;
        if (Physics.Raycast(stepRayLower.transform.position, transform.TransformDirection(Vector3.forward), out hitLower, 0.01f))
        {
            if (Physics.Raycast(stepRayUpper.transform.position, transform.TransformDirection(Vector3.forward), out hitUpper, 0.02f) == false && m_wasOnSlope == false)
            {
                transform.position = hitLower.point;
                transform.position += new Vector3(0f, stepHeight, 0f);
                SnapBackToGround();
            }
        }

    }
    #region Weapons

    /// <summary>
    /// The old instance is destroyed, the given weapon is cloned under the left hand point, and
    /// m_LWeapon then refers to the clone rather than the object passed in. Null empties the hand.
    /// Unlike SetRWeapon, this does not rebuild the stored-weapon display.
    /// </summary>
    public void SetLWeapon(Weapon _weapon)
    {
        if (m_LWeapon != null)
        {
            Destroy(m_LWeaponObject);
        }

        m_LWeapon = _weapon;
        if (m_LWeapon != null)
        {
            m_LWeaponObject = Instantiate(m_LWeapon, m_LSwordPoint).gameObject;
            m_LWeapon = m_LWeaponObject.GetComponent<Weapon>();
        }
    }

    /// <summary>
    /// Same as SetLWeapon for the right hand, followed by a rebuild of the weapons shown as stored
    /// on the body.
    /// </summary>
    public void SetRWeapon(Weapon _weapon)
    {
        if (m_RWeapon != null)
        {
            Destroy(m_RWeaponObject);
        }

        m_RWeapon = _weapon;
        if (m_RWeapon != null)
        {
            m_RWeaponObject = Instantiate(m_RWeapon, m_RSwordPoint).gameObject;
            m_RWeapon = m_RWeaponObject.GetComponent<Weapon>();
        }
        SetWeaponsOnPlayer();
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so childCount stays the same during the loop
    /// and indexing by i reaches every child.
    /// </summary>
    private void SetWeaponsOnPlayer()
    {
        foreach (Transform weaponPointTransform in m_storedWeaponsPoints)
        {
            for (int i = 0; i < weaponPointTransform.childCount; i++)
            {
                Destroy(weaponPointTransform.GetChild(i).gameObject);
            }
        }

        ManageStoredWeapons(Inventory.HotBarWeaponSide.LEFT);
        ManageStoredWeapons(Inventory.HotBarWeaponSide.RIGHT);
    }

    /// <summary>
    /// Shows the weapon this side would cycle to next as a stored model on the body. Starting after
    /// the side's current index, it walks forward with wrap-around to the first non-empty slot; if
    /// it comes back to the current index, nothing is shown. Example: size 3, index 2, slot 0 empty
    /// and slot 1 holding a sword gives 2 → 0 → 1, and the sword goes to the back point. Only
    /// swords and hammers have a stored point.
    /// </summary>
    private void ManageStoredWeapons(Inventory.HotBarWeaponSide side)
    {
        int sideIndex = 0;
        switch (side)
        {
            case Inventory.HotBarWeaponSide.LEFT: sideIndex = m_LWeaponIndex; break;
            case Inventory.HotBarWeaponSide.RIGHT: sideIndex = m_RWeaponIndex; break;
        }

        int newWeaponIndex = sideIndex;
        do
        {
            newWeaponIndex++;
            if (newWeaponIndex >= m_inventory.GetHotbarSize((int)side))
            {
                newWeaponIndex = 0;
            }
        } while (m_inventory.GetHotBarWeapon((int)side, newWeaponIndex) == null && newWeaponIndex != sideIndex);

        if (newWeaponIndex != sideIndex)
        {
            Weapon newWeapon = m_inventory.GetHotBarWeapon((int)side, newWeaponIndex);
            StoredWeaponParts weaponPart = StoredWeaponParts.NONE;
            switch (newWeapon.Type)
            {
                case WeaponType.Sword: weaponPart = StoredWeaponParts.BackRight; break;
                case WeaponType.Hammer: weaponPart = StoredWeaponParts.LegRight; break;
            }

            if (weaponPart != StoredWeaponParts.NONE)
            {
                // m_storedWeaponsPoints is indexed by the StoredWeaponParts value, so its
                // inspector order must follow that enum.
                Instantiate(newWeapon, m_storedWeaponsPoints[(int)weaponPart]);
            }


        }
    }

    #endregion

    /// <summary>
    /// A crouch still on when the player leaves the ground or starts a dodge is toggled off, which
    /// also swaps the active collider back.
    /// </summary>
    private void UpdateCrouch()
    {
        if (m_isCrouching)
        {
            if (m_isJumping || m_isFalling || m_isDodging)
            {
                Crouch();
            }
        }
    }

    #region Input Action Call Backs
    /// <summary>
    /// Attacks need some stamina left (any amount above 0) and are refused while dodging, airborne
    /// or busy with another action.
    /// </summary>
    private void OnAttackPerformed(InputAction.CallbackContext ctx)
    {
        if (HasEnoughStamina() == false)
        {
            return;
        }

        if (m_isDodging == false && m_isJumping == false && m_isFalling == false && m_isAttacking == false && m_isShooting == false && m_isHealing == false && m_isInteracting == false)
        {
            Attack();
        }
    }

    private void OnHeavyAttackPerformed(InputAction.CallbackContext ctx)
    {
        if (HasEnoughStamina() == false)
            return;

        if (m_isDodging == false && m_isJumping == false && m_isFalling == false && m_isAttacking == false && m_isShooting == false && m_isHealing == false && m_isInteracting == false)
        {
            HeavyAttack();
        }
    }

    /// <summary>
    /// Releasing the heavy attack button fixes the charge level and spends its stamina.
    /// </summary>
    private void OnHeavyAttackCanceled(InputAction.CallbackContext ctx)
    {
        if (m_isHeavyAttack == true)
        {
            FinishHeavyAttack();
        }
    }

    private void OnCrouchPressed(InputAction.CallbackContext ctx)
    {
        if (m_isJumping == false && m_isFalling == false && m_isAttacking == false && m_isHeavyAttack == false && m_isDodging == false && m_isInteracting == false)
        {
            Crouch();
        }
    }

    /// <summary>
    /// A jump is only queued here: PrepareToJump sets a flag for the animator, and the velocity is
    /// applied later when Jump is called.
    /// </summary>
    private void OnJumpPressed(InputAction.CallbackContext ctx)
    {
        if (m_isGrounded && HasEnoughStamina() && m_isDodging == false && m_isAttacking == false && m_isShooting == false && m_isHeavyAttack == false && m_isHealing == false && m_isInteracting == false)
        {
            PrepareToJump();
        }
    }

    /// <summary>
    /// A hold sprints; any other interaction counts as a tap and dodges. The dodge is refused while
    /// a jump is being prepared, while airborne or during another action.
    /// </summary>
    private void OnDodgeSprintPerformed(InputAction.CallbackContext ctx)
    {
        if (ctx.interaction is HoldInteraction)
        {
            Sprint();
            return;
        }

        if (m_prepareJump == false && m_isDodging == false && m_isJumping == false && m_isFalling == false && m_isAttacking == false && m_isHeavyAttack == false && m_isShooting == false && m_isHealing == false && m_isInteracting == false)
        {
            Dodge();
        }
    }

    private void OnSprintCanceled(InputAction.CallbackContext ctx)
    {
        CancelSprint();
    }

    /// <summary>
    /// Moves to the next non-empty left slot, wrapping around and trying at most one full lap.
    /// Example: size 3, index 0, slots 1 and 2 empty gives 1, 2, then back to 0. If every slot is
    /// empty, the lap ends at the start index and SetLWeapon receives null. Nothing happens with
    /// one slot or fewer.
    /// </summary>
    private void OnCycleLWeaponPerformed(InputAction.CallbackContext ctx)
    {
        if (!CanInteract())
            return;

        if (m_inventory.GetHotbarSize((int)Inventory.HotBarWeaponSide.LEFT) > 1)
        {
            int tries = 0;
            do
            {
                m_LWeaponIndex++;
                if (m_LWeaponIndex >= m_inventory.GetHotbarSize((int)Inventory.HotBarWeaponSide.LEFT))
                {
                    m_LWeaponIndex = 0;
                }
            } while (m_inventory.GetHotBarWeapon((int)Inventory.HotBarWeaponSide.LEFT, m_LWeaponIndex) == null && ++tries < m_inventory.GetHotbarSize((int)Inventory.HotBarWeaponSide.LEFT));
            SetLWeapon(m_inventory.GetHotBarWeapon((int)Inventory.HotBarWeaponSide.LEFT, m_LWeaponIndex));
        }
    }
    /// <summary>
    /// Same cycling as the left side; SetRWeapon also rebuilds the stored-weapon display.
    /// </summary>
    private void OnCycleRWeaponPerformed(InputAction.CallbackContext ctx)
    {
        if (!CanInteract())
            return;

        if (m_inventory.GetHotbarSize((int)Inventory.HotBarWeaponSide.RIGHT) > 1)
        {
            int tries = 0;
            do
            {
                m_RWeaponIndex++;
                if (m_RWeaponIndex >= m_inventory.GetHotbarSize((int)Inventory.HotBarWeaponSide.RIGHT))
                {
                    m_RWeaponIndex = 0;
                }
            } while (m_inventory.GetHotBarWeapon((int)Inventory.HotBarWeaponSide.RIGHT, m_RWeaponIndex) == null && ++tries < m_inventory.GetHotbarSize((int)Inventory.HotBarWeaponSide.RIGHT));
            SetRWeapon(m_inventory.GetHotBarWeapon((int)Inventory.HotBarWeaponSide.RIGHT, m_RWeaponIndex));
        }
    }

    /// <summary>
    /// Starts a heal only with at least one potion: the right-hand weapon is hidden and a stim is
    /// spawned in its place. The potion is consumed by Heal, and DropStim ends the heal; while
    /// m_isHealing is set, Move is skipped.
    /// </summary>
    private void OnUseObjectPerformed(InputAction.CallbackContext ctx)
    {
        if (m_isJumping || m_isFalling || m_prepareJump || m_isDodging || m_isDead || m_isAttacking || m_isHeavyAttack || m_isHealing || m_isInteracting)
            return;

        if (GetComponent<Inventory>().GetNbrPotions() > 0)
        {
            if (m_RWeapon != null)
            {
                m_RWeapon.gameObject.SetActive(false);
            }

            m_stimInHand = Instantiate(m_stimPrefab, m_RSwordPoint);

            m_isHealing = true;
            StopMoving();
        }
    }

    /// <summary>
    /// Shooting needs stamina, a Revolver in the left hand and ammo; this only enters the shooting
    /// state, and the shot itself happens in Shoot.
    /// </summary>
    private void OnShootPerformed(InputAction.CallbackContext ctx)
    {
        if (HasEnoughStamina() == false)
            return;

        if (m_isDodging || m_isJumping || m_isFalling || m_isAttacking || m_isHeavyAttack)
            return;

        if (!(m_LWeapon is Revolver))
            return;
        
        if (m_isHealing == false && m_isInteracting == false && (m_LWeapon as Revolver).HasEnoughAmmo())
        {
            StartShootingAnim();
        }
    }

    #endregion

    /// <summary>
    /// Only stops input; the stun and hit flags stay until EnableInputs.
    /// </summary>
    public void DisableInputs()
    {
        m_playerInput.DeactivateInput();
    }
    /// <summary>
    /// Re-enabling input also ends a stun and clears the one-hit guard, so TakeDamage can land
    /// again.
    /// </summary>
    public void EnableInputs()
    {
        m_playerInput.ActivateInput();
        m_alreadyHit = false;
        m_isStunned = false;
    }
    public void Heal()
    {
        GetComponent<Inventory>().UsePotion();
    }
    /// <summary>
    /// Releases the stim from the hand, enables its Stim component, shows the right-hand weapon
    /// again and ends the healing state. EverythingFalse also calls this when a heal is
    /// interrupted.
    /// </summary>
    public void DropStim()
    {
        if (m_stimInHand != null)
        {
            m_stimInHand.transform.parent = null;
            m_stimInHand.GetComponent<Stim>().enabled = true;
        }
        if (m_RWeapon != null)
        {
            m_RWeapon.gameObject.SetActive(true);
        }

        m_isHealing = false;

        m_stimInHand = null;
    }
    /// <summary>
    /// Starts charging: both attack flags are set, which blocks Move, and horizontal velocity is
    /// zeroed while vertical speed is kept.
    /// </summary>
    private void HeavyAttack()
    {
        m_isAttacking = true;
        m_isHeavyAttack = true;
        m_rigidbody.velocity = new Vector3(0, m_rigidbody.velocity.y, 0);

        UpdateCurrentVelocity();
    }

    /// <summary>
    /// The m_forceHeavyAttack guard makes the release count once per heavy attack; EndAttack clears
    /// it.
    /// </summary>
    private void FinishHeavyAttack()
    {
        if (m_forceHeavyAttack == false)
        {
            m_forceHeavyAttack = true;
            UseWeaponStamina(true);
            CalculateHeavyAttackAnimTime();
        }
    }

    /// <summary>
    /// Reads the clip playing on animator layer 2. During the charge loop the fraction of the
    /// current loop is used, and anything past halfway counts as full; the release clip counts as
    /// full; any other clip gives 0. The result never goes below 0.25. Examples: normalizedTime 1.3
    /// gives 0.3, 2.7 gives 1, and 0.1 gives 0.25.
    /// </summary>
    private void CalculateHeavyAttackAnimTime()
    {
        AnimatorClipInfo[] currentClipInfo = m_animator.GetCurrentAnimatorClipInfo(2);
        if (currentClipInfo[0].clip.name == "HAttackCharge")
        {
            AnimatorStateInfo currentAnimStateInfo = m_animator.GetCurrentAnimatorStateInfo(2);
            // normalizedTime % 1 gives the progress within the current loop of the charge clip. A
            // release in the second half counts as a full charge (1).
            m_heavyAttackPercentageCompletion = currentAnimStateInfo.normalizedTime % 1;
            if(m_heavyAttackPercentageCompletion > 0.5f)
            {
                m_heavyAttackPercentageCompletion = 1;
            }
        }
        else if (currentClipInfo[0].clip.name == "HAttack")
        {
            m_heavyAttackPercentageCompletion = 1;
        }
        else
        {
            m_heavyAttackPercentageCompletion = 0;
        }
        
        if(m_heavyAttackPercentageCompletion < 0.25f)
            m_heavyAttackPercentageCompletion = 0.25f;
    }

    /// <summary>
    /// Stops all motion and spends the right-hand weapon's normal attack stamina; with no right
    /// weapon, no stamina is used.
    /// </summary>
    private void Attack()
    {
        m_isAttacking = true;
        m_attackComboTimer = 0;
        StopMoving();

        UseWeaponStamina(false);
        UpdateCurrentVelocity();
    }

    private void UseWeaponStamina(bool heavyAttack)
    {
        if (m_RWeapon != null)
        {
            if (heavyAttack)
            {
                UseStamina(m_RWeapon.Stats.heavyAttackStaminaCost);
                return;
            }
            UseStamina(m_RWeapon.Stats.normalAttackStaminaCost);
        }
    }

    /// <summary>
    /// Toggles the crouch flag and swaps which of the two capsules is enabled; two calls restore
    /// the original state.
    /// </summary>
    private void Crouch()
    {
        m_isCrouching = !m_isCrouching;
        m_mainCollider.enabled = !m_mainCollider.enabled;
        m_crouchCollider.enabled = !m_crouchCollider.enabled;

    }

    private void PrepareToJump()
    {
        m_prepareJump = true;
    }

    /// <summary>
    /// Performs the jump queued by PrepareToJump. The air speed cap is captured before vertical
    /// speed changes. Vertical speed comes from v = sqrt(2gh): with the default height 4 and
    /// gravity -9.81, about 8.86 units per second. It also resets the grace-period counter and
    /// switches to the Jump hitbox.
    /// </summary>
    public void Jump()
    {
        m_prepareJump = false;
        Vector3 velocity = m_rigidbody.velocity;
        SetMaxAirMagnitude();
        velocity.y = Mathf.Sqrt(m_jumpHeight * -2f * Physics.gravity.y);
        m_rigidbody.velocity = velocity;
        m_isJumping = true;

        m_timeSinceJumping = 0f;
        UseStamina(m_jumpStaminaCost);

        SwitchToHitbox(HitboxPart.Jump);
    }

    /// <summary>
    /// Running at 6 units/s caps air speed at 6; jumping from a stand (below 0.1) uses
    /// m_inAirSpeedNoInitSpeed, 1 by default.
    /// </summary>
    private void SetMaxAirMagnitude()
    {
        m_maxAirMagnitude = new Vector2(m_rigidbody.velocity.x, m_rigidbody.velocity.z).magnitude;
        if (m_maxAirMagnitude < 0.1)
        {
            m_maxAirMagnitude = m_inAirSpeedNoInitSpeed;
        }
    }

    /// <summary>
    /// Leaves exactly one hitbox active: the one whose list index equals the enum value.
    /// </summary>
    private void SwitchToHitbox(HitboxPart hitboxPart)
    {
        m_currentHitboxPart = hitboxPart;
        for(int i = 0; i < m_playerHitboxes.Count; i++)
        {
            if (i == (int)hitboxPart)
            {
                m_playerHitboxes[i].EnableCollider();
            }
            else
            {
                m_playerHitboxes[i].DisableCollider();
            }
        }
    }
    /// <summary>
    /// Setting the regen timer to its cooldown makes regeneration start on the next frame instead
    /// of after the usual wait.
    /// </summary>
    private void CancelSprint()
    {
        m_isSprinting = false;
        m_staminaRegenTimer = m_staminaRegenCooldown;
    }

    private void Sprint()
    {
        if (HasEnoughStamina())
        {
            m_isSprinting = true;
        }
    }

    private void StartShootingAnim()
    {
        m_isShooting = true;
        StopMoving();

    }

    /// <summary>
    /// Spends the revolver's normal attack stamina and fires along the body's forward direction
    /// toward the current target, which may be null.
    /// </summary>
    public void Shoot()
    {
        Revolver r = m_LWeapon as Revolver;
        if (r != null)
        {
            UseStamina(r.Stats.normalAttackStaminaCost);
            r.Shoot(transform.forward, m_target);
        }
    }

    /// <summary>
    /// Clears the enemy manager's list of enemies already hit, so the next attack can hit them
    /// again.
    /// </summary>
    public void EndShooting()
    {
        m_isShooting = false;
        EnemyManager.instance.ResetHitEnemies();
    }

    /// <summary>
    /// The roll direction is the stick direction rotated by camera yaw. With no stick input the
    /// player rolls along their current facing, which is already in world space and so is not
    /// rotated. The result is stored as world x and z, which is why ApplyCameraRotation skips
    /// dodges; StartIFrame then disables the current hitbox.
    /// </summary>
    private void Dodge()
    {
        if (HasEnoughStamina())
        {
            UseStamina(m_dodgeStaminaCost);
            m_rollDirection = m_playerActions["Move"].ReadValue<Vector2>().normalized;
            Quaternion cameraRotation = Quaternion.Euler(0, m_camera.transform.eulerAngles.y, 0);
            bool hasDirection = true;
            if (m_rollDirection == Vector2.zero)
            {
                m_rollDirection = new Vector2(transform.forward.x, transform.forward.z);
                hasDirection = false;
            }

            Vector3 input;
            if (hasDirection)
            {
                input = cameraRotation * new Vector3(m_rollDirection.x, 0f, m_rollDirection.y);
            }
            else
            {
                input = new Vector3(m_rollDirection.x, 0f, m_rollDirection.y);
            }
            m_rollDirection = new Vector2(input.x, input.z);


            m_isDodging = true;
            StartIFrame();
        }
    }

    /// <summary>
    /// A player who was on a slope last step and is now off the ground without jumping or falling
    /// is snapped down, so walking off a slope edge does not launch them. On gentle slopes the
    /// vector is projected onto the ground plane to follow it. On slopes steeper than the limit, a
    /// downward y of 0.2 per degree is added before projecting (-10 at 50 degrees). Flat ground, or
    /// an angle exactly at the limit, leaves the vector unchanged.
    /// </summary>
    private Vector3 SlopeBehaviour()
    {
        Vector3 resultMovementVector = m_movementVector;

        if (m_isGrounded == false && m_wasOnSlope == true)
        {
            if(m_isJumping == false && m_isFalling == false)
            SnapBackToGround();
            m_wasOnSlope = false;
        }

        if (m_isGrounded == true)
        {
            Vector3 normal = m_groundedHit.normal;
            float groundAngle = Vector3.Angle(normal, transform.up);

            if (groundAngle < m_maxSlopeAngle && groundAngle != 0)
            {
                m_wasOnSlope = true;
                resultMovementVector = Vector3.ProjectOnPlane(resultMovementVector, normal);               
            }
            else if(groundAngle > m_maxSlopeAngle)
            {
                m_wasOnSlope = true;
                resultMovementVector.y = groundAngle * -0.2f;
                resultMovementVector = Vector3.ProjectOnPlane(resultMovementVector, normal);
            }
            else
            {
                m_wasOnSlope = false;
            }
        }
        return resultMovementVector;
    }


    /// <summary>
    /// Casts down from the collider's centre over half its height plus 0.5 and moves the player
    /// onto the first hit that is neither a trigger nor part of a Player. The ground state is
    /// refreshed right after, so later steps see it; with no such hit the position stays unchanged.
    /// </summary>
    public void SnapBackToGround()
    {
        float castDistance = m_mainCollider.bounds.extents.y + 0.5f;
        RaycastHit[] hitInfos = Physics.RaycastAll(transform.position + m_mainCollider.center, Vector3.down, castDistance);

        foreach (RaycastHit hit in hitInfos)
        {
            if (hit.collider.isTrigger == false && hit.collider.GetComponentInParent<Player>() == null)
            {
                transform.position = hit.point;
                m_isGrounded = IsGrounded();
                return;
            }
        }       
        return;
    }

    /// <summary>
    /// caller holds the calling method's name through CallerMemberName: "UpdateMovements" on the
    /// physics step, or "AnimStopJump" when a jump is ended from outside, which skips the snap to
    /// ground.
    /// </summary>
    private void UpdateJumpAndFall([CallerMemberName] string caller = null)
    {
        if (m_isJumping)
            m_timeSinceJumping += Time.fixedDeltaTime;

        // Leaving the ground without a jump or fall in progress, such as stepping off a small
        // ledge, first tries to snap down; if that finds ground, the airborne branch below is
        // skipped.
        if (m_isGrounded == false && m_isOnLadder == false && m_isJumping == false && m_isFalling == false && caller != "AnimStopJump")
        {
            SnapBackToGround();
        }

        // While airborne, sprint ends and the fall's start height is stored once. A jump ends only
        // when descending and past the grace period, and a fall begun without a jump gets its air
        // speed cap here. Any airborne player who is neither jumping nor dodging is falling and
        // uses the default hitbox.
        if (m_isGrounded == false && m_isOnLadder == false)
        {
            m_isSprinting = false;
            if (m_fallYStart == float.NegativeInfinity)
                m_fallYStart = transform.position.y;

            if (m_isJumping && m_rigidbody.velocity.y <= 0f && m_timeSinceJumping >= m_allowGroundedJumpTime)
            {
                m_isJumping = false;
            }
            else if (m_isJumping == false && m_isFalling == false)
            {
                SetMaxAirMagnitude();
            }
            
            if(m_isJumping == false && m_isDodging == false)
            {
                SwitchToHitbox(HitboxPart.Default);
                m_isFalling = true;
            }
        }
        else
        {
            // On landing, both air flags are cleared and fall damage applies if a start height was
            // recorded; that height is where the player left the ground, not the peak of a jump.
            m_isFalling = false;
            m_isJumping = false;

            if(m_fallYStart != float.NegativeInfinity)
            {
                HandleFallDamage();
            }
        }
    }

    /// <summary>
    /// The square root of the squared difference is the absolute height difference. Thresholds are
    /// checked in rising order and the highest one reached wins: 30%, 50% or 100% of max health,
    /// truncated to int. With 100 max health, a drop past the second threshold but short of the
    /// death height deals 50. Damage goes through TakeDamage, so it stuns like any hit and is
    /// ignored while the one-hit guard is set.
    /// </summary>
    private void HandleFallDamage()
    {
        float diff = Mathf.Sqrt((m_fallYStart - transform.position.y) * (m_fallYStart - transform.position.y));

        int damage = 0;

        if(diff >= m_fallDamageThresholds.m_minimumHeight)
        {
            damage = (int)(0.3f * m_maxHealthPoints);
        }

        if(diff >= m_fallDamageThresholds.m_secondThreshold)
        {
            damage = (int)(0.5f * m_maxHealthPoints);
        }

        if(diff >= m_fallDamageThresholds.m_deathHeight)
        {
            damage = (int)(m_maxHealthPoints);
        }

        if(damage > 0)
            TakeDamage(damage);

        m_fallYStart = float.NegativeInfinity;
    }

    /// <summary>
    /// In lock-on mode the body faces the target using yaw only, except while dodging or sprinting.
    /// Otherwise the body turns toward its velocity only while moving and not attacking, shooting
    /// or airborne, so it keeps its facing during those actions.
    /// </summary>
    private void UpdateRotation()
    {
        if (!m_isUsingFreecam && !m_isDodging && !m_isSprinting)
        {
           
            transform.LookAt(m_target);
            Quaternion rotation = transform.rotation;
            rotation = Quaternion.Euler(0, rotation.eulerAngles.y, 0);
            transform.rotation = rotation;
        }
        else
        {
            if (m_isMoving && !m_isAttacking && !m_isShooting && !m_isJumping && !m_isFalling && !m_isHeavyAttack)
            {
                Vector3 euler = Quaternion.LookRotation(m_rigidbody.velocity.normalized).eulerAngles;
                euler.x = 0;
                euler.z = 0;
                transform.rotation = Quaternion.Euler(euler);
            }
        }
    }

    public Quaternion GetModelRotation()
    {
        return m_modelRotation;
    }

    public void SetModelRotation(Quaternion value)
    {
        m_modelRotation = value;
    }

    /// <summary>
    /// Turns the displayed model toward the root at up to 720 degrees per second, so a 180 degree
    /// turn finishes in 0.25 s. The model transform is written every frame, so any other rotation
    /// applied to it is overwritten unless it goes through SetModelRotation.
    /// </summary>
    public void UpdateModelRotation()
    {
        if (transform.rotation != m_modelRotation)
        {
            m_modelRotationLerpFactor = 720 * Time.deltaTime;
            m_modelRotation = Quaternion.RotateTowards(m_modelRotation, transform.rotation, m_modelRotationLerpFactor);
        }
        else
        {
            m_modelRotationLerpFactor = 0;
        }
        m_modelTransform.rotation = m_modelRotation;
    }


    /// <summary>
    /// Sphere-casts down from the collider's centre with 90% of its radius, over a distance that
    /// lets the sphere reach m_isGroundedRaycastDistance past the capsule's bottom. Triggers and
    /// Player colliders are ignored, and every hit is ignored during the first
    /// m_allowGroundedJumpTime of a jump. The remaining hit closest to the player's position
    /// becomes m_groundedHit.
    /// </summary>
    private bool IsGrounded()
    {
        float radius = m_mainCollider.radius * 0.9f;
        float castDistance = m_mainCollider.bounds.extents.y - radius + m_isGroundedRaycastDistance;
  
        float closestDistPoint = -1f;
        RaycastHit closestPoint = new RaycastHit();
        RaycastHit[] hitInfos = Physics.SphereCastAll(transform.position + m_mainCollider.center, radius, Vector3.down, castDistance);

        for (int i = 0; i < hitInfos.Length; i++)
        {
            if (hitInfos[i].collider.isTrigger == false && hitInfos[i].collider.GetComponentInParent<Player>() == null)
            {
                if (!m_isJumping || (m_isJumping && m_timeSinceJumping >= m_allowGroundedJumpTime))
                {
                    float currPointDist = Vector3.Distance(transform.position, hitInfos[i].point);
                    if (closestDistPoint == -1 || currPointDist < closestDistPoint)
                    {
                        closestDistPoint = currPointDist;
                        closestPoint = hitInfos[i];
                    }
                }
            }
        }

        if (closestDistPoint != -1)
        {
            m_groundedHit = closestPoint;
            GetRealNormal();
            return true;
        }
        

        return false;
    }

    /// <summary>
    /// For mesh colliders, replaces the cast's normal with the normal of the hit triangle:
    /// triangleIndex * 3 is the first of its three vertex indices in the triangles array. The cross
    /// product of two edges is brought to world space, divided by the collider's scale and
    /// normalized. Other colliders keep the cast's normal and clear the cache.
    /// </summary>
    private void GetRealNormal()
    {
        if (m_groundedHit.collider is MeshCollider && m_groundedHit.triangleIndex != -1)
        {
            if((m_groundedHit.collider as MeshCollider) != m_currentMeshCollider || m_currentMeshCollider == null)
            {
                m_currentMeshCollider = m_groundedHit.collider as MeshCollider;

                m_colliderVertices = m_currentMeshCollider.sharedMesh.vertices;
                m_colliderTriangles = m_currentMeshCollider.sharedMesh.triangles;
            }

            Vector3 p0 = m_colliderVertices[m_colliderTriangles[(m_groundedHit.triangleIndex * 3) + 0]];
            Vector3 p1 = m_colliderVertices[m_colliderTriangles[(m_groundedHit.triangleIndex * 3) + 1]];
            Vector3 p2 = m_colliderVertices[m_colliderTriangles[(m_groundedHit.triangleIndex * 3) + 2]];
            Vector3 normal = Vector3.Cross(p1 - p0, p2 - p0);
            normal = m_groundedHit.collider.transform.TransformDirection(normal);
            normal.x = normal.x / m_groundedHit.collider.transform.localScale.x;
            normal.y = normal.y / m_groundedHit.collider.transform.localScale.y;
            normal.z = normal.z / m_groundedHit.collider.transform.localScale.z;

            m_groundedHit.normal = normal.normalized;
        }
        else
        {
            m_currentMeshCollider = null;
        }

    }

    private bool IsAgainstSomething()
    {
        Vector3 playerPos = transform.position;
        playerPos.y += m_mainCollider.center.y;
        Vector3 playerMovement = m_rigidbody.velocity.normalized;
        playerMovement.y = 0;
        playerPos.x += playerMovement.x * m_mainCollider.radius;
        playerPos.z += playerMovement.z * m_mainCollider.radius;

        RaycastHit hitInfo;
        if (Physics.Raycast(playerPos, playerMovement, out hitInfo, m_isGroundedRaycastDistance))
        {
            if (hitInfo.collider.isTrigger == false)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Left hand first, then right; either entry may be null.
    /// </summary>
    public Weapon[] GetCurrentWeapons()
    {
        return new Weapon[] { m_LWeapon, m_RWeapon };
    }

    public void StopMoving()
    {
        m_rigidbody.velocity = Vector3.zero;
    }

    /// <summary>
    /// Disables the hitbox of the current part so hits do not register; EndIFrame re-enables the
    /// hitbox of whatever part is current then.
    /// </summary>
    public void StartIFrame()
    {
        m_playerHitboxes[(int)m_currentHitboxPart].DisableCollider();
    }

    public void EndIFrame()
    {
        m_playerHitboxes[(int)m_currentHitboxPart].EnableCollider();
    }

    /// <summary>
    /// Takes maximum health and stamina from PlayerLV and refills both to the new maximums; without
    /// a PlayerLV instance, the current values are kept.
    /// </summary>
    public void UpdateMaxValues()
    {
        if (PlayerLV.instance == null)
        {

            print("no player lv found ");
            return;
        }
        m_maxHealthPoints = PlayerLV.instance.GetVitality();
        m_maxStamina = PlayerLV.instance.GetEndurance();
        m_stamina = m_maxStamina;
        m_healthPoints = m_maxHealthPoints;
    }

    /// <summary>
    /// The velocity parameters are the normalized velocity in the player's local space, so they
    /// carry direction only; speed goes through "Forward Velocity".
    /// </summary>
    private void UpdateAnimationValues()
    {
        int numberOfWeapons = 0;
        Vector3 movementLocal = transform.InverseTransformDirection(m_rigidbody.velocity).normalized;

        m_animator.SetBool("Freecam", m_isUsingFreecam);
        m_animator.SetBool("Moving", m_isMoving);
        m_animator.SetFloat("Velocity X", movementLocal.x);
        m_animator.SetFloat("Velocity Y", movementLocal.y);
        m_animator.SetFloat("Velocity Z", movementLocal.z);
        m_animator.SetFloat("Forward Velocity", m_currentVelocity);
        m_animator.SetBool("Jumping", m_isJumping);
        m_animator.SetBool("Falling", m_isFalling);
        m_animator.SetBool("Dodging", m_isDodging);
        m_animator.SetFloat("RollAnimSpeed", m_rollAnimSpeed);
        m_animator.SetBool("Attacking", m_isAttacking);
        m_animator.SetBool("HeavyAttack", m_isHeavyAttack);
        m_animator.SetBool("ForceHeavyAttack", m_forceHeavyAttack);
        m_animator.SetInteger("AttackIndex", m_attackIndex);
        m_animator.SetBool("Stunned", m_isStunned);
        m_animator.SetBool("Dead", m_isDead);
        m_animator.SetBool("PrepareJump", m_prepareJump);
        m_animator.SetBool("Sprinting", m_isSprinting);
        m_animator.SetBool("Shooting", m_isShooting);
        m_animator.SetBool("Healing", m_isHealing);
        m_animator.SetBool("Interacting", m_isInteracting);

        m_animator.SetFloat("WalkAnimSpeed",GetMoveSpeedAnim());
         

        if (m_RWeapon != null)
        {
            numberOfWeapons++;
        }
        if (m_LWeapon != null)
        {
            numberOfWeapons++;
        }

        // With no weapon, layer 1 gets full weight and the method returns before writing
        // WeaponType. With one or two weapons, layer 2 is used and WeaponType comes from the right
        // hand first.
        int weaponsType = -1;
        switch (numberOfWeapons)
        {
            case 0:
                {
                    m_animator.SetLayerWeight(2, 0);
                    m_animator.SetLayerWeight(1, 1);
                    return;
                }
            case 1:
            case 2:
                {
                    m_animator.SetLayerWeight(2, 1);
                    m_animator.SetLayerWeight(1, 0);
                    weaponsType = GetWeaponsType();
                    break;
                }
        }

        m_animator.SetInteger("WeaponType", weaponsType);
    }

    

    private int GetWeaponsType()
    {
        if (m_RWeapon != null)
        {
            return (int)m_RWeapon.Type;
        }
        if (m_LWeapon != null)
        {
            return (int)m_LWeapon.Type;
        }
        return -1;
    }

    // METHODS FOR ANIMATION EVENTS

    public void EndRoll()
    {
        m_isDodging = false;
    }

    /// <summary>
    /// Ends a normal or heavy attack and advances the combo; the index wraps to 0 when it reaches
    /// the weapon's combo length, so with AttackCombo 3 it runs 0, 1, 2, 0. The enemy hit list is
    /// cleared so the next swing can hit the same enemies.
    /// </summary>
    public void EndAttack()
    {
        if (m_isAttacking == false)
        {
            return;
        }

        m_isAttacking = false;
        m_isHeavyAttack = false;
        m_forceHeavyAttack = false;
        m_attackIndex++;
        if (m_isHeavyAttack == false && m_attackIndex == GetMaxAttackCombo())
        {
            m_attackIndex = 0;
        }
        EnemyManager.instance.ResetHitEnemies();
    }

    /// <summary>
    /// Combo length comes from the right weapon, else the left. With no weapon it is 0, so the wrap
    /// in EndAttack never matches and only the combo timer resets the index.
    /// </summary>
    private int GetMaxAttackCombo()
    {
        int index = 0;
        if (m_RWeapon != null)
        {
            index = m_RWeapon.AttackCombo;
        }
        else if (m_LWeapon != null)
        {
            index = m_LWeapon.AttackCombo;
        }
        return index;
    }

    public bool IsMoving()
    {
        return m_isMoving;
    }

    public void SetIsUsingFreecam(bool value)
    {
        m_isUsingFreecam = value;
    }

    /// <summary>
    /// Hides the enemy UI found under the old target's parent and shows the one under the new
    /// target's parent; m_target.parent is dereferenced, so targets need a parent transform.
    /// </summary>
    public void SetTarget(Transform target)
    {
        if (m_target != null)
        {
            EnemyUI targetUI = m_target.parent.GetComponentInChildren<EnemyUI>();
            if (targetUI != null)
            {
                targetUI.DeactivateUI();
            }
        }

        m_target = target;
        if (m_target != null)
        {
            EnemyUI targetUI = m_target.parent.GetComponentInChildren<EnemyUI>();
            if (targetUI != null)
            {
                targetUI.ActivateUI();
            }
        }
    }

    /// <summary>
    /// Plays the swing sound for the current combo step and turns on only the right weapon's
    /// hitbox.
    /// </summary>
    public void EnableWeaponsHitboxes()
    {
        if (m_RWeapon != null)
        {
            m_playerSound.PlaySwordSound(m_attackIndex);
            m_RWeapon.EnableHitbox();
        }
    }
    public void DisableWeaponsHitboxes()
    {
        if (m_RWeapon != null)
        {
            m_RWeapon.DisableHitbox();
        }
    }

    public void EnableMouseCursor()
    {
        Cursor.lockState = CursorLockMode.None;
    }

    public void DisableMouseCursor()
    {
        Cursor.lockState = CursorLockMode.Locked;
    }

    /// <summary>
    /// Damage lands at most once per stun, because m_alreadyHit stays set until EnableInputs.
    /// Health may go below 0, and death is detected by CheckDeath on the next Update.
    /// </summary>
    public void TakeDamage(int _value)
    {
        if (m_alreadyHit == false && m_isDead == false)
        {
            m_playerSound.PlayerGetHit();
            m_healthPoints -= _value;
            StartStun();
            m_alreadyHit = true;
        }
    }

    /// <summary>
    /// EverythingFalse also clears m_isStunned, so the stun flag must be set after it.
    /// </summary>
    private void StartStun()
    {
        DisableInputs();
        m_rigidbody.velocity = new Vector3(0, m_rigidbody.velocity.y, 0);
        EverythingFalse();
        m_isStunned = true;
        m_softLockSecurityTimer = 0;
    }

    /// <summary>
    /// Clears every action state; an interrupted heal drops the stim, and an interrupted
    /// interaction shows the weapon again. The prepare-jump, ladder and destination state are left
    /// untouched.
    /// </summary>
    private void EverythingFalse()
    {
        m_isMoving = false;
        m_isAttacking = false;
        m_isHeavyAttack = false;
        m_isDodging = false;
        m_isJumping = false;
        m_isFalling = false;
        m_isCrouching = false;
        m_isSprinting = false;
        m_isStunned = false;
        m_isShooting = false;

        if (m_isHealing)
        {
            DropStim();
        }

        if (m_isInteracting)
        {
            StopInteractAnim();
        }
        DisableWeaponsHitboxes();
    }

    public bool IsDead()
    {
        if (m_healthPoints <= 0)
        {
            return true;
        }
        return false;
    }

    public float GetHealthPourcentage()
    {
        return m_healthPoints / m_maxHealthPoints;
    }

    public float GetStaminaPourcentage()
    {
        return m_stamina / m_maxStamina;
    }

    /// <summary>
    /// Any stamina above 0 allows an action even if it costs more; UseStamina then clamps at 0.
    /// </summary>
    private bool HasEnoughStamina()
    {
        return (m_stamina > 0);
    }

    /// <summary>
    /// Every spend restarts the regen delay.
    /// </summary>
    private void UseStamina(float cost)
    {
        m_staminaRegenTimer = 0;
        m_stamina -= cost;
        if (m_stamina < 0)
        {
            m_stamina = 0;
        }
    }

    public void RestoreHP(float amount)
    {
        if (amount <= 0) return;

        m_healthPoints += amount;
        if (m_healthPoints > m_maxHealthPoints)
        {
            m_healthPoints = m_maxHealthPoints;
        }

    }

    /// <summary>
    /// Interaction needs the player grounded and free of every action; weapon cycling uses the same
    /// check.
    /// </summary>
    public bool CanInteract()
    {
        return !m_isDodging && m_isGrounded && !m_isDead && !m_isAttacking && !m_isHeavyAttack && !m_isShooting && !m_isHealing && !m_isInteracting;
    }

    public bool IsAttacking()
    {
        return m_isAttacking || m_isHeavyAttack;
    }

    public InputAction GetMoveAction()
    {
        return m_playerActions["Move"];
    }

    public void SendDeathEvent()
    {
        GameEvent.GetInstance().playerDeathEvent?.Invoke();
    }

    /// <summary>
    /// Toggles, so entry and exit calls must alternate.
    /// </summary>
    public void EnterExitLadder()
    {
        m_isOnLadder = !m_isOnLadder;
    }

    /// <summary>
    /// Faces the target with yaw only and copies the rotation into the Rigidbody so physics does
    /// not restore the old one.
    /// </summary>
    public void RotateTowards(Transform _target)
    {
        transform.LookAt(_target);
        transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0);
        m_rigidbody.rotation = transform.rotation;
    }

    public void RotateTowards(Quaternion _targetRotation)
    {
        transform.rotation = _targetRotation;
        transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0);
        m_rigidbody.rotation = transform.rotation;
    }

    public void SetDestination(Transform _destination)
    {
        m_destination = _destination;
    }

    public bool HasDestination()
    {
        return m_destination != null;
    }

    /// <summary>
    /// Health becomes exactly 0, which IsDead treats as dead; CheckDeath does the rest.
    /// </summary>
    public void Kill()
    {
        m_healthPoints -= m_healthPoints;
    }

    /// <summary>
    /// Ends a jump early and reruns the jump and fall update at once; the caller name stops it
    /// snapping to the ground.
    /// </summary>
    public void AnimStopJump()
    {
        m_isJumping = false;
        UpdateJumpAndFall();
    }

    /// <summary>
    /// Rebuilds both hand weapons from the current hotbar indices.
    /// </summary>
    public void RefreshHotbarWeapons()
    {
        SetLWeapon(m_inventory.GetHotBarWeapon((int)Inventory.HotBarWeaponSide.LEFT, m_LWeaponIndex));
        SetRWeapon(m_inventory.GetHotBarWeapon((int)Inventory.HotBarWeaponSide.RIGHT, m_RWeaponIndex));
    }

    public void ReloadGun()
    {
        if(m_LWeapon!= null)
        {
            Revolver r = m_LWeapon as Revolver;
            r.ReloadAmmo();
        }
    }

    /// <summary>
    /// Animation speed follows stick deflection with a floor of 0.5: a deflection of 0.3 plays at
    /// 0.5, and 0.8 plays at 0.8.
    /// </summary>
    float GetMoveSpeedAnim()
    {
        float magnitude = m_playerActions["Move"].ReadValue<Vector2>().magnitude;
        if(magnitude <= 0.5f )
        {
            magnitude = 0.5f;
        }
        return magnitude;
    }

    /// <summary>
    /// Replaces the whole velocity, vertical part included.
    /// </summary>
    public void GoForwardAttack(float speed)
    {
        m_rigidbody.velocity = speed * transform.forward;
    }

    public Vector3 GetCenterOfCollider()
    {
        return m_mainCollider.center;
    }

    public float GetColliderRadius()
    {
        return m_mainCollider.radius;
    }
    /// <summary>
    /// Hides the right-hand weapon; m_isInteracting blocks Move and most input until
    /// StopInteractAnim.
    /// </summary>
    public void StartInteractAnim()
    {
        m_isInteracting = true;
        if (m_RWeapon != null)
        {
            m_RWeapon.gameObject.SetActive(false);
        }
    }
    public void StopInteractAnim()
    {
        m_isInteracting = false;
        if (m_RWeapon != null)
        {
            m_RWeapon.gameObject.SetActive(true);
        }
    }
}
