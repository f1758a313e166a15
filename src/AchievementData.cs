/*
 * Holds one achievement's settings as an asset: its type, text, the amounts needed per level, and
 * ID lists read by the same level index.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Achv_", menuName = "Settings/Achievement", order = 1)]
public class AchievementData : ScriptableObject {
    public AchievementType achvType;
    public string achvTitle;
    public string achvDesc;
    public List<int> achvReq;
    public List<string> googlePlayAchvID;
    public List<string> iosPlayAchvID;

    public string GetAchievementID(int index)
    {
        return googlePlayAchvID[index];
    }
}
