/// <summary>
/// Two ad kinds: ads offered to revive and ads that give rewards.
/// </summary>
public enum AdType
{
    ReviveAds,
    RewardAds,
}
