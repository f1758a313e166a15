using UnityEngine;

[System.Serializable]
public class EnemyData
{
    public EnemyType enemyType;
    public GameObject enemyPrefab;
    /// <summary>
    /// Seconds the spawn ring takes before the enemy turns hostile.
    /// </summary>
    public float enemySpawnTime;
    public int enemyRewardPoints;
}
