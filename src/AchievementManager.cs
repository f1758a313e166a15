/*
 * Keeps one progress tracker per configured achievement, keyed by its type, and saves and restores
 * each tracker's level and amount as JSON through the save-game system. InitManager must run
 * first. It sets the static instance, registers this object under the achievement save key and
 * builds the table from achievementDataList. Gameplay code then reports progress through
 * UpdateAchievement. GetSaveGameData and LoadGameData convert the table to and from an
 * AchievementSaveData list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

public class AchievementManager : MonoBehaviour, ISaveGameHandlers
{
    public static AchievementManager instance;
    public List<AchievementData> achievementDataList = new List<AchievementData>();
    /// <summary>
    /// Filled once in InitManager, where two entries in achievementDataList with the same achvType
    /// make Dictionary.Add throw.
    /// </summary>
    private Dictionary<AchievementType, AchievementBase> _achievementTable = new Dictionary<AchievementType, AchievementBase>();

    public void InitManager()
    {
        instance = this;
        SaveGameManager.instance.RegisterSaveGameHandlers(SaveDataKeys.AchievementKey, this);

        for (int i = 0; i < achievementDataList.Count; i++)
        {
            AchievementBase newAchievement = new AchievementBase();
            newAchievement.InitAchievement(achievementDataList[i]);
            _achievementTable.Add(achievementDataList[i].achvType, newAchievement);
        }
    }

    public void ForceRecheckAchievement()
    {
        foreach (var achv in _achievementTable)
        {
            achv.Value.ForceCheckAchievement();
        }
    }

    public void UpdateAchievement(AchievementType achvType, IncrementType incType, int amount)
    {
        // The indexer throws KeyNotFoundException for a type that had no entry in
        // achievementDataList when InitManager ran.
        _achievementTable[achvType].UpdateAchievement(amount, incType);
    }

    public void OnNewGameData()
    {
    }

    public string GetSaveGameData()
    {
        AchievementSaveData achvSaveData = new AchievementSaveData();
        achvSaveData.achievementSaveList = new List<AchievementSave>();

        foreach (var achv in _achievementTable)
        {
            AchievementSave saveData = new AchievementSave();
            saveData.achvType = achv.Value.GetAchievementType();
            saveData.achvLevel = achv.Value.Level;
            saveData.achvAmount = achv.Value.Amount;
            achvSaveData.achievementSaveList.Add(saveData);
        }

        return JsonConvert.SerializeObject(achvSaveData);
    }

    public void LoadGameData(int version, string loadedData)
    {
        AchievementSaveData achvSaveData = JsonConvert.DeserializeObject<AchievementSaveData>(loadedData);
        // Saved entries whose type is no longer configured are skipped, and configured
        // achievements with no saved entry are left unchanged.
        for (int i = 0; i < achvSaveData.achievementSaveList.Count; i++)
        {
            //load only if the achievement is in the table
            if (_achievementTable.ContainsKey(achvSaveData.achievementSaveList[i].achvType))
            {
                var saveData = achvSaveData.achievementSaveList[i];
                _achievementTable[achvSaveData.achievementSaveList[i].achvType].LoadAchievement(saveData.achvAmount,
                    saveData.achvLevel);
            }
        }
    }
}
