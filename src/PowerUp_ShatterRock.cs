/*
 * Spawns a burst of rock projectiles through PowerUpManager and keeps the power-up alive for a
 * configured time. InitPowerUp copies count, speed and duration from the first ShatterRock
 * settings entry, UpdatePowerUp spends the duration, and TriggerPowerUpEffect passes the values
 * on.
 */
using UnityEngine;

public class PowerUp_ShatterRock : PowerUpScript {
    private int _TotalShatterAmount;
    public int TotalShatterAmount {
        get { return _TotalShatterAmount; }
    }

    private int _straightRock_Speed;
    public int StraightRockSpeed {
        get { return _straightRock_Speed; }
    }

    private float _ShatterRockDuration;
    public float ShatterRockDuration {
        get { return _ShatterRockDuration; }
    }

    public override void InitPowerUp(PowerUpType type) {
        base.InitPowerUp(type);

        PowerUp_ShatterRock_Info rockScatterInfo = PowerUpManager.instance.mPowerUpSettings.GetPowerUpShatterRockInfo(0);

        SetTriggerCondition(rockScatterInfo.TriggerCondition);
        _TotalShatterAmount = rockScatterInfo.AmountOfScatters;
        _straightRock_Speed = rockScatterInfo.ScatterRock_Speed;
        _ShatterRockDuration = rockScatterInfo.ScatterRock_Duration;
    }

    protected override void UpdatePowerUp() {
        // The same field serves as this power-up's lifetime and as the duration handed to the
        // projectiles.
        _ShatterRockDuration -= Time.deltaTime;
        if (_ShatterRockDuration <= 0f) {
            KillPowerUp();
        }
    }

    protected override void TriggerPowerUpEffect() {
        // Passes the duration still left, e.g. 5 configured with 1.5 already counted down gives
        // 3.5.
        PowerUpManager.instance.SpawnRockShatterProjectile(_TotalShatterAmount, _straightRock_Speed, _ShatterRockDuration);
    }
}
