/// <summary>
/// One value per enemy script; the enemy settings map each to its prefab.
/// </summary>
public enum EnemyType
{
    BASIC,
    HORIZONTAL,
    STRAIGHT,
    TAME_TUTORIAL,
    AGGRESIVE_TUTORIAL,
    SHATTER,
    HOMING,
    EXPANDING,
    CHIDORI,
    STOPGO,
}
