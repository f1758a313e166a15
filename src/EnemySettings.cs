using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every enemy's data, and the types a round may add as it gets harder.
/// </summary>
[CreateAssetMenu(fileName = "EnemySettings", menuName = "Settings/Enemy", order = 3)]
public class EnemySettings : ScriptableObject
{
    public List<EnemyData> enemyDataList = new List<EnemyData>();
    public List<EnemyType> allowedTypes = new List<EnemyType>();
}
