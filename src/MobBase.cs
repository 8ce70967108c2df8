/*
 * Drives a NavMeshAgent enemy through a per-frame state machine keyed by actionTypes. Update first
 * runs the detection, backstab and death checks, which may overwrite the state. UpdateState then
 * dispatches to one handler, and afterwards the state, velocity, distance band and attacking flag
 * are pushed to the Animator. Handlers change state only by assigning actionTypes, so a newly
 * chosen handler first runs on the next frame. Start captures the spawn pose and stats and passes
 * Reload, SetActive and SetIsInCamp to EnemyManager; Reload restores that pose and passes them
 * again.
 */
using UnityEngine;
using UnityEngine.AI;



public class MobBase : Mob, IEnemy
{

    [SerializeField]
    public BoxCollider SprintCollider;

    // patroller POI list
    [SerializeField] private Transform[] patrolPoints;

    [SerializeField] private GameObject EnemyWeapon;
    // Get animator 
    public Animator anim;

    //Get particle VFX
    [SerializeField] private GameObject DeadBloodParticle;

    // stats and limit of detect player and angle vision detection
    [SerializeField] private float detectionAngle = 90f;
    /// <summary>
    /// Exclusive upper bound for the random index picked in Start and Reload; with the default 2,
    /// index is 0 or 1.
    /// </summary>
    [SerializeField] public int comboAttackMax = 2;
    /// <summary>
    /// Serves both as the distance that starts the vision check and as the RaycastAll length while
    /// the enemy stands still.
    /// </summary>
    [SerializeField] private int detectionRange = 25;
    /// <summary>
    /// Radius of the red gizmo sphere drawn in OnDrawGizmos.
    /// </summary>
    [SerializeField] private int rangeAttack = 2;

    // those variables is for get the data of the enemy given by Stats which is on an spreadsheet
    [SerializeField] private statsLv statsEnemy;

    public bool IsPatroller;
    public bool IsCalled;
    /// <summary>
    /// Set once AttackCharge has locked its charge target; Update clears it whenever the state is
    /// not Sprint.
    /// </summary>
    public bool GetLastPos = false;


    //boolean for look at player
    public bool lookWhenAttack = true;


    //Parameter whait random charging attack
    private bool choice = true;

    //Parameter become a variable because of random generation
    public float attackRate = 1.5f;
    /// <summary>
    /// Counts up in Attack between swings and in IsTouch; a swing is queued once it reaches
    /// attackRate.
    /// </summary>
    private float attackTimer;

    /// <summary>
    /// Counts time spent 5 or more units from a detected player while choice is true; reaching 4
    /// seconds switches the state to Sprint.
    /// </summary>
    private float choiceTimer;
    /// <summary>
    /// Countdown used by TurnAround, refilled to 3 when it hands over to Attack.
    /// </summary>
    private float timeToTurnAround = 3f;
    /// <summary>
    /// Retreat returns to Move beyond this distance, and TurnAround does so beyond this distance
    /// plus 2.
    /// </summary>
    private float StoppingDistanceMove = 5f;
    /// <summary>
    /// Countdown used by Retreat, refilled to 5 on every exit from that state.
    /// </summary>
    private float timeToRetreat = 5f;
    /// <summary>
    /// Within this distance, Attack halts the agent and may swing.
    /// </summary>
    private float StoppingDistanceAttack = 1.5f;
    /// <summary>
    /// Seconds spent in Search; reaching 15 ends the search.
    /// </summary>
    private float researchTimer;

    // type of patterns
    public enum Actionning
    {
        /// <summary>
        /// Declaration order sets the values that Update sends to the Animator "State" integer:
        /// None is 0, Dead 1, Attack 2, up to Patrol 10. Reordering the entries changes what the
        /// Animator receives.
        /// </summary>
        None,
        Dead,
        Attack,
        Move,
        TurnAround,
        Retreat,
        Search,
        MoveInitPos,
        Sprint,
        IsTouch,
        Patrol,
    }
    public Actionning actionTypes;

    // capsule collider on the hand
    public CapsuleCollider weaponCollider;

    // collider on the body
    [SerializeField] private Transform bodyTransform;
    [SerializeField] private CapsuleCollider bodycollider;
    private Quaternion bodyRotation;

    /// <summary>
    /// Random combo pick in the range 0 to comboAttackMax minus 1, rerolled on each Reload.
    /// </summary>
    public int index;

    // index for the POI's Array
    private int indexPatrolPoint;

    // choice of sprint for use the special attack on the boss
    private int randomChoiceSprint;

    //nav mesh for differents movements
    public NavMeshAgent agent;

    //Vector 3 divers
    private Vector3 lastPos;
    /// <summary>
    /// Eye point one unit above the pivot along transform.up, recomputed before each vision ray.
    /// </summary>
    private Vector3 RayPosVision;


    // player gameobject
    public Transform player;
    /// <summary>
    /// A value of 0 orbits the player at +20 degrees per second; any other value orbits at -20.
    /// </summary>
    private int turnAroundDirection;


    private Transform rotationLookAt;

    // bool for check if the enemy is attaking
    public bool attacking = false;


    private void Start()
    {
        // init var at the beginning of the scene
        maxLife = (int)statsEnemy.GetLife();
        life = maxLife;
        lifeBeforeBackstab = maxLife;

        agent = GetComponent<NavMeshAgent>();
        agent.acceleration = 16f;
        anim = GetComponentInChildren<Animator>();

        // Random.Range with int arguments excludes the upper bound.
        index = Random.Range(0, comboAttackMax);
        InitPose = transform.position;
        InitRotation = transform.rotation;
        // Takes the first Player found in the scene; its Transform is used for every distance
        // check.
        player = FindObjectOfType<Player>().transform;
        SprintCollider.enabled = false;

        // Patrollers head for the first patrol point straight away, so patrolPoints must hold at
        // least one entry.
        if (IsPatroller)
        {
            actionTypes = Actionning.Patrol;
            agent.SetDestination(patrolPoints[0].position);
        }


        // get capsule collider from hand
        weaponCollider = EnemyWeapon.GetComponentInChildren<CapsuleCollider>();
        weaponCollider.enabled = false;


        rotationLookAt = transform;

        EnemyManager.instance.AddRespawn(Reload);
        EnemyManager.instance.AddActive(gameObject.SetActive);
        EnemyManager.instance.AddAttack(SetIsInCamp);

    }
    float DistanceWithPlayer()
    {
        return Vector3.Distance(player.position, transform.position);
    }

    // reload script when he wake up
    public void ReloadScript()
    {

        if (IsPatroller)
        {
            actionTypes = Actionning.Patrol;
            indexPatrolPoint = 0;
        }
        else
        {
            actionTypes = Actionning.None;

        }
        // Zeroing velocity and clearing the path stops any leftover motion before the enemy is
        // moved back to its spawn pose.
        agent.acceleration = 16f;
        agent.velocity = new Vector3(0, 0, 0);
        agent.ResetPath();

        transform.position = InitPose;
        transform.rotation = InitRotation;

        life = maxLife;

        lifeBeforeBackstab = maxLife;

        researchTimer = 0f;
        // After a reload the attack interval is 1 second, not the field's starting value of 1.5.
        attackRate = 1f;
        attackTimer = 0f;
        deadTimer = 0f;
        choiceTimer = 0f;

        researchTimer = 0f;
        SprintCollider.enabled = false;
        weaponCollider.enabled = false;
        attack = false;
        backstab = false;
        choice = true;
        GetLastPos = false;
        IsActive = false;
        playerIsDetected = false;
        isTouch = false;
        IsCalled = false;
        anim.SetBool("IsDead", false);

        // Ends with the component disabled, so Update stops until something enables it again.
        enabled = false;


    }
    /// <summary>
    /// Full respawn. Unlike ReloadScript, it leaves the component enabled, restores dead, both
    /// colliders and attacking, fires Animator triggers, and passes its callbacks to EnemyManager
    /// again.
    /// </summary>
    public override void Reload()
    {

        if (IsPatroller)
        {
            actionTypes = Actionning.Patrol;
            indexPatrolPoint = 0;
        }
        else
        {
            actionTypes = Actionning.None;
        }
        agent.acceleration = 16f;
        agent.velocity = new Vector3(0, 0, 0);
        index = Random.Range(0, comboAttackMax);
        // The agent is switched off while the transform is moved back and switched on again
        // afterwards, so the move does not go through the agent.
        agent.enabled = false;
        transform.position = InitPose;
        transform.rotation = InitRotation;

        life = maxLife;

        lifeBeforeBackstab = maxLife;

        researchTimer = 0f;
        attackRate = 1f;
        attackTimer = 0f;
        deadTimer = 0f;
        choiceTimer = 0f;

        researchTimer = 0f;
        SprintCollider.enabled = false;
        bodycollider.enabled = true;
        weaponCollider.enabled = false;
        dead = false;
        attack = false;
        backstab = false;
        choice = true;
        GetLastPos = false;
        IsActive = false;
        playerIsDetected = false;
        isTouch = false;
        IsCalled = false;
        attacking = false;
        anim.SetBool("IsDead", dead);
        anim.SetFloat("Velocity", 0);

        agent.enabled = true;

        anim.ResetTrigger("Attack");
        anim.SetTrigger("Respawn");
        // Clearing the particles and then toggling the blood object off and on removes leftovers
        // from the previous death.
        DeadBloodParticle.GetComponent<ParticleSystem>().Clear();
        DeadBloodParticle.SetActive(false);
        DeadBloodParticle.SetActive(true);
        EnemyManager.instance.AddRespawn(Reload);
        EnemyManager.instance.AddActive(gameObject.SetActive);
        EnemyManager.instance.AddAttack(SetIsInCamp);

        // Restarts the patrol from point 0 when this is an inactive patroller.
        ResetAgentPatrol();   
    }

    public void ReloadPatrol()
    {
        // Resumes toward the current patrol point rather than point 0, but only for inactive
        // patrollers.
        if (IsPatroller && !IsActive)
        {
            agent.SetDestination(patrolPoints[indexPatrolPoint].position);
        }
    }

        private void Patrol()
    {
        agent.isStopped = false;
        
        // Within 1 unit of the current point, the index advances and wraps; with 3 points the
        // order is 0, 1, 2, then 0 again. The destination is set only on arrival.
        if (Vector3.Distance(patrolPoints[indexPatrolPoint].position, transform.position) <= 1)
        {
            indexPatrolPoint++;
            if(indexPatrolPoint >= patrolPoints.Length)
            {
                indexPatrolPoint = 0;
            }
            agent.SetDestination(patrolPoints[indexPatrolPoint].position);
        }
    }

    public void ResetAgentPatrol()
    {
        indexPatrolPoint = 0;
        if (!IsActive && IsPatroller) 
        {
            agent.SetDestination(patrolPoints[indexPatrolPoint].position);
        }
    }

    protected override void DetectPlayer()
    {
        // Inside detectionRange, the player is spotted only within the view cone and with a ray
        // hit. Outside it, detection is dropped unless the enemy was called or backstabbed.
        if (DistanceWithPlayer() < detectionRange)
        {
            Vector3 direction = player.position - transform.position;
            // Vector3.Angle returns 0 to 180 degrees, so a detectionAngle of 90 covers the whole
            // front half. The !playerIsDetected test skips the ray check once the player has been
            // spotted.
            if(Vector3.Angle(transform.forward, direction) < detectionAngle && !playerIsDetected)
            {
                // A nearly still enemy uses RaycastAll, which reports the player even behind other
                // colliders on the ray. A moving enemy uses a single unlimited Raycast, where the
                // first hit must be the player.
                if(agent.velocity.magnitude <= 0.1f)
                {
                    RayPosVision = transform.position + transform.up;
                    RaycastHit[] hits = Physics.RaycastAll(RayPosVision, direction, detectionRange);

                    foreach (var hit in hits)
                    {
                        Debug.DrawLine(RayPosVision, hit.point);

                        if (hit.transform == player.GetComponent<Transform>()) 
                        {            
                            playerIsDetected = true;
                            actionTypes = Actionning.Move;
                            IsActive = true;
                        }
                    }
                }
                else
                {
                    RayPosVision = transform.position + transform.up;
                    if (Physics.Raycast(RayPosVision, direction, out RaycastHit hit))
                    {
                        Debug.DrawLine(RayPosVision, hit.point);

                        if (hit.transform == player.GetComponent<Transform>())
                        {
                            playerIsDetected = true;
                            actionTypes = Actionning.Move;
                            IsActive = true;
                        }
                    }
                }


                
            }
            // Being in range clears IsCalled; IsCalled only keeps detection from being dropped
            // while the player is out of range.
            IsCalled = false;
        }
        else if(!IsCalled && !backstab)
        {
            playerIsDetected = false;
        } 
        

        // An engaged enemy that lost the player is forced into Search on every frame until
        // Searching clears IsActive.
        if(!playerIsDetected && IsActive)
        {
            actionTypes = Actionning.Search;
        }
        
    }

    protected override void LookPlayer()
    {

        if (playerIsDetected)
        {
            // Lerp factor is deltaTime times 20. At 60 fps that is about 0.33 per frame, and below
            // 20 fps it reaches 1, so the enemy snaps to face the player.
            transform.forward = Vector3.Lerp(transform.forward, player.transform.position - transform.position, Time.deltaTime * 20);
        }
    }

    protected override void DoNothing()
    {
        // At 5 or more units from a detected player the enemy chases. Under 5 units it stops and
        // attacks, and at exactly 5 the later Attack assignment wins. An undetected player only
        // keeps the agent stopped.
        if (Vector3.Distance(player.position, transform.position) >= 5 && playerIsDetected)
        {
            actionTypes = Actionning.Move;
        }
        else
        {
            agent.isStopped = true;
        }
        if (Vector3.Distance(player.position, transform.position) <= 5 && playerIsDetected)
        {
            actionTypes = Actionning.Attack;
        }
    }

    protected override void Move()
    {
        if (playerIsDetected)
        {
            agent.isStopped = false;
            // Chasing resets the search and attack timers and allows the sprint choice again.
            researchTimer = 0;
            attackTimer = 0;
            choice = true;
            // Beyond 5 units the enemy chases at speed 5. Closer in, it drops to 3.5 and returns
            // to None, where DoNothing hands over to Attack.
            if (Vector3.Distance(player.position, transform.position) >= 5)

            {
                agent.speed = 5f;
                agent.SetDestination(player.position);
                anim.SetBool("Is_Far_Off", true);
            }
            else
            {
                agent.speed = 3.5f;
                anim.SetBool("Is_Far_Off", false);
                actionTypes = Actionning.None;
            }
        }
    }

    protected override void Searching()
    {
        // After 15 seconds of searching (about 900 frames at 60 fps), non-patrollers walk home and
        // patrollers resume their current point. Both become inactive, so DetectPlayer stops
        // forcing Search.
        if (researchTimer < 15)
        {
            researchTimer += Time.deltaTime;
        }
        else if(researchTimer >= 15 && !IsPatroller)
        {
            actionTypes = Actionning.MoveInitPos;
            researchTimer = 0;
            IsActive = false; 
        }
        else
        {
            actionTypes = Actionning.Patrol;
            researchTimer = 0;
            IsActive = false;
            agent.SetDestination(patrolPoints[indexPatrolPoint].position);
        }
    }

    protected override void ResetPosition()
    {
        actionTypes = Actionning.None;
        transform.rotation = InitRotation;
        backstab = false;
        // Current life becomes the new backstab baseline, so damage taken before returning home is
        // not counted as a backstab again.
        lifeBeforeBackstab = life;
    }
    protected override void BackToInitPosition()
    {
        agent.isStopped = false;
        agent.SetDestination(InitPose);
        transform.LookAt(InitPose);
        // LookAt can tilt the enemy toward a spawn point at a different height; keeping only the Y
        // angle keeps it upright.
        transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0);

        // Within 1 unit of the spawn point, the enemy takes its start rotation and goes idle.
        if (Vector3.Distance(transform.position, InitPose) <= 1)
        {
            ResetPosition();
        }
    }

    private void TurnAround()
    {
        agent.isStopped = false;
        timeToTurnAround -= Time.deltaTime;
        // With no path, the orbit comes only from rotating the transform around the player.
        agent.ResetPath();
        // Leaving beyond 7 units (StoppingDistanceMove plus 2) switches to Move, but the rest of
        // this frame's orbit still runs.
        if (Vector3.Distance(player.transform.position, transform.position) > (StoppingDistanceMove + 2))
        {
            actionTypes = Actionning.Move;
        }
        if (turnAroundDirection == 0)
        {
            transform.RotateAround(player.transform.position, Vector3.up, 20 * Time.deltaTime);
        }
        else
        {
            transform.RotateAround(player.transform.position, Vector3.up, -20 * Time.deltaTime);
        }
        // Velocity is forced to 10 because the agent itself is not moving; Update skips its own
        // Velocity write in this state.
        anim.SetFloat("Velocity", 10f);
        anim.SetBool("Is_Far_Off", false);

        // After 3 seconds of orbiting the enemy attacks, and the timer is refilled.
        if (timeToTurnAround <= 0)
        {
            actionTypes = Actionning.Attack;
            timeToTurnAround = 3;
        }
    }
    private void Retreat()
    {
        timeToRetreat -= Time.deltaTime;
        agent.ResetPath();
        
        // Beyond 5 units the enemy chases again. Within 1.5 units, once more than 3 seconds have
        // passed (timer under 2), attackRate 0 makes the next swing immediate.
        if (Vector3.Distance(player.transform.position, transform.position) > (StoppingDistanceMove))
        {
            actionTypes = Actionning.Move;
            timeToRetreat = 5f;
        }
        else if (Vector3.Distance(player.transform.position, transform.position) <= (StoppingDistanceAttack) && timeToRetreat < 2f)
        {
            attackRate = 0f;//make the basic attack
            actionTypes = Actionning.Attack;
            timeToRetreat = 5;
        }
        if (timeToRetreat > 0)
        {

            agent.isStopped = false;
            // Subtracting forward from the agent velocity each frame pushes the enemy backward
            // while it keeps facing the player.
            agent.velocity -= transform.forward * Time.deltaTime;
        }
        else
        {
            actionTypes = Actionning.None;
            timeToRetreat = 5f;
        }
    }

    protected override void Attack()
    {
        //timecount for make the anim attack each 1.5sec
        if (!attacking)
        {
            // The timer pauses while attacking is set. MobBase itself clears attacking only in
            // Update, when the state is no longer Attack.
            attackTimer += Time.deltaTime;

        }
        // Within 1.5 units the agent halts. Farther away, and not mid-swing, it keeps chasing and
        // fires the Respawn trigger.
        if (DistanceWithPlayer() <= StoppingDistanceAttack)
        {
            agent.isStopped = true;
            anim.SetBool("PlayerCloseToHand", true);
        }
        else if (DistanceWithPlayer() > StoppingDistanceAttack && !attacking)
        {
            
            agent.isStopped = false;
            agent.SetDestination(player.transform.position);
            anim.SetTrigger("Respawn");
        }



        if (DistanceWithPlayer() > StoppingDistanceAttack)
        {
            anim.SetBool("PlayerCloseToHand", false);
        }


        // For example, with attackRate 1 after a reload, a swing is queued once a full second has
        // passed within 1.5 units.
        if (attackTimer >= attackRate && DistanceWithPlayer() <= StoppingDistanceAttack)
        {

            agent.isStopped = true;
            attack = true;
        }


        //look at player when it attack
        if (lookWhenAttack)
        {
            // Turning rate scales with agent.speed, which Update sets to 3.5 or 5 depending on
            // distance.
            transform.forward = Vector3.Lerp(transform.forward, player.transform.position - transform.position, Time.deltaTime * agent.speed);
        }
        //Call the animation attack and stop the agent enemy move
        if (attack)
        {
            attacking = true;
            anim.SetTrigger("Attack");
            attack = false;
            attackTimer = 0;
        }

    }

    private void ChoiceOfSprint()
    {
        // Runs from Update in every state except Sprint. The timer is not reset when the player
        // comes closer, so separate stretches add up toward 4 seconds, and Move sets choice back
        // to true.
        if (DistanceWithPlayer() >= 5 && choice && playerIsDetected)
        {
            choiceTimer += Time.deltaTime;
            if (choiceTimer >= 4f)
            {
                choiceTimer = 0;
                actionTypes = Actionning.Sprint;               
                choice = false;
            }
        }
    }
    private void AttackCharge()
    {
        // On entering Sprint, one roll of Random.Range(0, 3) gives 0, 1 or 2. Only 0, a
        // one-in-three chance, runs the charge; any other value returns to Move.
        if (!choice)
        {
            randomChoiceSprint = Random.Range(0, 3);
            choice = true;
        }
        if (randomChoiceSprint != 0)
        {
            actionTypes = Actionning.Move;
        }
        else
        {
            agent.speed = 13f;
            agent.acceleration = 32f;
            // Above 5 units the enemy homes in on the player. The first frame within 5 units
            // freezes the player's position as lastPos and commits the charge to it.
            if (DistanceWithPlayer() <= 5f && !GetLastPos)
            {

                lastPos = player.transform.position;
                agent.SetDestination(lastPos);

                GetLastPos = true;

            }
            else if (DistanceWithPlayer() > 5f && !GetLastPos)
            {
                agent.SetDestination(player.position);
            }

            // The run attack fires while the enemy is 3 to 4 units from lastPos and enables the
            // weapon hitbox; checking that the hitbox is still off prevents repeats.
            if (GetLastPos && Vector3.Distance(lastPos, transform.position) >= 3f && Vector3.Distance(lastPos, transform.position) <= 4f && !weaponCollider.enabled)
            {
                anim.SetTrigger("Attack_Run");
                weaponCollider.enabled = true;
                anim.SetBool("Is_Far_Off", true);
            }
        }
    }
    protected override void Dead()
    {
        dead = true;
        // Colliders go off first, so the corpse neither deals nor receives hits.
        weaponCollider.enabled = false;
        bodycollider.enabled = false;
        if (dead)
        {
            agent.isStopped = true;
            life = 0;
        }
        // deadTimer is 0 only on the first Dead frame, so the animation, the blood effect and the
        // PlayerLV reward run once per death.
        if (deadTimer == 0)
        {
            anim.SetBool("IsDead", true);
            anim.SetTrigger("Dead");
            DeadBloodParticle.GetComponent<ParticleSystem>().Play();


            PlayerLV.instance.GetMoneyWithLV(statsEnemy.dataBoss.Lv);
            PlayerLV.instance.refresh = true;
             

        }
        deadTimer += Time.deltaTime;
        // Five seconds after death the object is deactivated; Reload sets deadTimer back to 0 for
        // the next life.
        if (deadTimer >= 5f)
        {


            gameObject.SetActive(false);
        }
    }
    protected override void UpdateState()
    {
        // One handler runs per frame. None and Move are paired with LookPlayer so the enemy faces
        // the player while idle or chasing.
        switch (actionTypes)
        {
            case Actionning.Patrol:
                Patrol();
                break;
            case Actionning.None:
                LookPlayer();
                DoNothing();
                break;
            case Actionning.Move:
                Move();
                LookPlayer();
                break;
            case Actionning.Search:
                Searching();
                break;
            case Actionning.MoveInitPos:
                BackToInitPosition();
                break;
            case Actionning.TurnAround:
                TurnAround();
                break;
            case Actionning.Retreat:
                LookPlayer();
                Retreat();
                break;
            case Actionning.Attack:
                Attack();
                break;
            case Actionning.Sprint:
                AttackCharge();
                break;
            case Actionning.Dead:
                Dead();
                break;
            case Actionning.IsTouch:
                // IsTouch only counts attackTimer up to attackRate and then returns to Attack.
                attackTimer += Time.deltaTime;
                if (attackTimer >= attackRate)
                {
                    actionTypes = Actionning.Attack;
                }
                break;
            default:
                break;
        }

    }

    void Update()
    {

        //check if he is in player range
        if (!playerInCamp)
        {
            // While the player is in the camp, detection is neither gained nor lost.
            DetectPlayer();
        }

        //check backstab
        if (!backstab)
        {
            // TakeBackstab runs only until a backstab is recorded, and a new one forces a chase.
            TakeBackstab();
            if (backstab) { actionTypes = Actionning.Move; }
        }

        if (life <= 0)
        {
            // Death overrides any state chosen above, including the backstab chase.
            actionTypes = Actionning.Dead;
        }

        if (actionTypes != Actionning.Sprint)
        {
            // Leaving Sprint drops the locked charge target, so the next charge picks a new
            // lastPos.
            GetLastPos = false;
        }
        if (actionTypes != Actionning.Sprint)
        {
            ChoiceOfSprint();
        }


        UpdateState();

        //Call animator Action for the ennemie
        anim.SetInteger("State", (int)actionTypes);


        //Set animator velocity

        if(actionTypes != Actionning.TurnAround)
        {
            // TurnAround sets its own Velocity value, and this write would replace it with the
            // agent's near-zero speed.
            anim.SetFloat("Velocity", agent.velocity.magnitude);
        }




        if (IsPatroller)
        {
            anim.SetBool("PlayerIsFind", playerIsDetected);
        }



        // Runs after the handler. At 5 or more units, speed becomes 5 in every state; under 5
        // units, every state except Sprint gets 3.5.
        if (Vector3.Distance(player.position, transform.position) >= 5f)
        {
            agent.speed = 5f;
            anim.SetBool("Is_Far_Off", true);

        }
        else if (Vector3.Distance(player.position, transform.position) < 5f && actionTypes != Actionning.Sprint)
        {
            agent.speed = 3.5f;
            anim.SetBool("Is_Far_Off", false);
        }

        if (actionTypes != Actionning.Attack)
        {
            // Clearing attacking lets attackTimer run again the next time Attack is entered.
            attacking = false;
        }
        anim.SetBool("Attacking", attacking);

    }
    /*
    enemy attack player function

  */
    private void OnTriggerEnter(Collider other)
    {

        // Any trigger contact with a PlayerHitbox deals a flat 10 damage, but only while
        // SprintCollider is enabled.
        if (SprintCollider.enabled)
        {

            PlayerHitbox playerHitbox = other.GetComponent<PlayerHitbox>();
            if (playerHitbox != null)
            {
                playerHitbox.m_player.TakeDamage(10);

            }
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, rangeAttack);

        Gizmos.color = Color.yellow;
        // Yellow lines mark the cone edges at plus and minus detectionAngle around forward; the
        // yellow sphere marks detectionRange.
        Vector3 direction = Quaternion.Euler(0, detectionAngle, 0) * transform.forward;
        Gizmos.DrawLine(transform.position, transform.position + direction * detectionRange);

        direction = Quaternion.Euler(0, -detectionAngle, 0) * transform.forward;
        Gizmos.DrawLine(transform.position, transform.position + direction * detectionRange);

        Gizmos.DrawWireSphere(transform.position, detectionRange);
    }

}
