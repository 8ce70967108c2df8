/*
 * Drives a two-phase boss enemy as a per-frame state machine: Update picks up phase changes,
 * player lookup and death, then StateBoss dispatches on actionTypes to the chase, turn-around,
 * retreat, attack-choice, attack, phase-change and death routines. Attack picks are kept in the
 * attacks flag array and cleared as each attack starts or ends, so the next choice can begin. The
 * public animation-event methods switch attack hit colliders, trail renderers, the shock-wave
 * collider and camera look-at targets on and off as clips play. Respawn resets go through
 * ReloadBoss, and the victory screen is followed by a delayed scene load.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
public class Boss : MonoBehaviour, IEnemy
{
    //external
    [SerializeField]
    public BossDoor BossDoor;
    [SerializeField]
    public CampFire BossCampFire;
    [SerializeField]
    Transform player;
    [SerializeField]
    private int detectionRange = 25;
    [SerializeField]
    public int life;
    [SerializeField]
    public int maxLife = 400;
    public bool dead = false;
    [SerializeField]
    float distanceCombo;
    [SerializeField]
    bool playerAttack;
    [SerializeField]
    statsLv statsLv;
    [SerializeField]
    SerreShockWave serreShockWave;
    [SerializeField]
    ParticleSystem particleSystemDeath;
    [SerializeField]
    public ParticleSystem simpleBloodParticle;
    [SerializeField]
    public List<ParticleSystem> BloodParticle;

    public string entityName = "Oswald";

    //internal
    bool changeState = false;
    public int bossPhase = 1;
    /// <summary>
    /// One flag per attack, indexed by the AttackTypes values Basic (0), Jump (1) and Combo (2);
    /// StateBoss runs the first set flag in that order.
    /// </summary>
    bool[] attacks = new bool[3];
    public bool choiceAttack = true;
    public bool protectPhase;
    public bool isDetected = false;

    enum Actionning
    {
        Jump, Fall, Combo, Attack, Retreat, Move, None, Stand, Dead, ChooseAttack, ChangePhase,
    }
    enum AttackTypes
    {
        Basic, Jump, Combo, Basic_Combo, Basic_Combo2, Jump2, Count, Attack, None,
    }
    enum JumpStateAttack
    {
        None, Jump, Fall
    }
    Actionning actionTypes = Actionning.Stand;
    /// <summary>
    /// Starts as None (value 8), which no roll of 0 to 2 can equal, so the first attack pick is
    /// never rerolled.
    /// </summary>
    AttackTypes previousActtackTypes = AttackTypes.None;
    JumpStateAttack jumpStateAttack = JumpStateAttack.None;
    /// <summary>
    /// Seconds chooseAttackTimer must exceed before an attack is rolled.
    /// </summary>
    float attackRate = 0.3f;
    float chooseAttackTimer;
    float deadTimer;
    [SerializeField]
    float dodgeTime;
    float time4ChangeAttack = 7;
    float timeRetreat = 2;
    float endJumpTimer;
    NavMeshAgent agent;
    Animator anim;
    [SerializeField]
    BoxCollider bodyColliderPhase1;
    [SerializeField]
    BoxCollider bodyColliderPhase2;
    [SerializeField]
    CapsuleCollider crushingColliderP2;
    [SerializeField]
    public List<CapsuleCollider> BodyCollider;
    [SerializeField]
    List<CapsuleCollider> collidersBasicAttackP1;
    [SerializeField]
    List<CapsuleCollider> collidersJumpAttackP1;
    [SerializeField]
    List<CapsuleCollider> collidersComboAttackP1;
    [SerializeField]
    List<GameObject> trailsEffectBasicAttackP1;
    [SerializeField]
    List<GameObject> trailsEffectJumpAttackP1;
    [SerializeField]
    List<GameObject> trailsEffectComboAttackP1;
    [SerializeField]
    List<CapsuleCollider> collidersBasicAttackP2;
    [SerializeField]
    List<CapsuleCollider> collidersJumpAttackP2;
    [SerializeField]
    List<CapsuleCollider> collidersComboAttackP2;
    [SerializeField]
    List<GameObject> trailsEffectBasicAttackP2;
    [SerializeField]
    List<GameObject> trailsEffectJumpAttackP2;
    [SerializeField]
    List<GameObject> trailsEffectComboAttackP2;
    [SerializeField]
    BoxCollider WaveCollider;
    [SerializeField]
    Transform bodyTransform;
    [SerializeField]
    Transform firstPhaseLookAtCenter;
    [SerializeField]
    Transform secondPhaseLookAtCenter;
    [SerializeField]
    Transform JumpLookAtCenter;
    [SerializeField]
    GameObject Victory;

    [SerializeField]
    float powerEjection;
    [SerializeField]
    float speedTurnAround;
    [SerializeField]
    float timeTurnAround;
    [SerializeField]
    GameObject shockWaveParticle;


    /// <summary>
    /// Yaw-only rotation applied to bodyTransform, eased toward the root's facing by
    /// LookAtToPlayer.
    /// </summary>
    Quaternion bodyRotation;
    /// <summary>
    /// Life threshold for phase 2; Update forces the ChangePhase state once life drops to or below
    /// it while bossPhase is 1.
    /// </summary>
    int life4ChangeState;
    Vector3 lastPos;
    Vector3 startPos;
    Vector3 endRetreatPos;
    public bool isLookAtToPlayer;
    bool isTurnAround;

    bool isTurnLeft = true;
    float timeToTurnAround = 2;
    bool CanJump = false;
    bool isInvincible;

    /// <summary>
    /// Tracks which one-time cleanup is still pending: true means the phase-change cleanup has not
    /// run, and false means the death cleanup has not run; each cleanup flips it.
    /// </summary>
    bool isDisableAllAttColliders = true;
    bool isTouchPlayer;

    bool isFinished = false;
    float timerVictory = 0;
    float timerVictoryLimit = 13;
    private void Start()
    {
        timerVictory = 0;
        isFinished = false;
        isTouchPlayer = false;
        //Getter
        agent = GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();

        // The serialized 400 is only a default; the level stats replace it at startup.
        maxLife = (int)statsLv.GetLife();
        life = maxLife;
        // Integer division, so an odd maximum rounds down: 401 life gives a threshold of 200.
        life4ChangeState = life / 2;
        startPos = gameObject.transform.position;
        BodyCollider = GetComponentsInChildren<CapsuleCollider>().ToList();
        // Registers ReloadBoss with the enemy manager so the boss can be reset on respawn.
        EnemyManager.instance.AddRespawn(ReloadBoss);

        // Runs after life and startPos are set, so whatever the load changes on this boss is not
        // overwritten by those lines; the lines after it only set look, turn and collider state.
        SaveManager.instance.LoadBossDeath(this);

        isLookAtToPlayer = false;
        isDisableAllAttColliders = true;
        isTurnLeft = true;
        timeTurnAround = 2f;
        timeToTurnAround = timeTurnAround;
        isTurnAround = false;
        // All hit colliders and trails start off; animation events switch them on per attack.
        DisableAllAttckCollider();
        DisableAllAttackEffect();
    }

    /// <summary>
    /// Puts the boss back in its idle phase-1 state at full life, with the phase-1 body collider
    /// and look-at center, waiting in Stand until activated again.
    /// </summary>
    public void ReloadBoss()
    {
        // Half of maxLife, as in Start, whatever life the boss had when reloaded.
        life4ChangeState = maxLife / 2;
        choiceAttack = false;
        changeState = false;
        protectPhase = false;
        isDetected = false;
        actionTypes = Actionning.Stand;
        previousActtackTypes = AttackTypes.None;
        chooseAttackTimer = 0;
        attackRate = 0.3f;
        deadTimer = 0;
        endJumpTimer = 0;
        time4ChangeAttack = 7;
        CanJump = false;
        life = maxLife;
        dead = false;
        bossPhase = 1;
        bodyColliderPhase1.enabled = true;
        bodyColliderPhase2.enabled = false;
        GetComponent<EnemyLookAtCenter>().ChangeLookAtCenter(firstPhaseLookAtCenter);
        isLookAtToPlayer = false;
        timeTurnAround = 2.5f;
        timeToTurnAround = timeTurnAround;
        isTurnAround = false;
    }
    public int GetMaxLife()
    {
        return maxLife;
    }
    public int GetLife()
    {
        return life;
    }
    public bool GetPlayerIsDetected()
    {
        return false;
    }
    #region Is Invincible Management
    /// <summary>
    /// Toggles protectPhase: the first call clears the ChangeState animator flag, the next sends
    /// the boss back to chasing.
    /// </summary>
    public void Protect()
    {

        if (!protectPhase)
        {
            protectPhase = true;

            anim.SetBool("ChangeState", false);
        }
        else
        {
            protectPhase = false;

            actionTypes = Actionning.Move;
        }

    }
    #endregion

    #region States functions 
    void DetectedPlayer()
    {
        if (Vector3.Distance(transform.position, player.position) < detectionRange)
        {
            isDetected = true;
            actionTypes = Actionning.Move;
        }
    }

    /// <summary>
    /// Chases the player until within 3 units, then hands over to attack selection through the None
    /// state; while a turn-around is active it orbits instead of chasing.
    /// </summary>
    void Move()
    {
        if (isTurnAround)
        {
            TurnAround();
        }
        else
        {
            if (Vector3.Distance(transform.position, player.position) > 3)
            {
                agent.isStopped = false;
                agent.SetDestination(player.position);
            }
            else if (Vector3.Distance(transform.position, player.position) <= 3)
            {
                actionTypes = Actionning.None;
            }
        }

    }
    /// <summary>
    /// Orbits the player for timeTurnAround seconds, then returns to attack selection.
    /// </summary>
    void TurnAround()
    {
        agent.isStopped = false;
        timeToTurnAround -= Time.deltaTime;
        agent.ResetPath();
        // If the player moves farther than 5 units away, the orbit ends, but actionTypes stays
        // Move so the next frames chase instead; the rotation below still applies on this frame.
        if (Vector3.Distance(player.transform.position, transform.position) > 5)
        {
            timeToTurnAround = timeTurnAround;
            isTurnAround = false;
            anim.SetBool("IsTurnAround", false);
            anim.SetFloat("Velocity", 1);
        }

        // Degrees per frame are speedTurnAround times frame time times agent speed; the sign picks
        // the side, positive when turning left.
        if (isTurnLeft)
            transform.RotateAround(player.transform.position, (Vector3.up), speedTurnAround * Time.deltaTime * agent.speed);
        else
            transform.RotateAround(player.transform.position, (Vector3.up), -speedTurnAround * Time.deltaTime * agent.speed);

        if (timeToTurnAround <= 0)
        {
            actionTypes = Actionning.None;
            timeToTurnAround = timeTurnAround;
            isTurnAround = false;
            anim.SetBool("IsTurnAround", false);
        }
    }
    /// <summary>
    /// Raises the ChangeState animator flag once, and sinks the agent's base offset toward 0 every
    /// frame while in this state.
    /// </summary>
    void ChangeState()
    {
        if (life <= life4ChangeState && !changeState)
        {
            anim.SetBool("ChangeState", true);
            changeState = true;
        }

        // The offset falls 10 units per second and is clamped at 0; an offset of 2 reaches the
        // ground in 0.2 seconds.
        if (agent.baseOffset > 0)
            agent.baseOffset -= 5 * (Time.deltaTime * 2);
        if (agent.baseOffset < 0)
            agent.baseOffset = 0;
    }
    /// <summary>
    /// Switches to phase 2: swaps body colliders and look-at centers, cancels any jump or
    /// turn-around in progress, turns off every phase-1 hit collider and trail, and resumes
    /// chasing.
    /// </summary>
    public void Init2ndPhase()
    {

        anim.SetBool("ChangeState", false);
        // Setting phase 2 is what stops Update from forcing the ChangePhase state every frame.
        bossPhase = 2;
        agent.isStopped = false;
        agent.ResetPath();
        CanJump = false;
        // A jump left flagged would resume in phase 2.
        attacks[(int)AttackTypes.Jump] = false;
        jumpStateAttack = JumpStateAttack.None;
        actionTypes = Actionning.Move;

        GetComponent<EnemyLookAtCenter>().ChangeLookAtCenter(secondPhaseLookAtCenter);
        Camera.main.GetComponentInChildren<PlayerCamera>().ChangeLookAt(GetComponent<EnemyLookAtCenter>().GetLookAtCenter());
        bodyColliderPhase1.enabled = false;
        bodyColliderPhase2.enabled = true;

        isTurnAround = false;
        anim.SetBool("IsTurnAround", false);
        anim.SetBool("IsRetreat", false);
        timeTurnAround = 2.5f;
        timeToTurnAround = timeTurnAround;

        for (int i = 0; i < collidersBasicAttackP1.Count; i++)
        {
            collidersBasicAttackP1[i].enabled = false;
        }

        for (int i = 0; i < collidersJumpAttackP1.Count; i++)
        {
            collidersJumpAttackP1[i].enabled = false;
        }

        for (int i = 0; i < collidersComboAttackP1.Count; i++)
        {
            collidersComboAttackP1[i].enabled = false;
        }

        for (int i = 0; i < trailsEffectBasicAttackP1.Count; i++)
        {
            trailsEffectBasicAttackP1[i].GetComponent<TrailRenderer>().enabled = false;
        }

        for (int i = 0; i < trailsEffectJumpAttackP1.Count; i++)
        {
            trailsEffectJumpAttackP1[i].GetComponent<TrailRenderer>().enabled = false;
        }

        for (int i = 0; i < trailsEffectComboAttackP1.Count; i++)
        {
            trailsEffectComboAttackP1[i].GetComponent<TrailRenderer>().enabled = false;
        }

    }
    #endregion

    #region Amination Events 
    /// <summary>
    /// The Init, Active and Disable methods below switch a group of hit colliders and their trail
    /// renderers together, so damage and the visible swing match the clip timing.
    /// </summary>
    public void InitBasicAttackP1()
    {
        for (int i = 0; i < collidersBasicAttackP1.Count; i++)
        {
            collidersBasicAttackP1[i].enabled = true;
        }

        for (int i = 0; i < trailsEffectBasicAttackP1.Count; i++)
        {
            trailsEffectBasicAttackP1[i].GetComponent<TrailRenderer>().enabled = true;
        }
    }
    public void ActiveJumpAttackCollidersP1()
    {
        for (int i = 0; i < collidersJumpAttackP1.Count; i++)
        {
            collidersJumpAttackP1[i].enabled = true;
        }

        for (int i = 0; i < trailsEffectJumpAttackP1.Count; i++)
        {
            trailsEffectJumpAttackP1[i].GetComponent<TrailRenderer>().enabled = true;
        }
    }

    public void InitComboAttackCollidersP1()
    {
        for (int i = 0; i < collidersComboAttackP1.Count; i++)
        {
            collidersComboAttackP1[i].enabled = true;
        }

        for (int i = 0; i < trailsEffectComboAttackP1.Count; i++)
        {
            trailsEffectComboAttackP1[i].GetComponent<TrailRenderer>().enabled = true;
        }
    }
    /// <summary>
    /// Closes the phase-1 basic attack: hit colliders and trails off, the agent free to move, and
    /// the Basic flag cleared so AttackChoose can start a new pick.
    /// </summary>
    public void EndBasicAttack()
    {
        agent.isStopped = false;
        //first phase
        for (int i = 0; i < collidersBasicAttackP1.Count; i++)
        {
            collidersBasicAttackP1[i].enabled = false;
        }

        for (int i = 0; i < trailsEffectBasicAttackP1.Count; i++)
        {
            trailsEffectBasicAttackP1[i].GetComponent<TrailRenderer>().enabled = false;
        }
        attacks[(int)AttackTypes.Basic] = false;


    }
    /// <summary>
    /// When the player is within 5 units, picks one of retreat, orbit left or orbit right at
    /// random, with equal odds; otherwise it resumes the chase.
    /// </summary>
    void ChooseMove()
    {
        if (Vector3.Distance(transform.position, player.position) <= 5)
        {
            switch (Random.Range(0, 3))
            {
                case 0:
                    // Saved facing; Retreat walks toward the position one unit behind the boss
                    // along it.
                    endRetreatPos = transform.forward;
                    actionTypes = Actionning.Retreat;
                    break;
                case 1:
                    actionTypes = Actionning.Move;
                    anim.SetTrigger("MoveLeft");
                    anim.SetBool("IsTurnAround", true);
                    isTurnAround = true;
                    isTurnLeft = true;
                    break;
                case 2:
                    actionTypes = Actionning.Move;
                    anim.SetTrigger("MoveRight");
                    anim.SetBool("IsTurnAround", true);
                    isTurnAround = true;
                    isTurnLeft = false;
                    break;
                default:
                    Debug.Log("ERROR in Boss.cs in EndBasicAttack");
                    break;

            }
        }
        else
        {

            actionTypes = Actionning.Move;
        }
    }
    public void DisableAttackComboCollidersP1()
    {


        for (int i = 0; i < collidersComboAttackP1.Count; i++)
        {
            collidersComboAttackP1[i].enabled = false;
        }

        for (int i = 0; i < trailsEffectComboAttackP1.Count; i++)
        {
            trailsEffectComboAttackP1[i].GetComponent<TrailRenderer>().enabled = false;
        }
    }

    public void EndComboAttack()
    {
        agent.isStopped = false;
        //first phase
        attacks[(int)AttackTypes.Combo] = false;
        choiceAttack = false;
    }
    /// <summary>
    /// Starts the phase-1 jump: aims at where the player stands at this moment, points the camera
    /// at the jump look-at center and turns off the phase-1 body collider for the airborne part.
    /// </summary>
    public void StartJump()
    {
        agent.isStopped = false;

        jumpStateAttack = JumpStateAttack.Jump;
        // A snapshot, so later player movement does not steer the landing.
        lastPos = player.position;
        agent.SetDestination(lastPos);
        anim.SetBool("Jump", false);
        GetComponent<EnemyLookAtCenter>().ChangeLookAtCenter(JumpLookAtCenter);
        Camera.main.GetComponentInChildren<PlayerCamera>().ChangeLookAt(GetComponent<EnemyLookAtCenter>().GetLookAtCenter());
        // The velocity equals the offset to the player, so its speed in units per second equals
        // the distance: a target 6 units away starts at 6 units per second.
        Vector3 velocity = player.position - transform.position;
        agent.velocity = velocity;
        bodyColliderPhase1.enabled = false;
    }
    public void EndJump()
    {
        jumpStateAttack = JumpStateAttack.Fall;
    }
    /// <summary>
    /// Landing of the phase-1 jump: starts the 0.5 second timer that ResetTimer counts down, clears
    /// the Jump flag, stops the agent, restores the body collider and turns on the shock wave.
    /// </summary>
    public void EndJumpAttack()
    {
        endJumpTimer = 0.5f;
        attacks[(int)AttackTypes.Jump] = false;
        agent.isStopped = true;
        agent.ResetPath();
        // first phase
        bodyColliderPhase1.enabled = true;
        // OnTriggerEnter deals shock-wave damage only while this collider is enabled.
        WaveCollider.enabled = true;
        for (int i = 0; i < collidersJumpAttackP1.Count; i++)
        {
            collidersJumpAttackP1[i].enabled = false;
        }

        for (int i = 0; i < trailsEffectJumpAttackP1.Count; i++)
        {
            trailsEffectJumpAttackP1[i].GetComponent<TrailRenderer>().enabled = false;
        }
    }
    #region Second Phase


    public void InitBasicAttackCollidersP2()
    {
        for (int i = 0; i < collidersBasicAttackP2.Count; i++)
        {
            collidersBasicAttackP2[i].enabled = true;
        }

        for (int i = 0; i < trailsEffectBasicAttackP2.Count; i++)
        {
            trailsEffectBasicAttackP2[i].GetComponent<TrailRenderer>().enabled = true;
        }
    }
    public void DisableBasicAttackCollidersP2()
    {
        for (int i = 0; i < collidersBasicAttackP2.Count; i++)
        {
            collidersBasicAttackP2[i].enabled = false;
        }

        for (int i = 0; i < trailsEffectBasicAttackP2.Count; i++)
        {
            trailsEffectBasicAttackP2[i].GetComponent<TrailRenderer>().enabled = false;
        }
    }

    void EndBasicAttackP2()
    {
        agent.isStopped = false;
        attacks[(int)AttackTypes.Basic] = false;
    }
    public void ActiveJumpAttackCollidersP2()
    {
        for (int i = 0; i < collidersJumpAttackP2.Count; i++)
        {
            collidersJumpAttackP2[i].enabled = true;
        }

        for (int i = 0; i < trailsEffectJumpAttackP2.Count; i++)
        {
            trailsEffectJumpAttackP2[i].GetComponent<TrailRenderer>().enabled = true;
        }
    }

    public void InitComboAttackCollidersP2()
    {
        for (int i = 0; i < collidersComboAttackP2.Count; i++)
        {
            collidersComboAttackP2[i].enabled = true;
        }

        for (int i = 0; i < trailsEffectComboAttackP2.Count; i++)
        {
            trailsEffectComboAttackP2[i].GetComponent<TrailRenderer>().enabled = true;
        }
    }
    public void DisableComboAttackCollidersV2()
    {
        for (int i = 0; i < collidersComboAttackP2.Count; i++)
        {
            collidersComboAttackP2[i].enabled = false;
        }

        for (int i = 0; i < trailsEffectComboAttackP2.Count; i++)
        {
            trailsEffectComboAttackP2[i].GetComponent<TrailRenderer>().enabled = false;
        }
    }

    void EndComboAttackV2()
    {
        agent.isStopped = false;
        attacks[(int)AttackTypes.Basic] = false;
    }
    /// <summary>
    /// Phase-2 counterpart of StartJump, with the phase-2 body collider turned off while airborne.
    /// </summary>
    public void StartJumpV2()
    {
        agent.isStopped = false;

        jumpStateAttack = JumpStateAttack.Jump;
        lastPos = player.position;
        agent.SetDestination(lastPos);
        anim.SetBool("Jump", false);
        GetComponent<EnemyLookAtCenter>().ChangeLookAtCenter(JumpLookAtCenter);
        Camera.main.GetComponentInChildren<PlayerCamera>().ChangeLookAt(GetComponent<EnemyLookAtCenter>().GetLookAtCenter());
        Vector3 velocity = player.position - transform.position;
        agent.velocity = velocity;
        bodyColliderPhase2.enabled = false;
    }
    /// <summary>
    /// The crushing collider stays on from the start of the fall until CrushingOnTheGround.
    /// </summary>
    public void EndJumpV2()
    {
        crushingColliderP2.enabled = true;
        jumpStateAttack = JumpStateAttack.Fall;
    }

    public void StopJumpMove()
    {
        agent.isStopped = true;
        agent.ResetPath();
    }
    /// <summary>
    /// Impact of the phase-2 jump: the crushing hit ends and the shock wave starts.
    /// </summary>
    public void CrushingOnTheGround()
    {
        if (crushingColliderP2.enabled)
            crushingColliderP2.enabled = false;

        WaveCollider.enabled = true;
        // Needs at least two jump trail entries in phase 2.
        trailsEffectJumpAttackP2[1].GetComponent<TrailRenderer>().enabled = false;
    }
    /// <summary>
    /// Clears the Jump flag and restores the phase-2 body collider; the jump hit colliders are
    /// turned off separately by DisableJumpAttackColliders.
    /// </summary>
    public void EndJumpAttackV2()
    {
        endJumpTimer = 0.5f;
        attacks[(int)AttackTypes.Jump] = false;
        bodyColliderPhase2.enabled = true;
    }
    void DisableJumpAttackColliders()
    {
        for (int i = 0; i < collidersJumpAttackP2.Count; i++)
        {
            collidersJumpAttackP2[i].enabled = false;
        }

        for (int i = 0; i < trailsEffectJumpAttackP2.Count; i++)
        {
            trailsEffectJumpAttackP2[i].GetComponent<TrailRenderer>().enabled = false;
        }
    }
    #endregion

    public void DisableShockWave()
    {
        WaveCollider.enabled = false;

    }
    void ActiveShockWaveParticle()
    {
        shockWaveParticle.GetComponent<ParticleSystem>().Play();
    }
    /// <summary>
    /// Ends a jump sequence: restores the look-at center for the current phase, points the camera
    /// back at it and clears the jump flags.
    /// </summary>
    public void ResetStateShockWave()
    {
        if(bossPhase == 1)
            GetComponent<EnemyLookAtCenter>().ChangeLookAtCenter(firstPhaseLookAtCenter);
        else 
            GetComponent<EnemyLookAtCenter>().ChangeLookAtCenter(secondPhaseLookAtCenter);

        Camera.main.GetComponentInChildren<PlayerCamera>().ChangeLookAt(GetComponent<EnemyLookAtCenter>().GetLookAtCenter());
        CanJump = false;
        choiceAttack = false;
        // Once the jump state is None, Fall turns off a shock-wave collider still left on.
        jumpStateAttack = JumpStateAttack.None;
    }
    /// <summary>
    /// Enables turning toward the player during an attack and clears the touch flag set by
    /// TouchToPlayer.
    /// </summary>
    public void ActiveLookAtToPlayer()
    {
        isLookAtToPlayer = true;
        isTouchPlayer = false;
    }
    public void DesactiveLookAtToPlayer()
    {
        isLookAtToPlayer = false;
    }
    #endregion

    #region Fonctions internes 
    public void SetSpeed()
    {
        anim.SetFloat("Speed", 0.5f);
    }
    public void ResetSpeed()
    {
        anim.SetFloat("Speed", 0.75f);
    }
    /// <summary>
    /// These play the first and second blood systems, so the list needs at least two entries.
    /// </summary>
    public void FirstBloodsSystems()
    {
        BloodParticle[0].Play();
    }
    public void SecondeBloodsSystems()
    {
        BloodParticle[1].Play();
    }
    /// <summary>
    /// Turns off the hit colliders of both phases; trails are handled by DisableAllAttackEffect.
    /// </summary>
    void DisableAllAttckCollider()
    {
        #region Disable AllCollider First Phase
        for (int i = 0; i < collidersBasicAttackP1.Count; i++)
        {
            collidersBasicAttackP1[i].enabled = false;
        }

        for (int i = 0; i < collidersJumpAttackP1.Count; i++)
        {
            collidersJumpAttackP1[i].enabled = false;
        }

        for (int i = 0; i < collidersComboAttackP1.Count; i++)
        {
            collidersComboAttackP1[i].enabled = false;
        }
        #endregion
        #region Disable AllCollider Second Phase
        for (int i = 0; i < collidersBasicAttackP2.Count; i++)
        {
            collidersBasicAttackP2[i].enabled = false;
        }

        for (int i = 0; i < collidersJumpAttackP2.Count; i++)
        {
            collidersJumpAttackP2[i].enabled = false;
        }

        for (int i = 0; i < collidersComboAttackP2.Count; i++)
        {
            collidersComboAttackP2[i].enabled = false;
        }
        #endregion
    }
    void DisableAllAttackEffect()
    {
        #region Disable AllCollider First Phase
        for (int i = 0; i < trailsEffectBasicAttackP1.Count; i++)
        {
            trailsEffectBasicAttackP1[i].GetComponent<TrailRenderer>().enabled = false;
        }

        for (int i = 0; i < trailsEffectJumpAttackP1.Count; i++)
        {
            trailsEffectJumpAttackP1[i].GetComponent<TrailRenderer>().enabled = false;
        }

        for (int i = 0; i < trailsEffectComboAttackP1.Count; i++)
        {
            trailsEffectComboAttackP1[i].GetComponent<TrailRenderer>().enabled = false;
        }
        #endregion
        #region Disable AllCollider Second Phase
        for (int i = 0; i < trailsEffectBasicAttackP2.Count; i++)
        {
            trailsEffectBasicAttackP2[i].GetComponent<TrailRenderer>().enabled = false;
        }

        for (int i = 0; i < trailsEffectJumpAttackP2.Count; i++)
        {
            trailsEffectJumpAttackP2[i].GetComponent<TrailRenderer>().enabled = false;
        }

        for (int i = 0; i < trailsEffectComboAttackP2.Count; i++)
        {
            trailsEffectComboAttackP2[i].GetComponent<TrailRenderer>().enabled = false;
        }
        #endregion
    }
    /// <summary>
    /// Does nothing without a Victory object; otherwise it shows the object and starts the
    /// countdown to the scene load in Update.
    /// </summary>
    public void VictoryText()
    {
        if(Victory != null)
        {
            Victory.gameObject.SetActive(true);
            isFinished = true;
        }
    }
    /// <summary>
    /// Within 5 units a jump starts through the animator; at 8 or more the jump is dropped and the
    /// boss chases; between 5 and 8 it waits for the distance to change.
    /// </summary>
    void Jump()
    {
        if (jumpStateAttack == JumpStateAttack.None && Vector3.Distance(player.position, transform.position) <= 5)
        {
            CanJump = true;
        }
        else if (jumpStateAttack == JumpStateAttack.None && Vector3.Distance(player.position, transform.position) >= 8)
        {
            attacks[(int)AttackTypes.Jump] = false;
            actionTypes = Actionning.Move;
        }

        // CanJump is cleared right after the Jump animator flag is raised, so the trigger fires
        // once; StartJump then clears the animator flag.
        if (CanJump)
        {
            agent.isStopped = true;
            anim.SetBool("Jump", true);
            CanJump = false;
        }

    }
    /// <summary>
    /// Turns off a shock-wave collider still enabled once the jump state is back to None.
    /// </summary>
    void Fall()
    {
        if (jumpStateAttack != JumpStateAttack.Fall)
        {
            if (WaveCollider.enabled)
            {
                if (jumpStateAttack == JumpStateAttack.None)
                {
                    WaveCollider.enabled = false;
                }
            }
        }

    }
    /// <summary>
    /// Counts endJumpTimer down, then on the first call after it goes below zero turns the shock
    /// wave off and parks the timer at exactly 0 so this happens once.
    /// </summary>
    void ResetTimer()
    {
        if (endJumpTimer > 0)
        {
            endJumpTimer -= Time.deltaTime;
        }
        else
        {
            if (endJumpTimer < 0)
            {
                WaveCollider.enabled = false;

                endJumpTimer = 0;
            }
        }
    }

    /// <summary>
    /// After a hit, further hits are ignored until ResetInvincible runs.
    /// </summary>
    public void TakesDamage(int _playerDamage)
    {
        if (!isInvincible)
        {
            life -= _playerDamage;
            isInvincible = true;
            // The enemy manager is handed the callback that ends the invincibility.
            EnemyManager.instance.AddHit(ResetInvincible);
        }
    }

    public void ResetInvincible()
    {
        isInvincible = false;
    }
    /// <summary>
    /// Starts the fight by moving out of Stand into the chase.
    /// </summary>
    public void ActiveBoss()
    {
        isDetected = true;
        actionTypes = Actionning.Move;
    }
    /// <summary>
    /// Runs every frame while in the Dead state: stops the agent, sinks it to the ground, then
    /// plays the death effects and saves once.
    /// </summary>
    void Dead()
    {

        if (life <= 0)
        {
            agent.isStopped = true;

            if (agent.baseOffset > 0)
                agent.baseOffset -= 5 * (Time.deltaTime * 2);
            if (agent.baseOffset < 0)
                agent.baseOffset = 0;

            // dead switches only once, so the particles and the save happen on the first frame at
            // zero life.
            if (dead == false)
            {
                particleSystemDeath.Play();
                dead = true;
                SaveManager.instance.SaveBoss(this);
            }

            anim.SetBool("IsDead", dead);

            // deadTimer is 0 only before its first increment, so the Dead trigger fires once.
            if (deadTimer == 0)
            {
                anim.SetTrigger("Dead");
            }

            deadTimer += Time.deltaTime;
        }

        // Scene 1 loads once timerVictory reaches the limit, using the timer that Update advances.
        if(isFinished)
        {
            if (timerVictory >= timerVictoryLimit)
            {
                EnemyManager.instance.ResetAction();
                SceneManager.LoadScene(1);
            }
        }
    }

    /// <summary>
    /// Turns the root instantly to face the player on the ground plane, while the body model
    /// follows at up to 300 degrees per second; this is skipped while the player is 5 or more units
    /// high.
    /// </summary>
    void LookAtToPlayer()
    {
        if (player.position.y < 5)
        {
            // The target's y is 0, and the next lines strip pitch and roll, so only yaw changes.
            transform.LookAt(new Vector3(player.position.x, 0, player.position.z));

            // At 300 degrees per second a 90 degree turn takes 0.3 seconds.
            bodyRotation = Quaternion.RotateTowards(bodyRotation, transform.rotation, 300 * Time.deltaTime);
            bodyRotation = Quaternion.Euler(0, bodyRotation.eulerAngles.y, 0);
            transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);

            bodyTransform.rotation = bodyRotation;
        }
    }



    //comportement du boss en fonction de la phase ou il se trouve
    void ChoiceAttackBossWithBossPhase()
    {
        //Boss attack skill
        if (choiceAttack)
        {
            chooseAttackTimer += Time.deltaTime;
        }
        // The timer only grows while choiceAttack is set, so a pick happens once it passes
        // attackRate (0.3 s).
        if (chooseAttackTimer > attackRate)
        {
            choiceAttack = false;
            // Returns 0, 1 or 2, matching Basic, Jump and Combo.
            int attackType = Random.Range(0, 3);
            // Rerolls when the pick repeats the previous attack.
            if ((int)previousActtackTypes == attackType)
            {
                choiceAttack = true;
                chooseAttackTimer = 0;
            }
            else
            {
                chooseAttackTimer = 0;
                previousActtackTypes = (AttackTypes)attackType;
                attacks[attackType] = true;
                actionTypes = Actionning.Attack;
            }
        }

    }
    #region CHOCIE ATTACK
    /// <summary>
    /// Stops the agent and starts a new attack pick only when none is pending or running, then
    /// always moves on to ChooseAttack.
    /// </summary>
    void AttackChoose()
    {
        agent.isStopped = true;

        if (!choiceAttack && !attacks[(int)AttackTypes.Basic] && !attacks[(int)AttackTypes.Jump] && !attacks[(int)AttackTypes.Combo])
        {
            choiceAttack = true;
        }

        actionTypes = Actionning.ChooseAttack;
    }
    #endregion

    /// <summary>
    /// Backs away while the player is within 4 units, and returns to attack selection after
    /// timeRetreat (2 seconds), resetting it for the next retreat.
    /// </summary>
    void Retreat()
    {
        LookAtToPlayer();
        timeRetreat -= Time.deltaTime;
        if (Vector3.Distance(player.position, transform.position) <= 4)
        {
            agent.isStopped = false;
            // Recomputed every frame from the current position, so the target keeps moving one
            // unit behind the boss.
            agent.SetDestination(transform.position - endRetreatPos);
            anim.SetBool("IsRetreat", true);
        }
        if (timeRetreat <= 0)
        {
            agent.isStopped = false;
            agent.ResetPath();
            actionTypes = Actionning.None;
            timeRetreat = 2;
            anim.SetBool("IsRetreat", false);
        }
    }
    #region ATTACK STATE FUNCTION
    /// <summary>
    /// Walks to the player until within 4 units, then fires the attack animation and clears the
    /// Basic flag so the trigger fires only once.
    /// </summary>
    void BasicAttack()
    {
        time4ChangeAttack -= Time.deltaTime;
        if (Vector3.Distance(player.position, transform.position) <= 4)
        {
            agent.isStopped = true;
            anim.SetTrigger("Attack");
            attacks[(int)AttackTypes.Basic] = false;
        }
        else
        {
            agent.SetDestination(player.position);
            LookAtToPlayer();
            agent.isStopped = false;

        }

    }
    void JumpAttack()
    {
        Jump();
        Fall();
    }

    /// <summary>
    /// Fires the ranged combo if the player is within distanceCombo; otherwise it drops the combo
    /// and chases. The flag is cleared in both cases, so the combo is tried once per pick.
    /// </summary>
    void ComboAttack()
    {
        time4ChangeAttack -= Time.deltaTime;
        if (Vector3.Distance(player.position, transform.position) <= distanceCombo)
        {
            anim.SetTrigger("AttackDistance");
            attacks[(int)AttackTypes.Combo] = false;
        }
        else
        {
            attacks[(int)AttackTypes.Combo] = false;
            actionTypes = Actionning.Move;
        }

    }
    #endregion


    #region STATE BOSS
    /// <summary>
    /// Runs one step of the current state; all behaviour runs from here, called once per frame by
    /// Update.
    /// </summary>
    void StateBoss()
    {
        switch (actionTypes)
        {
            case Actionning.None:

                LookAtToPlayer();
                AttackChoose();
                break;

            case Actionning.ChooseAttack:

                LookAtToPlayer();
                ChoiceAttackBossWithBossPhase();
                break;

            case Actionning.Move:

                LookAtToPlayer();

                Move();
                break;

            case Actionning.Attack:


                // Only one attack runs per frame, with Basic before Jump before Combo.
                if (attacks[(int)AttackTypes.Basic])
                {
                    BasicAttack();
                }
                else if (attacks[(int)AttackTypes.Jump])
                {
                    JumpAttack();
                }
                else if (attacks[(int)AttackTypes.Combo])
                {
                    ComboAttack();
                }

                // Turning during an attack follows the flag set by ActiveLookAtToPlayer and
                // DesactiveLookAtToPlayer.
                if (isLookAtToPlayer)
                    LookAtToPlayer();

                break;


            case Actionning.Retreat:
                Retreat();
                break;

            case Actionning.Dead:
                Dead();
                break;

            case Actionning.ChangePhase:

                ChangeState();
                break;

            // Idle until ActiveBoss or another call changes the state.
            case Actionning.Stand:
                break;

            default:
                break;
        }
    }

    public void TouchToPlayer()
    {
        isTouchPlayer = true;
    }
    public void DesactivedTouch()
    {
        isTouchPlayer = false;
    }
    public bool GetTouchToPlayer()
    {
        return isTouchPlayer;
    }
    void Update()
    {
        // Checked every frame before anything else, so it overrides the current state until
        // Init2ndPhase sets phase 2. With 400 life the switch starts at 200 or less.
        if (life <= life4ChangeState && bossPhase == 1)
        {
            actionTypes = Actionning.ChangePhase;
            // Runs the cleanup once and flips the flag, so the death branch below can run its own
            // cleanup later.
            if (isDisableAllAttColliders)
            {
                DisableAllAttckCollider();
                DisableAllAttackEffect();
                isDisableAllAttColliders = false;
            }
        }

        // The player is looked up every frame until one exists; this local hides the field, so the
        // field is set through this.
        if (player == null)
        {
            Player player = FindObjectOfType<Player>();

            // If we found a player, store the transform
            if (player != null)
            {
                this.player = player.transform;
            }
        }

        // Without a player nothing below runs, including the state machine and the victory timer.
        if (player == null)
        {
            return;
        }

        // Death is checked after the phase check, so at zero life in phase 1 both cleanups run in
        // the same frame and Dead wins.
        if (life <= 0)
        {
            actionTypes = Actionning.Dead;
            if (isDisableAllAttColliders == false)
            {
                DisableAllAttckCollider();
                DisableAllAttackEffect();
                isDisableAllAttColliders = true;
            }
        }

        StateBoss();
        // Only this block advances timerVictory, so the scene loads after timerVictoryLimit.
        if(isFinished)
        {

            timerVictory += Time.deltaTime;

            if(timerVictory > timerVictoryLimit)
            {
                EnemyManager.instance.ResetAction();
                SceneManager.LoadScene(1);
            }
        }


        // Drives locomotion blending from the agent's real speed.
        anim.SetFloat("Velocity", agent.velocity.magnitude);

        // Keypad 0 removes 500 life at once; the phase and death checks pick it up on the next
        // frame.
        if (Input.GetKeyDown(KeyCode.Keypad0))
        {
            life -= 500;
        }
    }
    #endregion

    /// <summary>
    /// Damage comes from the boss stats against the player's physical defence, truncated to an int.
    /// </summary>
    void DamageToPlayer(PlayerHitbox playerHitbox)
    {
        int damageTaken = (int)statsLv.SpecialAttack(PlayerLV.instance.GetDefencePhysical());
        playerHitbox.m_player.TakeDamage(damageTaken);
    }
    /// <summary>
    /// Reacts to any trigger contact with a player hitbox while the shock wave is enabled, and
    /// skips a dead player.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        PlayerHitbox playerHitbox = other.GetComponent<PlayerHitbox>();
        if (playerHitbox != null)
        {
            if (WaveCollider.enabled)
            {
                if (player.gameObject.GetComponent<Player>().IsDead() == false)
                {
                    Rigidbody rb = playerHitbox.m_player.GetComponent<Rigidbody>();

                    DamageToPlayer(playerHitbox);

                    // Disabling the wave at once limits it to one hit.
                    WaveCollider.enabled = false;

                    Vector3 dir = player.position - transform.position;
                    // The height is set to 0.2 before normalizing: an offset of (3, y, 4) becomes
                    // about (0.60, 0.04, 0.80) times powerEjection, a mostly horizontal push.
                    dir.y = 0.2f;
                    rb.AddForce(dir.normalized * powerEjection, ForceMode.Impulse);
                }
            }
        }
    }

    /// <summary>
    /// Turning this component off stops Update, so the boss freezes until ActiveEnemy.
    /// </summary>
    public void DeactiveEnemy()
    {
        GetComponent<NavMeshAgent>().enabled = false;
        this.enabled = false;
    }
    public void ActiveEnemy()
    {
        GetComponent<NavMeshAgent>().enabled = true;
        this.enabled = true;
    }
    #endregion
   

    
}
