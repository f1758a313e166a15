/*
 * String keys naming each save section, one per save-data class, plus a version key.
 */
using UnityEngine;

public class SaveDataKeys
{
    public const string VersionKey = "_Version_";
    public const string CharacterKey = "_Character_";
    public const string PlayerKey = "_Player_";
    public const string AchievementKey = "_Achievement_";
    public const string TutorialKey = "_Tutorial_";
    public const string SocialKey = "_Social_";
}
