/*
 * An enemy that moves toward the player in bursts. It launches straight at the player, and every
 * changeDirInterval seconds it halts, turns over rotationDur to face the player's new position,
 * then launches again. _canMove gates all movement and is false from spawn until the first launch
 * and during each turn.
 */
using UnityEngine;
using DG.Tweening;

public class StopGoEnemy : EnemyScript
{
    private Vector3 _dir;
    private float _changeDirTimer;
    private bool _canMove;

    [Space]
    public float _speed;
    public float changeDirInterval;

    public float rotationDur;

    public ParticleSystem launchParticle;

    public override void SpawnEnemy(Vector3 spawnPos)
    {
        base.SpawnEnemy(spawnPos);
        _canMove = false;
    }

    protected override void TriggerEnemyEffect()
    {
        _changeDirTimer = changeDirInterval;
        ringTransform.gameObject.SetActive(false);
        _isActive = true;
        myCollider.enabled = true;
        TurnToBadEnemy();
        // The first aim sets the rotation at once and launches without the turning pause.
        ReadjustDirection(true);
    }

    protected override void UpdateEnemy()
    {
        if (_canMove)
        {
            // The interval timer only runs while moving, so each interval counts travel time only.
            _changeDirTimer -= Time.deltaTime;

            if (_changeDirTimer <= 0)
            {
                _changeDirTimer = changeDirInterval;
                ReadjustDirection();
            }
            
            transform.position += _dir * Time.deltaTime * _speed;
        }
    }

    private void ReadjustDirection(bool instantLaunch = false)
    {
        Vector3 euler = Vector3.zero;
        // The direction is taken once per turn, so between turns the enemy keeps going straight
        // even if the player moves.
        _dir = (PlayerManager.instance.player.transform.position - transform.position).normalized;
        euler.z = Mathf.Atan2(_dir.y, _dir.x) * Mathf.Rad2Deg;

        if (instantLaunch)
        {
            LaunchEnemy();
            transform.localEulerAngles = euler;
        }
        else
        {
            _canMove = false;
            transform.DORotate(euler, rotationDur).OnComplete(() =>
            {
                LaunchEnemy();
            });
        }
    }

    private void LaunchEnemy()
    {
        _canMove = true;
        launchParticle.Play();
        SoundManager.instance.PlayOneShotAudio(AudioID.STOPGO_ENEMY);
    }
}
