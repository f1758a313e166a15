/*
 * Homing enemy that shows a rock ring and plays a particle effect while its spawn ring runs. When
 * it triggers it hides and stops both, then flies straight toward where the player was.
 */
using UnityEngine;
using DG.Tweening;

public class ChidoriEnemy : EnemyScript
{
    [Space]
    public float _speed;
    public GameObject rockRing;
    public ParticleSystem particle;

    Vector3 _dir;

    public override void SpawnEnemy(Vector3 spawnPos)
    {
        // The base spawn runs first, so the ring tween that later calls TriggerEnemyEffect is
        // already started.
        base.SpawnEnemy(spawnPos);
        rockRing.SetActive(true);
        particle.Play();
    }
    protected override void TriggerEnemyEffect()
    {
        rockRing.SetActive(false);
        particle.Stop();
        SoundManager.instance.PlayOneShotAudio(AudioID.CHIDORI_ENEMY);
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
