/// <summary>
/// Per-level shatter rock numbers: charges needed, shard count, shard speed and shard lifetime.
/// </summary>
[System.Serializable]
public class PowerUp_ShatterRock_Info
{
    public int TriggerCondition;
    public int AmountOfScatters;
    public int ScatterRock_Speed;
    public float ScatterRock_Duration;
}
