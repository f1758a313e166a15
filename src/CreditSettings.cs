/*
 * Asset listing every credits entry, loaded from Credits.json by GameScene.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "CreditSettings", menuName = "Settings/Credit", order = 5)]
public class CreditSettings : ScriptableObject
{
    public List<CreditData> creditDataList = new List<CreditData>();
}
