/// <summary>
/// Which screen has the player's attention; UIManager sends the back key by this state.
/// </summary>
public enum UIState
{
    MAIN,
    IN_GAME,
    PAUSED,
    REVIVE,
    GAME_OVER,
    SETTINGS,
    SHOP,
    CHARACTER,
    CREDITS,
    GACHA,
    INFO_PROMPT,
    COMFIRM_PROMPT,
    DISABLED,
}
