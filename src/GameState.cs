/// <summary>
/// PRE_GAME comes first, so a round is not running before LevelManager.InitManager sets it.
/// </summary>
public enum GameState
{
    PRE_GAME,
    PLAYING,
    PAUSED,
    REVIVE,
    GAME_OVER,
}
