/*
 * Spawns, pools and clears enemies by EnemyType, and widens over time the set of types that random
 * spawning may pick. InitManager builds a type-to-data table and pre-creates five BASIC enemies.
 * ResetManager seeds the allowed set with firstType, and AddNewEnemyType adds one more unused type
 * per call. Random spawning picks an allowed type, with a special case for horizontal enemies.
 * Active enemies are tracked in _spawnedEnemyList, while pooled instances count as free whenever
 * they are inactive.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyManager : MonoBehaviour
{
    public static EnemyManager instance;

    public EnemySettings enemySettings;
    [Space]
    public ParticleSystem enemyDeathParticle;

    /// <summary>
    /// Types random spawning may choose. It must hold at least one type, as ResetManager ensures,
    /// before SpawnNewEnemy() is called.
    /// </summary>
    private List<EnemyType> _curAllowedType = new List<EnemyType>();
    private Dictionary<EnemyType, EnemyData> _enemyTable = new Dictionary<EnemyType, EnemyData>();
    private List<EnemyScript> _spawnedEnemyList = new List<EnemyScript>();

    /// <summary>
    /// Every instance ever created, grouped by type. An instance is reusable when its GameObject is
    /// inactive.
    /// </summary>
    private Dictionary<EnemyType, List<EnemyScript>> _enemyPool = new Dictionary<EnemyType, List<EnemyScript>>();
    private List<GameObject> _enemyDeathParticlePool = new List<GameObject>();
    private List<GameObject> _enemyEatenParticlePool = new List<GameObject>();

    [Header("Settings")]
    public EnemyType firstType;


    public void InitManager ()
    {
        instance = this;

        for (int i = 0; i < enemySettings.enemyDataList.Count; i++)
        {
            EnemyData enemyData = enemySettings.enemyDataList[i];
            // When types are duplicated in the settings, the first entry is kept.
            if(!_enemyTable.ContainsKey(enemyData.enemyType))
            {
                _enemyTable.Add(enemyData.enemyType, enemyData);
            }
        }

        //Cache Some Number of Enemy
        for (int i = 0; i < 5; i++)
        {
            CreateNewEnemyObject(EnemyType.BASIC);
        }
        // Left empty here. ResetManager supplies the first type.
        _curAllowedType.Clear();
    }

    public EnemyScript SpawnNewEnemy(EnemyType type)
    {
        EnemyScript e = GetEnemyObject(type);
        // This overload only fetches and tracks the enemy. The caller is expected to place and
        // spawn it.
        _spawnedEnemyList.Add(e);
        return e;
    }

    public void SpawnNewEnemy()
    {
        // With an empty allowed list this picks 0 and the indexing throws, so ResetManager has to
        // run first.
        int randType = Random.Range(0, _curAllowedType.Count);
        EnemyType chosenType = _curAllowedType[randType];

        if(chosenType == EnemyType.HORIZONTAL) //special rule for horizontal
        {
            // A horizontal pick spawns a group of three instead of one enemy.
            for(int i = 0; i < 3; i++)
            {
                bool right = Random.value > 0.5f;
                // When right is true the enemy starts at 10% of the viewport width, near the left
                // edge, and otherwise at 90%. The height is random between 10% and 90%.
                float vpX = right ? 0.1f : 0.9f;
                Vector3 pos = CameraManager.instance.GetWorldPosFromViewport(vpX, Random.Range(0.1f, 0.9f));
                // Z is flattened to 0 so the enemy sits on the gameplay plane regardless of camera
                // depth.
                pos.z = 0;

                // The cast relies on the HORIZONTAL prefab carrying a HorizontalEnemy component.
                HorizontalEnemy h = GetEnemyObject(EnemyType.HORIZONTAL) as HorizontalEnemy;
                // The direction is set before SpawnEnemy places and starts the enemy.
                h.SetUpEnemy(right);
                _spawnedEnemyList.Add(h);
                h.SpawnEnemy(pos);
            }
        }
        else
        {
            Vector3 spawnPos = CameraManager.instance.GetRandomPosInScreen();
            spawnPos.z = 0;

            EnemyScript e = GetEnemyObject(chosenType);
            _spawnedEnemyList.Add(e);

            e.SpawnEnemy(spawnPos);
        }

        
    }

    private EnemyScript GetEnemyObject(EnemyType type)
    {
        if (_enemyPool.ContainsKey(type))
        {
            for (int i = 0; i < _enemyPool[type].Count; i++)
            {
                // Returns the first inactive instance of the type. Otherwise a new one is created.
                if (!_enemyPool[type][i].gameObject.activeInHierarchy)
                {
                    return _enemyPool[type][i];
                }
            }
        }

        return CreateNewEnemyObject(type);
    }

    private EnemyScript CreateNewEnemyObject(EnemyType type)
    {
        GameObject go = Instantiate(_enemyTable[type].enemyPrefab);
        // Created inactive so the pool treats it as free until it is spawned.
        go.gameObject.SetActive(false);
        EnemyScript e = go.GetComponent<EnemyScript>();
        e.InitEnemy(_enemyTable[type]);

        // Pooled under the enemyType the component reports after InitEnemy, not necessarily the
        // type that was requested.
        if(!_enemyPool.ContainsKey(e.enemyType))
        {
            _enemyPool.Add(e.enemyType, new List<EnemyScript>());
        }

        _enemyPool[e.enemyType].Add(e);
        return e;
    }

    public EnemyScript[] GetEnemies(int EnemyCount = 1)
    {
        List<EnemyScript> enemyToReturn = new List<EnemyScript>();

        // Clamped to what is spawned. Asking for 3 with 2 spawned returns 2, in spawn order.
        if (EnemyCount > this._spawnedEnemyList.Count)
            EnemyCount = this._spawnedEnemyList.Count;

        for (int i = 0; i < EnemyCount; i++)
        {
            enemyToReturn.Add(_spawnedEnemyList[i]);
        }

        return enemyToReturn.ToArray();
    }

    public void ClearAllEnemies()
    {
        for(int i = 0; i < _spawnedEnemyList.Count; i++)
        {
            _spawnedEnemyList[i].KillEnemy();
        }

        _spawnedEnemyList.Clear();
    }

    public void SpawnEnemyDeathParticle(Vector3 particleSpawnPos)
    {
        GameObject particle = GetEnemyDeathParticle();
        particle.transform.position = particleSpawnPos;
        // Positioned before activation so it does not show at its old spot. It becomes reusable
        // only once something deactivates it again.
        particle.SetActive(true);
    }

    public void RemoveEnemy(EnemyScript es, bool score)
    {
        // Removed from tracking first. Scoring, when requested, happens before the kill.
        _spawnedEnemyList.Remove(es);

        if(score)
            es.ScoreEnemy();

        es.KillEnemy();

        // The player's score is truncated to an int for display.
        UIManager.instance.ingamePanel.UpdateScoreText((int)PlayerManager.instance.curScore);
    }
    
    public void ResetManager()
    {
        _curAllowedType.Clear();
        _curAllowedType.Add(firstType);
        ClearAllEnemies();
    }

    public void StopSpawn()
    {
        for(int i = 0; i < _spawnedEnemyList.Count; i++)
        {
            _spawnedEnemyList[i].StopEnemy();
        }
    }

    public void PauseEnemies()
    {
        for(int i = 0; i < _spawnedEnemyList.Count; i++)
        {
            _spawnedEnemyList[i].PauseEnemy();
        }
    }

    public void ResumeEnemies()
    {
        for (int i = 0; i < _spawnedEnemyList.Count; i++)
        {
            _spawnedEnemyList[i].ResumeEnemy();
        }
    }

    //called by scoring, added new type of enemy
    public void AddNewEnemyType()
    {
        // Stops once the allowed list is as long as enemySettings.allowedTypes.
        if (_curAllowedType.Count >= enemySettings.allowedTypes.Count)
            return; //Max All Type

        // Builds the types not yet allowed, and one of them is picked uniformly.
        List<EnemyType> tempReplenish = new List<EnemyType>(enemySettings.allowedTypes);

        for (int i = 0; i < _curAllowedType.Count; i++)
        {
            tempReplenish.Remove(_curAllowedType[i]);
        }

        int random = Random.Range(0, tempReplenish.Count);

        _curAllowedType.Add(tempReplenish[random]);
    }

    public GameObject GetEnemyDeathParticle()
    {
        for(int i = 0; i < _enemyDeathParticlePool.Count; i++)
        {
            if(!_enemyDeathParticlePool[i].activeInHierarchy)
            {
                return _enemyDeathParticlePool[i];
            }
        }
        return CreateNewEnemyDeathParticle();
    }

    public GameObject CreateNewEnemyDeathParticle()
    {
        GameObject particle = Instantiate(enemyDeathParticle.gameObject);
        particle.SetActive(false);
        _enemyDeathParticlePool.Add(particle);
        return particle;
    }
    
}
