/*
 * Enemy that, once its spawn ring finishes, aims at the player's position at that moment and keeps
 * moving along that fixed direction at _speed units per second.
 */
using UnityEngine;

public class BasicEnemy : EnemyScript
{
    [Space]
    public float _speed;

    Vector3 _dir;

    protected override void TriggerEnemyEffect()
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.NORMAL_ENEMY);
        ringTransform.gameObject.SetActive(false);
        _isActive = true;
        myCollider.enabled = true;
        TurnToBadEnemy();
        _dir = (PlayerManager.instance.player.transform.position - transform.position).normalized;
    }
    protected override void UpdateEnemy()
    {
        transform.position += _dir * Time.deltaTime * _speed;
    }
}
