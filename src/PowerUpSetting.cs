/*
 * Power-up prefabs and per-level numbers loaded from PowerUps.json; GameScene assigns the prefab
 * fields afterwards. The SuperNova numbers are not here: they sit on its prefab's component.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The power-up prefabs and their numbers, one info entry per level (the scripts read level 0).
/// </summary>
[CreateAssetMenu(fileName = "PowerUpSetting", menuName = "Settings/PowerUp", order = 6)]
public class PowerUpSetting : ScriptableObject
{
    public GameObject Shield_Prefab;
    public GameObject ChainLightning_Prefab;
    public GameObject ShatterRock_Prefab;
    public GameObject SuperNova_Prefab;
    public GameObject StraightProjectile_Prefab;

    [Space]
    public List<PowerUp_Shield_Info> shieldInfoList = new List<PowerUp_Shield_Info>();
    public List<PowerUp_ChainLightning_Info> chainLightningInfoList = new List<PowerUp_ChainLightning_Info>();
    public List<PowerUp_ShatterRock_Info> shatterRockInfoList = new List<PowerUp_ShatterRock_Info>();

    /// <summary>
    /// The level indexes the list directly, so a level outside the list throws. GameScene asks for
    /// level 0 to count the charge stars.
    /// </summary>
    public PowerUp_Shield_Info GetPowerUpShieldInfo(int level)
    {
        return shieldInfoList[level];
    }

    public PowerUp_ChainLightning_Info GetPowerUpChainLightningInfo(int level)
    {
        return chainLightningInfoList[level];
    }

    public PowerUp_ShatterRock_Info GetPowerUpShatterRockInfo(int level)
    {
        return shatterRockInfoList[level];
    }
}
