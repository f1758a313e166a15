/// <summary>
/// How an achievement amount takes a new value. CUMULATIVE is another name for INCREASE: both add up.
/// </summary>
public enum IncrementType
{
    INCREASE,
    HIGHEST,
    LOWEST,
    OVERRIDE,
    CUMULATIVE = INCREASE,
}
