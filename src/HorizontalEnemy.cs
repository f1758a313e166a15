/*
 * An enemy that flies sideways at a fixed speed. SetUpEnemy sets its direction, and without that
 * call _dir stays zero and the enemy does not move. SpawnEnemy runs its own spawn sequence: it
 * plays a sound, resets the warning ring and grows it over _spawnTimer, then calls
 * TriggerEnemyEffect, which lights the fuse and makes the enemy hostile.
 */
using DG.Tweening;
using UnityEngine;

public class HorizontalEnemy : EnemyScript
{
    private Vector3 _dir;
    public float _speed;

    public ParticleSystem fuseParticle;

    public void SetUpEnemy(bool headingRight)
    {
        fuseParticle.Stop();
        Vector3 localPos = fuseParticle.transform.localPosition;
        float rot = 0;

        _dir = headingRight ? Vector3.right : Vector3.left;

        if (headingRight)
        {
            // The fuse sits on the trailing side. It is at x -0.5 when heading right, and at x
            // +0.5 with a 180 degree turn when heading left.
            localPos.x = -0.5f;
            rot = 0;
            mySpriteRenderer.flipX = true;
        }
        else
        {
            localPos.x = 0.5f;
            rot = 180;
            mySpriteRenderer.flipX = false;
        }

        fuseParticle.transform.localPosition = localPos;
        fuseParticle.transform.localEulerAngles = new Vector3(rot, -90, 90);
    }

    public override void SpawnEnemy(Vector3 spawnPos)
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.HORIZONTAL_ENEMY);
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
        fuseParticle.Play();
        SoundManager.instance.PlayOneShotAudio(AudioID.HORIZONTAL_ENEMY);
        ringTransform.gameObject.SetActive(false);
        _isActive = true;
        myCollider.enabled = true;
        TurnToBadEnemy();
    }

    protected override void UpdateEnemy()
    {
        transform.position += _dir * Time.deltaTime * _speed;
    }
}
