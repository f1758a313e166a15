/// <summary>
/// Per-level shield numbers: charges needed to fire and shield duration in seconds.
/// </summary>
[System.Serializable]
public class PowerUp_Shield_Info
{
    public int TriggerCondition;
    public float ShieldDuration;
}
