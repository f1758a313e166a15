/// <summary>
/// Sound effect identifiers grouped by category. Each group starts at its own multiple of 100, so a
/// value can be added to one group without renumbering the others.
/// </summary>
public enum AudioID
{
    #region Gameplay
    /// <summary>
    /// Every member has an explicit value, so reordering or inserting lines changes no existing
    /// member's number.
    /// </summary>
    CHAR_BOUNCE = 0,
    COIN_COLLECT = 1,
    ENEMY_COLLECT = 2,
    ENEMY_SPAWN = 3,
    ENEMY_DESTROY = 4,
    WALL_COLLIDE = 5,
    HIGH_SCORE = 6,
    GAME_OVER = 7,
    COUNTDOWN_TICK = 8,
    REVIVE_PLAYER = 9,
    RESUME_COUNTDOWN = 10,
    #endregion

    #region Gameplay Enemies Audio
    /// <summary>
    /// The gap after RESUME_COUNTDOWN, values 11 to 99, leaves room for more gameplay sounds.
    /// </summary>
    NORMAL_ENEMY = 100,
    SHATTER_ENEMY = 101,
    HOMING_ENEMY = 102,
    EXPANDING_ENEMY = 103,
    CHIDORI_ENEMY = 104,
    HORIZONTAL_ENEMY = 105,
    STOPGO_ENEMY = 106,
    #endregion

    #region UI SFX
    PLAY_BUTTON = 200,
    TITLE_SMASHING = 201,
    GENERAL_BUTTON = 202,
    CANCEL_BUTTON = 203,
    POPUP_PANEL = 204,
    UI_WHOOSHING = 205,
    MAIN_UI_WHOOSH = 206,
    #endregion

    #region IAP
    IAP_PURCHASE = 300,
    IAP_SUCCESS_JINGLE = 301,
    IAP_SUCCESS_COIN = 302,
    IAP_COIN_ENTER = 303,
    #endregion

    #region Game Over SFX
    SHUTTLE_DOOR_CLOSE = 400,
    SHUTTLE_DOOR_OPEN = 401,
    HELMET_ONOFF = 402,
    MACHINE_CLAW = 403,
    CHAR_SHUFFLE = 404,
    RESCUE_BUTTON = 405,
    CHAR_CHARGING = 406,
    CHAR_ROCKET = 407,
    CHAR_ALIEN_IMPACT = 408,
    CHAR_UNLOCK = 409,
    ALIENSPACE_IDLE = 410,
    CHAR_OOPS = 411,
    CHAR_OOPS_AD = 412,
    #endregion

    #region Power Up SFX
    /// <summary>
    /// Power-up sounds use 500 to 505, so the next free value in this block is 506.
    /// </summary>
    SHIELD_POWER_ON = 500,
    SHIELD_POWER_OFF = 501,
    CHAIN_LIGHTNING_POWER = 502,
    SCATTER_POWER = 503,
    CLEAR_SCREEN_POWER = 504,
    SCATTER_BOUNCE_POWER = 505,
    #endregion
}
