/*
 * A tutorial enemy whose own TriggerEnemyEffect and UpdateEnemy do nothing. SpawnEnemy shows it
 * with a slowly growing ring, and destroying it before it activates tells TutorialManager that the
 * tutorial is complete.
 */
using DG.Tweening;
using UnityEngine;

public class TameTutorialEnemy : EnemyScript
{
    public override void SpawnEnemy(Vector3 spawnPos)
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.ENEMY_SPAWN);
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
        // The ring grows to 0.5 past the sprite over 5 seconds and has no OnComplete, so nothing
        // here activates the enemy.
        ringTransform.DOScale(mySpriteRenderer.transform.localScale + Vector3.one*0.5f, 5f).SetEase(Ease.Linear);
    }

    public override void OnEnemyKilledBeforeActive(Collision2D col)
    {
        base.OnEnemyKilledBeforeActive(col);
        TutorialManager.instance.CompletedTutorial();
    }

    protected override void TriggerEnemyEffect()
    {
    }

    protected override void UpdateEnemy()
    {
    }
}
