/*
 * Plain serializable classes, each holding one section of saved state: owned characters, score,
 * coins and timers, achievement progress, and tutorial and social flags.
 */
using System.Collections.Generic;
using System;

[System.Serializable]
public class CharacterSaveData
{
    public List<int> ownedCharacterList;
    public int lastChosenCharID;
}

[System.Serializable]
public class PlayerSaveData
{
    public int highScore;
    public int coins;
    public DateTime nextAdTime;
    public DateTime nextFreeCoinTime;
}

[System.Serializable]
public class AchievementSaveData
{
    public List<AchievementSave> achievementSaveList;
}

[System.Serializable]
public class AchievementSave
{
    public AchievementType achvType;
    /// <summary>
    /// Amount and level are kept together per entry, and achvType ties the entry to its
    /// achievement.
    /// </summary>
    public int achvAmount;
    public int achvLevel;
}

[System.Serializable]
public class TutorialSaveData
{
    public bool completedTutorial;
}

[System.Serializable]
public class SocialSaveData
{
    public bool visitedFB;
    public bool visitedGooglePlay;
    public bool connectedBefore;
}
