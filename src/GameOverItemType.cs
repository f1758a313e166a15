/// <summary>
/// The offers a game over panel item can show; the locked kinds only show the time left.
/// </summary>
public enum GameOverItemType
{
    TIMER_COIN,
    FREE_COIN,
    ADS,
    LOCKED_ADS,
    LOCKED_TIMER_COIN,
}
