/*
 * Keeps a single persistent instance that throttles enemies by their distance to the player and
 * sends group commands through delegate lists. Enemies subscribe themselves through the Add
 * methods. gameStart runs Init, which gathers the enemies and starts the distance checks.
 * playerDeathEvent runs ResetAction, which stops the checks, empties the list and drops every
 * subscription, so earlier subscribers receive nothing after a reset.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Linq;

public class EnemyManager : MonoBehaviour
{
    public static EnemyManager instance;

    [SerializeField] private float distanceScriptThreshold;
    [SerializeField] private float distanceViewThreshold;

    private List<IEnemy> enemies = new List<IEnemy>();
    
    private Action enemyRespawn = null;
    private Action<bool> enemyActive = null;
    private Action<bool> enemyAttack = null;
    private Action enemyHit = null;
    private Action reloadEnemy = null;

    private Player player = null;

    private bool hasInit = false;
    /// <summary>
    /// A second copy destroys itself, and the first survives scene loads, so instance always refers
    /// to the original.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    private void Start()
    {
        GameEvent.GetInstance().playerDeathEvent += ResetAction;
        GameEvent.GetInstance().gameStart += Init;
    }

    private void Init()
    {
        hasInit = true;
        player = FindAnyObjectByType<Player>();

        // FindObjectsOfType skips inactive objects by default, so only enemies active when the
        // game starts are tracked.
        enemies = FindObjectsOfType<MonoBehaviour>().OfType<IEnemy>().Distinct().ToList();
    }
    private void Update()
    {
        if (hasInit)
        {
            foreach (IEnemy enemy in enemies)
            {
                // Random.Range(0, 3) returns 0, 1 or 2, so about two thirds of the enemies are
                // checked each frame, spreading the cost.
                if (UnityEngine.Random.Range(0, 3) != 1)
                {
                    GameObject enemyGameObject = (enemy as MonoBehaviour).gameObject;

                    if (enemyGameObject != null && player != null)
                    {

                        // Squared distance is compared with squared thresholds to avoid a square
                        // root; a threshold of 30 compares against 900. The branches assume
                        // distanceScriptThreshold is larger than distanceViewThreshold: beyond it
                        // the enemy is deactivated, between the two it is hidden, and inside the
                        // view range it is shown again only if still alive.
                        float distance = Vector3.SqrMagnitude(enemyGameObject.transform.position - player.transform.position);

                        if (distance > (distanceScriptThreshold * distanceScriptThreshold))
                        {
                            enemyGameObject.GetComponent<IEnemy>().DeactiveEnemy();

                        }
                        else if (distance > (distanceViewThreshold * distanceViewThreshold))
                        {
                            (enemyGameObject.GetComponent<IEnemy>() as MonoBehaviour).gameObject.SetActive(false);
                        }
                        else if (enemyGameObject.GetComponent<IEnemy>().GetLife() > 0)
                        {
                            (enemyGameObject.GetComponent<IEnemy>() as MonoBehaviour).gameObject.SetActive(true);
                            enemyGameObject.GetComponent<IEnemy>().ActiveEnemy();
                        }
                    }
                }
            }
        }
    }

    public void AddRespawn(Action _enemy)
    {
        enemyRespawn += _enemy;
    }

    public void AddReload(Action _enemy)
    {
        reloadEnemy += _enemy;
    }

    /// <summary>
    /// One-shot: subscribers run once and the list is cleared, so each needs to register again for
    /// the next reload.
    /// </summary>
    public void LaunchReload()
    {
        reloadEnemy?.Invoke();
        reloadEnemy = null;
    }

    public void AddActive(Action<bool> _enemyActive)
    {
        enemyActive += _enemyActive;
    }

    public void SubStractRespawn(Action _enemy)
    {
        enemyRespawn -= _enemy;
    }

    /// <summary>
    /// Objects are switched on before their respawn handlers run, so each Reload acts on an active
    /// object.
    /// </summary>
    public void RespawnEnemies()
    {
        enemyActive?.Invoke(true);
        enemyRespawn?.Invoke();
    }

    public void AddHit(Action _enemyHit)
    {
        enemyHit += _enemyHit;
    }

    /// <summary>
    /// One-shot, like LaunchReload.
    /// </summary>
    public void ResetHitEnemies()
    {
        enemyHit?.Invoke();
        enemyHit = null;
    }

    public void AddAttack(Action<bool> _enemyAttack)
    {
        enemyAttack += _enemyAttack;
    }

    public void EnemiesAttack(bool _isAttacking)
    {
        enemyAttack?.Invoke(_isAttacking);
    }

    public void ResetAction()
    {
        hasInit = false;
        enemies.Clear();
        enemyRespawn = null;
        enemyActive = null;
        enemyAttack = null;
        enemyHit = null;
        reloadEnemy = null;
    }
}
