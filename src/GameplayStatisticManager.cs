/*
 * Accumulates per-run statistics: play time in seconds plus counters for coins, wall bounces,
 * kills, taps and near misses. Callers add increments through the Add methods and read totals
 * through the properties. StartManager and ResetManager both zero every value.
 */
using UnityEngine;

public class GameplayStatisticManager : MonoBehaviour
{
    public static GameplayStatisticManager instance;

    /// <summary>
    /// Stored as float seconds and exposed as a TimeSpan.
    /// </summary>
    private float TotalGameplay_Duration;
    private int TotalCoinCollected;
    private int TotalBounceOnWall;
    private int TotalEnemyKilled;
    private int TotalTapMade;
    private int TotalNearMissed;
    
    public void InitManager ()
    {
        instance = this;
    }
    
    public void StartManager()
    {
        TotalGameplay_Duration = 0f;
        TotalCoinCollected = 0;
        TotalBounceOnWall = 0;
        TotalEnemyKilled = 0;
        TotalTapMade = 0;
        TotalNearMissed = 0;
    }

    public void ResetManager ()
    {
        TotalGameplay_Duration = 0f;
        TotalCoinCollected = 0;
        TotalBounceOnWall = 0;
        TotalEnemyKilled = 0;
        TotalTapMade = 0;
        TotalNearMissed = 0;
    }

    public void AddGameplayDuration(float seconds)
    {
        // Values are added without checks, so negative inputs lower the total.
        TotalGameplay_Duration += seconds;
    }

    public void AddCoinCollected(int Coins)
    {
        TotalCoinCollected += Coins;
    }

    public void AddBounceCount(int Bounces)
    {
        TotalBounceOnWall += Bounces;
    }

    public void AddEnemyKilledCount(int EnemyKilled)
    {
        TotalEnemyKilled += EnemyKilled;
    }

    public void AddTapCount(int TapCount)
    {
        TotalTapMade += TapCount;
    }

    public void AddNearMissedCount(int MissedCount)
    {
        TotalNearMissed += MissedCount;
    }

    #region Properties

    public System.TimeSpan GamePlayDuration
    {
        // Example: 90.5 accumulated seconds read as 1 minute 30.5 seconds.
        get { return System.TimeSpan.FromSeconds(TotalGameplay_Duration); }
    }

    public int CoinCollected
    {
        get { return TotalCoinCollected; }
    }

    public int BounceCount
    {
        get { return TotalBounceOnWall; }
    }

    public int EnemeyKilled
    {
        get { return TotalEnemyKilled; }
    }
    
    public int TapCount
    {
        get { return TotalTapMade; }
    }

    public int NearMissed
    {
        get { return TotalNearMissed; }
    }

    #endregion
}
