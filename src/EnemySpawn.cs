/*
 * Instantiates enemyPrefab at this transform every timeToSpawn seconds while fewer than nbEnemies
 * are tracked, and drops an enemy from its lists once its MobBase reports dead, which frees a
 * slot.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawn : MonoBehaviour
{
    [SerializeField] private int nbEnemies = 1;
    [SerializeField] private float timeToSpawn = 1f;

    [SerializeField] private GameObject enemyPrefab;
    private List<GameObject> enemies = new List<GameObject>();
    private List<MobBase> mobs = new List<MobBase>();


    float SpawnTimer;
    private void Start()
    {
        SpawnTimer = timeToSpawn;
    }

    void Spawn()
    {
        if (enemies.Count < nbEnemies)
        {
            // The timer only runs while below the cap, so after a death the next spawn comes a
            // full timeToSpawn later.
            SpawnTimer -= Time.deltaTime;
            if (SpawnTimer <= 0f)
            {
                SpawnTimer = timeToSpawn;
                enemies.Add(Instantiate(enemyPrefab, transform.position, transform.rotation));
            }
        }
        if (enemies.Count > 0)
        {
            // mobs is filled lazily to stay index-aligned with enemies. Removing at i shifts the
            // next entry into slot i, which this pass then skips until the next frame.
            for (int i = 0; i < enemies.Count; i++)
            {
                if (mobs.Count <= i)
                {
                    mobs.Add(enemies[i].GetComponent<MobBase>());
                }
                if (mobs[i].dead)
                {
                    enemies.RemoveAt(i);
                    mobs.RemoveAt(i);
                }
            }
        }
    }
    private void Update()
    {      
        Spawn();
    }

}
