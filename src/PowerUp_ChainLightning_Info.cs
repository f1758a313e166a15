/// <summary>
/// Per-level chain lightning numbers: charges needed to fire, and the longest enemy chain.
/// </summary>
[System.Serializable]
public class PowerUp_ChainLightning_Info
{
    public int TriggerCondition;
    public int MaxEnemyChain;
}
