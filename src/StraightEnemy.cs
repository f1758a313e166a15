/*
 * An enemy that moves at a fixed speed along a direction set by SetUpEnemy. SpawnEnemy shows a
 * growing warning ring for _spawnTimer, and then TriggerEnemyEffect makes the enemy hostile.
 * ShatterEnemy calls SetUpEnemy and then SpawnEnemy for each fragment.
 */
using DG.Tweening;
using UnityEngine;

public class StraightEnemy : EnemyScript
{
    private Vector3 _dir;
    public float _speed;

    public void SetUpEnemy(Vector3 dir)
    {
        _dir = dir;
    }

    public override void SpawnEnemy(Vector3 spawnPos)
    {
        _isActive = false;

        transform.DOComplete();
        ringTransform.DOKill();
        ringTransform.gameObject.SetActive(true);
        ringTransform.localScale = Vector3.one * ringInitSize;
        gameObject.SetActive(true);
        transform.position = spawnPos;
        transform.localScale = Vector3.zero;
        TurnToGoodEnemy();
        transform.DOScale(1, 0.1f).SetEase(Ease.OutBack, 0.5f);
        ringTransform.DOScale(mySpriteRenderer.transform.localScale, _spawnTimer).SetEase(Ease.Linear).OnComplete(
            () =>
            {
                TriggerEnemyEffect();
            }
        );
    }

    protected override void TriggerEnemyEffect()
    {
        ringTransform.gameObject.SetActive(false);
        _isActive = true;
        myCollider.enabled = true;
        TurnToBadEnemy();
    }

    protected override void UpdateEnemy()
    {
        // _dir is used as given, so the travel speed scales with its length. ShatterEnemy passes
        // unit vectors built from cos and sin.
        transform.position += _dir * Time.deltaTime * _speed;
    }
}
