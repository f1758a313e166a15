using UnityEngine;
using UnityEngine.SocialPlatforms;
using CodeStage.AntiCheat.ObscuredTypes;
#if UNITY_IOS
using UnityEngine.SocialPlatforms.GameCenter;
#endif

public class AchievementBase
{
    ObscuredInt _achvLevel;
    ObscuredInt _achvAmount;

    AchievementData _storedData;

    public AchievementBase() {}

    public int Level { get { return _achvLevel; } }
    public int Amount { get { return _achvAmount; } }

    public void InitAchievement(AchievementData data)
    {
        _storedData = data;
    }
    public void LoadAchievement(int amount, int level)
    {
        _achvAmount = amount;
        _achvLevel = level;
    }
    public void UpdateAchievement(ObscuredInt amount, IncrementType type)
    {
        if(type == IncrementType.INCREASE)
        {
            _achvAmount += amount;
        }else if(type == IncrementType.HIGHEST)
        {
            if(amount > _achvAmount)
            {
                _achvAmount = amount;
            }
        }else if(type == IncrementType.LOWEST)
        {
            if(amount < _achvAmount)
            {
                _achvAmount = amount;
            }
        }else if(type == IncrementType.OVERRIDE)
        {
            _achvAmount = amount;
        }
        // Check if its complete
        CheckAchievement();
    }
    public void ForceCheckAchievement()
    {
        for(int i = 0;i < _storedData.achvReq.Count;i++)
        {
            if(_achvAmount >= _storedData.achvReq[i])
            {
                // Unlock ach here
                SocialManager.instance.ReportAchievementCompleted(_storedData.GetAchievementID(i));
            }
        }
    }

    private void CheckAchievement()
    {
        if(Level < _storedData.achvReq.Count)
        {
            if(_achvAmount >= _storedData.achvReq[Level])
            {
                // Achv reached!
                ReportAchievement();
                _achvLevel++;
                CheckAchievement();
            }
        }
    }
    private void ReportAchievement()
    {
        SocialManager.instance.ReportAchievementCompleted(_storedData.GetAchievementID(Level));
    }

    // Getters
    public AchievementType GetAchievementType()
    {
        return _storedData.achvType;
    }
}
