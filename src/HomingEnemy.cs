/*
 * An enemy that, after TriggerEnemyEffect, chases the player's current position every frame and
 * removes itself after deathTimer seconds. Its speed rises from zero to maxSpeed. SpawnEnemy
 * resets the speed, starts a charge effect and takes a pooled audio source, which the stop, pause,
 * resume and kill overrides pause, unpause or return.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class HomingEnemy : EnemyScript
{
    [Space]
    public float accelerationSpeed;
    public float maxSpeed;
    public float deathTimer;

    private float _speed;
    private float _deathTime;
    private AudioSource _enemyAudio;

    public ParticleSystem chargeParticle;

    public override void SpawnEnemy(Vector3 spawnPos)
    {
        base.SpawnEnemy(spawnPos);
        _speed = 0f;
        chargeParticle.Play();
        _enemyAudio = SoundManager.instance.GetAudioSource(AudioID.HOMING_ENEMY);
    }

    protected override void TriggerEnemyEffect()
    {
        chargeParticle.Stop();
        _enemyAudio.Play();
        ringTransform.gameObject.SetActive(false);
        _isActive = true;
        myCollider.enabled = true;
        TurnToBadEnemy();
        _deathTime = deathTimer;
    }

    public override void StopEnemy()
    {
        base.StopEnemy();
        _enemyAudio.Pause();
    }

    public override void PauseEnemy()
    {
        base.PauseEnemy();
        _enemyAudio.Pause();
    }

    public override void ResumeEnemy()
    {
        base.ResumeEnemy();
        _enemyAudio.UnPause();
    }

    public override void KillEnemy()
    {
        base.KillEnemy();
        SoundManager.instance.PoolAudioSource(_enemyAudio);
    }

    protected override void UpdateEnemy()
    {
        // The direction is recomputed every frame, so this enemy turns to follow the player
        // instead of keeping a fixed heading.
        Vector3 homingDir = (PlayerManager.instance.player.transform.position - transform.position).normalized;
        _deathTime -= Time.deltaTime;

        // Example: with accelerationSpeed 2 and maxSpeed 5, the speed reaches the cap after 2.5
        // seconds of active time.
        _speed += Time.deltaTime * accelerationSpeed;

        if (_speed > maxSpeed)
        {
            _speed = maxSpeed;
        }

        transform.position += homingDir * Time.deltaTime * _speed;

        if (_deathTime <= 0)
        {
            SoundManager.instance.PlayOneShotAudio(AudioID.ENEMY_DESTROY);
            EnemyManager.instance.SpawnEnemyDeathParticle(transform.position);
            EnemyManager.instance.RemoveEnemy(this, true);
        }
    }
}
