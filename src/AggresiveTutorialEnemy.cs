/*
 * A tutorial enemy that, unlike the base spawn, counts as active at once but stays still until its
 * ring has scaled to the sprite's size. It then advances the tutorial and flies straight toward
 * where the player was at that moment. Hitting a wall removes it through the base handler and
 * advances the tutorial again. Touching the player never ends the game; it moves the enemy back
 * near the top of the view and re-aims it.
 */
using UnityEngine;
using DG.Tweening;

public class AggresiveTutorialEnemy : EnemyScript
{
    [Space]
    public float _speed;

    Vector3 _dir;

    bool _hostile;

    public override void SpawnEnemy(Vector3 spawnPos)
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.ENEMY_SPAWN);
        _isActive = true;
        // _isActive is true, so Update runs UpdateEnemy from the start; this flag alone holds the
        // enemy still until the ring tween completes.
        _hostile = false;
        // Set the transform transforms
        transform.DOComplete();
        ringTransform.DOKill();
        ringTransform.gameObject.SetActive(true);
        ringTransform.localScale = Vector3.one * ringInitSize;

        gameObject.SetActive(true);
        transform.position = spawnPos;
        transform.localScale = Vector3.zero;
        TurnToBadEnemy();
        myCollider.enabled = false;
        // Get ready up
        transform.DOScale(1f, .1f).SetEase(Ease.OutBack, .5f);
        ringTransform.DOScale(mySpriteRenderer.transform.localScale, _spawnTimer).SetEase(Ease.Linear).OnComplete(() =>
        {
            myCollider.enabled = true;
            _hostile = true;
            TutorialManager.instance.CompletedTutorial();
            TriggerEnemyEffect();
        });
    }
    protected override void TriggerEnemyEffect()
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.NORMAL_ENEMY);
        ringTransform.gameObject.SetActive(false);
        myCollider.enabled = true;
        TurnToBadEnemy();
        _dir = (PlayerManager.instance.player.transform.position - transform.position).normalized;
    }
    protected override void UpdateEnemy()
    {
        if (_hostile)
        {
            transform.position += _dir * Time.deltaTime * _speed;
        }
    }

    public override void OnEnemyCollidedWithWalls(Collision2D col)
    {
        base.OnEnemyCollidedWithWalls(col);
        TutorialManager.instance.CompletedTutorial();
    }

    public override void OnEnemyCollidedWithPlayer(Collision2D col)
    {
        // Viewport (.5, .8) is centred horizontally, 80% up the screen; with no base call, this
        // contact never reaches GameOver.
        Vector3 localPos = CameraManager.instance.GetWorldPosFromViewport(.5f, .8f);
        localPos.z = 0;
        transform.position = localPos;
        myRigidBody.velocity = Vector2.zero;
        myCollider.enabled = true;
        _dir = (PlayerManager.instance.player.transform.position - transform.position).normalized;
    }
}
