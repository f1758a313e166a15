/// <summary>
/// PowerUpManager draws from the first four values, so they stay 0 to 3.
/// </summary>
public enum PowerUpType
{
    Shield = 0,
    ChainLightning = 1,
    ShatterRock = 2,
    SuperNova = 3,
}
