/*
 * Drives a dog enemy as a state machine on the action field. Update first checks death and
 * detection, then UpdateState runs one handler for the current state, and each handler steers the
 * NavMeshAgent or the transform and picks the next state. DogAnimatorScript feeds back into it: it
 * ends bites by switching to Choose, and it shifts the inFront, behind, lenght and counter
 * tallies. GetDistanceAttackInformation, GetAttackInformation and GetCounterPlayerInformation read
 * those tallies to vary spacing, attack interval, bite speed and agent speed. Start registers
 * Reload, SetActive and SetIsInCamp with EnemyManager, so respawn, activation and camp state are
 * driven from there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Dog : Mob, IEnemy
{
    [SerializeField] private Transform bodyTransform;
    [SerializeField] private GameObject EnemyWeapon;
    [SerializeField] private GameObject DeadBloodParticle;

    [SerializeField]
    public GameObject HowerScript;

    [SerializeField] private List<GameObject> listDir;
    private statsLv statsDog;


    /// <summary>
    /// Serves both as the detection radius and as the scale of each random wander step.
    /// </summary>
    [SerializeField] int DetectPlayerRange = 10;

    //Action for animation
    public bool isWander = true;
    public bool canLook = true;

    public Player player;
    public NavMeshAgent agent;
    public Animator anim;
    public CapsuleCollider weaponCollider;
    public CapsuleCollider bodyCollider;

    /// <summary>
    /// Choose lasts a single frame after a bite ends. Howler and IsTouch have no case in
    /// UpdateState, so the dog idles in them until something outside sets another state;
    /// HowerDesactived sets None after the howl.
    /// </summary>
    public enum Actionning
    { Wander, Howler, None, Move, Retreat, TurnAround, Attack, CounterAttack, Choose, IsTouch, Dead }

    public Actionning action;

    //Action time
    private float wanderTimer;

    //Dogs Action
    private int turnAroundDirection;
    private int turnAroundCounterDirection;
    /// <summary>
    /// Chosen from 0 to 3 and passed to the animator as "RandomBite".
    /// </summary>
    private int randomBite;

    //instance value
    private float speedAnimAttack = 1.0f;
    /// <summary>
    /// The dog chases until it is within 5 units, and it bites from within 1.5 units.
    /// </summary>
    private float StoppingDistanceMove = 5.0f;
    private float StoppingDistanceAttack = 1.5f;
    /// <summary>
    /// attackRate is a countdown in seconds that only runs while the dog is in bite range.
    /// attackRateInit is the value it reloads to, kept between 0.75 and 5 by GetAttackInformation.
    /// </summary>
    public float attackRate = 5.0f;
    public float attackRateInit = 5.0f;

    public bool attacking = false;

    private float timeToRetreat = 3.0f;
    private float timeToTurnAround = 3.0f;

    Quaternion bodyRotation;

    /// <summary>
    /// Both tallies start at the midpoint 50; the decision code compares them against 47 and 53, so
    /// a few nudges either way change behaviour.
    /// </summary>
    public int lenght = 50;
    public int counter = 50;

    /// <summary>
    /// Running balance of where the player stood when SetAttackInformation fired; only which of the
    /// two is larger matters.
    /// </summary>
    public int behind = 0;
    public int inFront = 0;
    public bool afterAttack = false;
    private float timerAfterAttack = 0f;

    /// <summary>
    /// Set to the dog's own transform in Start, so LookAt here rotates the dog itself before
    /// LookPlayer overwrites the rotation.
    /// </summary>
    private Transform rotationLookAt;
    private float actualRotate;


    private void Start()
    {
        //Find player
        player = FindObjectOfType<Player>();

        // First step of action
        action = Actionning.Wander;

        //Get components
        agent = GetComponent<NavMeshAgent>();
        anim = GetComponentInChildren<Animator>();
        statsDog = GetComponent<statsLv>();

        // Pose and life are captured once here, so Reload can restore them after death or a reset.
        InitRotation = transform.rotation;
        InitPose = transform.position;
        maxLife = (int)statsDog.GetLife();
        life = maxLife;
        lifeBeforeBackstab = life;

        //generate a random time
        wanderTimer = UnityEngine.Random.Range(2.0f, 4.0f);
        weaponCollider = EnemyWeapon.GetComponentInChildren<CapsuleCollider>();
        // Stays off until ActiveCollider turns it on during a bite.
        weaponCollider.enabled = false;
        rotationLookAt = gameObject.transform;
        // The dog subscribes only here, so it stops receiving these calls after
        // EnemyManager.ResetAction clears its lists.
        EnemyManager.instance.AddRespawn(Reload);
        EnemyManager.instance.AddActive(gameObject.SetActive);
        EnemyManager.instance.AddAttack(SetIsInCamp);

        endRotateAround = 45f;
        angleRightRotate = -45f;
        actualRotate = 0f;

    }

    /// <summary>
    /// Restores the spawn state. The agent is disabled while the transform is moved, so it does not
    /// pull the dog back, and it is re-enabled with its path cleared afterwards.
    /// </summary>
    public override void Reload()
    {
        agent.velocity = Vector3.zero;
        agent.enabled = false;

        transform.rotation = InitRotation;
        transform.position = InitPose;
        bodyCollider.enabled = true;

        playerIsDetected = false;
        canLook = true;
        HowerScript.GetComponent<Howling>().Reload();

        weaponCollider.enabled = false;
        dead = false;
        attack = false;
        backstab = false;
        doCounterAttack = false;
        attacking = false;

        deadTimer = 0.0f;
        attackRate = attackRateInit;
        timeToRetreat = 3.0f;
        timeToTurnAround = 3.0f;

        life = maxLife;
        lifeBeforeBackstab = life;

        anim.SetTrigger("Respawn");
        anim.SetBool("IsDead", dead);
        anim.SetFloat("Velocity", 0f);

        agent.enabled = true;
        agent.ResetPath();
        action = Actionning.Wander;

        actualRotate = 0f;
    }

    /// <summary>
    /// A backstab counts as detection even outside the range. Stopping the agent holds the dog in
    /// place during the Howler state, which has no handler.
    /// </summary>
    override protected void DetectPlayer()
    {
        if (Vector3.Distance(player.transform.position, transform.position) <= DetectPlayerRange || backstab)
        {
            action = Actionning.Howler;
            this.playerIsDetected = true;
            agent.isStopped = true;
        }
    }

    /// <summary>
    /// A new random point on the ground plane, up to DetectPlayerRange away, is chosen once the
    /// agent is within 1 unit of its destination. isWander then stays false until EndBreakDog sets
    /// it again. If no NavMesh point lies within 1 unit of the candidate, the method returns and
    /// retries on the next frame.
    /// </summary>
    void Wander()
    {
        if (this.isWander)
        {
            if (agent.remainingDistance <= 1f)
            {
                Vector3 direction = UnityEngine.Random.insideUnitSphere;
                direction.y = 0f;
                direction *= DetectPlayerRange;

                if (!NavMesh.SamplePosition(transform.position + direction, out var hit, 1f, -1))
                    return;

                agent.SetDestination(transform.position + direction);

                this.isWander = false;
                return;
            }
        }
    }

    /// <summary>
    /// Within 5 units the dog stops, and it goes to Attack only if it has detected the player,
    /// which also allows one new counterattack. Farther away it switches to Move.
    /// </summary>
    void None()
    {
        if (Vector3.Distance(player.transform.position, transform.position) <= StoppingDistanceMove)
        {
            agent.isStopped = true;
            if (this.playerIsDetected)
            {
                action = Actionning.Attack;
                doCounterAttack = false;
            }
        }
        else
            action = Actionning.Move;
    }
    override protected void Move()
    {
        if (Vector3.Distance(player.transform.position, transform.position) > StoppingDistanceMove)
        {
            agent.isStopped = false;
            agent.SetDestination(player.transform.position);
        } else
        action = Actionning.None;
    }

    /// <summary>
    /// Backs away by subtracting forward velocity while timeToRetreat counts down from 3 s. The
    /// checks don't return, so a state change and one backing step can happen in the same frame. If
    /// the player closes within 1.5 units after at least 1 s, attackRate is zeroed so the bite
    /// starts at once. When the timer runs out, the dog returns to None.
    /// </summary>
    void Retreat()
    {
        attackRate = attackRateInit;
        timeToRetreat -= Time.deltaTime;
        agent.ResetPath();

        if (Vector3.Distance(player.transform.position, transform.position) > StoppingDistanceMove)
        {
                action = Actionning.Move;
                timeToRetreat = 3.0f;
        } else if (Vector3.Distance(player.transform.position, transform.position) <= StoppingDistanceAttack && timeToRetreat < 2.0f)
        {
                attackRate = 0.0f;
                action = Actionning.Attack;
                timeToRetreat = 3.0f;
        }

        if (this.timeToRetreat > 0.0f)
        {
            agent.isStopped = false;
            agent.velocity -= transform.forward * agent.speed * Time.deltaTime;
        }
        else
        {
            action = Actionning.None;
            timeToRetreat = 3.0f;
        }
    }
    /// <summary>
    /// Circles the player for up to 3 s, turning 20 × agent.speed degrees per second around it (at
    /// speed 7 that is 140°/s). turnAroundDirection, picked at the last bite, sets the side. Facing
    /// is lerped toward the tangent given by the cross product with up. The exit to Move beyond 7
    /// units does not reset timeToTurnAround.
    /// </summary>
    void TurnAround()
    {
        agent.isStopped = false;
        timeToTurnAround -= Time.deltaTime;
        agent.ResetPath();

        if (Vector3.Distance(player.transform.position, transform.position) > StoppingDistanceMove + 2.0f)
        {
            action = Actionning.Move;
        }

        if (Vector3.Distance(player.transform.position, transform.position) <= StoppingDistanceAttack && timeToTurnAround < 2.0f)
        {
            attackRate = 0.0f;
            action = Actionning.Attack;
            timeToTurnAround = 3.0f;
        }

        switch (turnAroundDirection)
        {
            case 0:
                transform.RotateAround(player.transform.position, Vector3.up, (20 * Time.deltaTime  * agent.speed));
                transform.forward = Vector3.Lerp(transform.forward, Vector3.Cross(player.transform.position - transform.position, Vector3.up), Time.deltaTime * 10);
                break;
            default:
                transform.RotateAround(player.transform.position, Vector3.up, (-20 * Time.deltaTime * agent.speed));
                transform.forward = Vector3.Lerp(transform.forward, -Vector3.Cross(player.transform.position - transform.position, Vector3.up), Time.deltaTime * 10);
                break;
        }
        // The dog moves by transform here rather than by the agent, so the walk animation is
        // driven by hand; Update skips its velocity write in this state.
        anim.SetFloat("Velocity", 1f);

        if (timeToTurnAround <= 0.0f)
        {
            canLook = true;
            action = Actionning.None;
            timeToTurnAround = 3.0f;
        }
    }
    /// <summary>
    /// Adjusts the bite animation speed. "+" only acts when attackRateInit is in (0.75, 1.5]: it
    /// adds 0.1 below 1.3 and 0.3 from 1.3 up to 2. "-" subtracts 0.3 or 0.1 in two bands. The
    /// result is clamped to [1, 2]; for example, 1.9 with "+" gives 2.2, which is clamped to 2. Any
    /// other operator logs and returns before the clamp.
    /// </summary>
    void ChangeSpeedAttack(string operate)
    {
        if (operate == "+")
        {
            if (attackRateInit > 0.75f && attackRateInit <= 1.5f)
            {
                if (speedAnimAttack < 1.3f)
                {
                    speedAnimAttack += 0.1f;
                }
                else
                {
                    if (speedAnimAttack < 2f)
                    {
                        speedAnimAttack += 0.3f;
                    } 
                }
            }

        }
        else if (operate == "-")
        {
            if (attackRateInit > 0.75f && attackRateInit <= 1.5f)
            {
                if (speedAnimAttack > 1.3f)
                {
                    speedAnimAttack -= 0.3f;

                }
            }
            else if (attackRateInit > 1.5f && attackRateInit <= 2f)
            {
                if (speedAnimAttack >= 1.3f  && speedAnimAttack > 1.0f)
                {
                    speedAnimAttack -= 0.1f;
                }
            }

        }
        else
        {
            Debug.Log("utilisez soit '+' ou '-' ");
            return;
        }

        if (speedAnimAttack > 2.0f)
        {
            speedAnimAttack = 2.0f;
        }
        else
        {
            if (speedAnimAttack < 1.0f)
            {
                speedAnimAttack = 1.0f;
            }
        }
    }

    /// <summary>
    /// Slows attacks by 0.0625 s (capped at 5) when the player was mostly behind, and speeds them
    /// up by 0.125 s (floored at 0.75) when mostly in front; a tie changes nothing. From 5, it
    /// takes 28 front-heavy bites to reach 1.5, where ChangeSpeedAttack("+") starts to act.
    /// </summary>
    void GetAttackInformation()
    {
        if (behind > inFront)
        {
            attackRateInit += 0.0625f;
            if (attackRateInit >= 5.0f)
            {
                attackRateInit = 5.0f;
            }
            ChangeSpeedAttack("-");
        }
        else if (inFront > behind)
        {
            attackRateInit -= 0.125f;
            if (attackRateInit < 0.75f)
            {
                attackRateInit = 0.75f;
            }
            ChangeSpeedAttack("+");
        }
    }

    /// <summary>
    /// Runs once in Choose, and the first matching branch wins, so order matters. lenght is an int,
    /// so &gt;53 means 54 or more. Example: lenght 62, counter 50, inFront &gt; behind fails the
    /// counterattack and both TurnAround tests and lands in Retreat. A counterattack is allowed
    /// once until None re-arms doCounterAttack, and direction 0 means a straight lunge with no
    /// orbit.
    /// </summary>
    void GetDistanceAttackInformation()
    {
        if (lenght < 47)
        {
            action = Actionning.Retreat;
        }
        else if (lenght > 53 && counter > 53 && inFront > behind && lenght < 65 && !doCounterAttack)
        {
            action = Actionning.CounterAttack;
            DoRetreat = true;
            doCounterAttack = true;
            turnAroundCounterDirection = UnityEngine.Random.Range(0, 3);

        }
        else if (lenght > 53 && behind > inFront && lenght < 65)
        {
            action = Actionning.TurnAround;
        }
        else if (lenght > 53 && behind < inFront && lenght < 60)
        {
            action = Actionning.TurnAround;
        }
        else if (lenght >= 60 && lenght <= 70 && inFront > behind)
        {
            action = Actionning.Retreat;
        }
        else
        {
            action = Actionning.None;
        }
    }

    /// <summary>
    /// A counter of 53 or more raises speed by 0.25 up to 10; 47 or less lowers it by 0.25 down to
    /// a floor of 7; values from 48 to 52 change nothing. afterAttack is cleared only when speed
    /// changes, so further SetSpeedValue calls do nothing until the next bite ends.
    /// </summary>
    void GetCounterPlayerInformation()
    {
        if (counter >= 53)
        {
            if (agent.speed < 10f)
            {
                agent.speed += 0.25f;
                afterAttack = false;
                timerAfterAttack = 0f;
            }
        }
        else if (counter <= 47)
        {
            if (agent.speed > 7f)
            {
                agent.speed -= 0.25f;
                afterAttack = false;
                timerAfterAttack = 0f;
            } else
            {
                agent.speed = 7f;
            }

        }
    }

    /// <summary>
    /// Called every frame from Update, so it measures time since EndAttack set afterAttack; it
    /// resets after 7 s. The return value is used only by SetSpeedValue.
    /// </summary>
    float SetCounterPlayerInformation()
    {
        if (afterAttack)
        {
            timerAfterAttack += Time.deltaTime;
        }
        if (timerAfterAttack > 7f)
        {
            timerAfterAttack = 0f;
            afterAttack = false;
        }
        return (timerAfterAttack);
    }

    /// <summary>
    /// Phase flags of a counterattack: first back off, then lunge; doCounterAttack blocks repeats.
    /// </summary>
    bool DoRetreat = false;
    bool DoTurn = false;
    bool doCounterAttack = false;

    /// <summary>
    /// After the first counterattack the back-off phase restarts from 0.25 s, the value written
    /// when that phase ends.
    /// </summary>
    public float timerCounterRetreat = 0.5f;
    public float timerCounterTurn = 0.5f;

    /// <summary>
    /// The back-off phase pushes away only while the player is within 2 units. When it ends, the
    /// lunge phase can start in the same frame: speed 10, pushing forward while at least 1 unit
    /// from the player, and optionally orbiting. The lunge ends in Attack with a 0.25 s countdown
    /// and speed reset to 5.
    /// </summary>
    void CounterAttack()
    {
        if (DoRetreat)
        {
            timerCounterRetreat -= Time.deltaTime;
            agent.ResetPath();

            if (timerCounterRetreat > 0.0f)
            {
                if (Vector3.Distance(player.transform.position, transform.position) <= 2.0f)
                {
                    agent.isStopped = false;
                    agent.velocity -= transform.forward * agent.speed * Time.deltaTime;
                }
            }
            else
            {
                DoRetreat = false;
                timerCounterRetreat = 0.25f;
                DoTurn = true;
            }
        }
        if (DoTurn)
        {
            timerCounterTurn -= Time.deltaTime;
            agent.speed = 10f;
            agent.ResetPath();

            if (timerCounterTurn > 0.0f)
            {
                if (Vector3.Distance(player.transform.position, transform.position) >= 1.0f)
                {
                    agent.isStopped = false;
                    agent.velocity += transform.forward * agent.speed * Time.deltaTime;
                }

                agent.isStopped = false;

                switch (turnAroundCounterDirection)
                {
                    case 0:
                        break;
                    case 1:
                        transform.RotateAround(player.transform.position, Vector3.up, (20 * Time.deltaTime * agent.speed));
                        break;
                    case 2:
                        transform.RotateAround(player.transform.position, Vector3.up, (-20 * Time.deltaTime * agent.speed));
                        break;
                }
            }
            else
            {
                DoTurn = false;
                timerCounterTurn = 0.5f;
                attackRate = 0.25f;
                agent.speed = 5f;
                action = Actionning.Attack;
            }
        }
    }

    /// <summary>
    /// Closes to 1.5 units unless a bite is already playing, and counts attackRate down only while
    /// in range and not biting. At zero it starts a bite: it sets the animation speed, picks a bite
    /// and a circling side, retunes attackRateInit and locks facing. The state stays Attack until
    /// EndAttack switches to Choose.
    /// </summary>
    override protected void Attack()
    {
            if (Vector3.Distance(player.transform.position, transform.position) > StoppingDistanceAttack && !attacking)
            {
                agent.isStopped = false;
                agent.SetDestination(player.transform.position);
                attack = false;
            }
            else
            {
                agent.isStopped = true;
                attack = true;
            }
            if (canLook)
            {
                // The blend factor is deltaTime × speed; at 60 fps and speed 7, each frame covers
                // about 12% of the remaining turn.
                transform.forward = Vector3.Lerp(transform.forward, player.transform.position - transform.position, Time.deltaTime * agent.speed);
            }
            if (attack && !attacking)
            {
                attackRate -= Time.deltaTime;
            }
            if (attackRate <= 0.0f)
            {
                attacking = true;
                attackRate = attackRateInit;
                agent.isStopped = true;
                anim.SetFloat("SpeedHit", speedAnimAttack);
                randomBite = UnityEngine.Random.Range(0, 4);

                anim.SetInteger("RandomBite", randomBite);
                anim.SetTrigger("Attack");
                GetAttackInformation();

                turnAroundDirection = UnityEngine.Random.Range(0, 2);

                canLook = false;
            }
    }
    /// <summary>
    /// bodyRotation moves at most 720° per second toward the target, and the transform is placed
    /// one further step past it, so the dog's facing leads the stored rotation. The final two lines
    /// keep only yaw, because the look target uses y = 0 and would otherwise tilt the dog.
    /// </summary>
    override protected void LookPlayer()
    {
        if (playerIsDetected && Vector3.Distance(player.transform.position, transform.position) <= DetectPlayerRange)
        {
            rotationLookAt.LookAt(new Vector3(player.transform.position.x, 0.0f, player.transform.position.z));
            bodyRotation = Quaternion.RotateTowards(bodyRotation, rotationLookAt.rotation, 360 * Time.deltaTime * 2f);

            transform.rotation = Quaternion.RotateTowards(bodyRotation, rotationLookAt.rotation, 360 * Time.deltaTime * 2f);


            bodyRotation = Quaternion.Euler(0f, bodyRotation.eulerAngles.y, 0f);
            transform.rotation = Quaternion.Euler(0f, transform.eulerAngles.y, 0f);
        }
    }
    /// <summary>
    /// dead is set before the check, so the stop and zero-life lines always run. Animation,
    /// particles and the PlayerLV reward fire only on the frame deadTimer is still 0. After 5 s the
    /// object is deactivated. Reload zeroes deadTimer, so the reward repeats after a respawn.
    /// </summary>
    override protected void Dead()
    {
        dead = true;
        bodyCollider.enabled = false;
        weaponCollider.enabled = false;
        if (dead)
        {
            agent.isStopped = true;
            life = 0;
        }
        if (deadTimer == 0.0f)
        {
            anim.SetBool("IsDead", true);
            anim.SetTrigger("Dead");
            DeadBloodParticle.GetComponent<ParticleSystem>().Play();
            PlayerLV.instance.GetMoneyWithLV(statsDog.dataBoss.Lv);
            PlayerLV.instance.refresh = true;
        }
        deadTimer += Time.deltaTime;
        if (deadTimer >= 5.0f)
        {
            gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// LookPlayer runs alongside the states that do not set facing themselves; TurnAround and
    /// Attack write transform.forward directly.
    /// </summary>
    override protected void UpdateState()
    {
        switch (action)
        {
            case Actionning.Wander:
                Wander();
                break;
            case Actionning.None:
                LookPlayer();
                None();
                break;
            case Actionning.Move:
                Move();
                LookPlayer();
                break;
            case Actionning.Retreat:
                LookPlayer();
                Retreat();
                break;
            case Actionning.TurnAround:
                TurnAround();
                break;
            case Actionning.Attack:
                Attack();
                break;
            case Actionning.CounterAttack:
                LookPlayer();
                CounterAttack();
                break;
            case Actionning.Choose:
                GetDistanceAttackInformation();
                break;
            case Actionning.Dead:
                Dead();
                break;
            default:
                break;
        }
    }
    private void Update()
    {
        // Checked before anything else, so zero life forces the Dead state every frame whatever a
        // handler set.
        if (life <= 0)
        {
            action = Actionning.Dead;
        }
        //detect player
        if (!playerIsDetected)
        {
            DetectPlayer();
            if (!backstab)
            {
                // When a backstab lands, detection is held off for this frame. On the next frame
                // DetectPlayer sees backstab and enters Howler regardless of distance.
                TakeBackstab();
                if (backstab)
                {
                    playerIsDetected = false;
                }
            }
        }

        SetCounterPlayerInformation();

        UpdateState();

        // TurnAround moves by transform, so agent velocity would read about zero there and stop
        // the walk animation.
        if (action != Actionning.TurnAround)
        {
            anim.SetFloat("Velocity", agent.velocity.magnitude);
        }

        anim.SetBool("PlayerIsFind", playerIsDetected);
    }

    /// <summary>
    /// Nudges counter by one per call while afterAttack is set: up if within 5 s of the last bite
    /// ending, down otherwise. GetCounterPlayerInformation then adjusts agent speed from it.
    /// </summary>
    public void SetSpeedValue()
    {
        if (afterAttack)
        {
            if (SetCounterPlayerInformation() <= 5f)
            {
                counter++;
                GetCounterPlayerInformation();
            }
            else
            {
                counter--;
                GetCounterPlayerInformation();
            }
        }
    }

    float endRotateAround = 45;
    float angleRightRotate = 45;
    float rotateValue = 1.9f;
}
