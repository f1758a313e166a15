/*
 * Fires by removing every enemy at once, each with a death particle. It then stays alive until its
 * timer runs out. The base class calls UpdatePowerUp only while the power is triggered and a round
 * is playing, so the countdown pauses with the game.
 */
using UnityEngine;

/// <summary>
/// Clears every enemy on screen at once, each removed with its score, and lasts novaDuration seconds.
/// </summary>
public class PowerUp_SuperNova : PowerUpScript
{
    [Header("Settings")]
    public int triggerCondition = 5;
    public float novaDuration = 0.5f;

    private float _timer;

    public override void InitPowerUp(PowerUpType type)
    {
        base.InitPowerUp(type);

        SetTriggerCondition(triggerCondition);
        // The timer restarts on every InitPowerUp, so a reused object gets the full novaDuration
        // again.
        _timer = novaDuration;
    }

    protected override void UpdatePowerUp()
    {
        _timer -= Time.deltaTime;
        if (_timer <= 0f)
        {
            KillPowerUp();
        }
    }

    protected override void TriggerPowerUpEffect()
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.CLEAR_SCREEN_POWER);

        EnemyScript[] enemies = EnemyManager.instance.GetEnemies(int.MaxValue);
        for (int i = 0; i < enemies.Length; i++)
        {
            // The particle is placed at the enemy's position before RemoveEnemy is called.
            EnemyManager.instance.SpawnEnemyDeathParticle(enemies[i].transform.position);
            EnemyManager.instance.RemoveEnemy(enemies[i], true);
        }
    }
}
