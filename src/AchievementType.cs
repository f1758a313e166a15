/// <summary>
/// Kinds of achievement progress stored in each AchievementSave entry.
/// </summary>
public enum AchievementType
{
    MATCH_PLAYED,
    ADS_WATCHED,
    SCORE_POINTS,
    COIN_COLLECTED,
    ENEMIES_EATEN,
    CLOSE_CALLS,
    UNLOCK_LIMITEDHERO,
    UNLOCK_CHARACTER,
}
