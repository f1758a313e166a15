/*
 * Abstract base for enemies. SpawnEnemy shows a harmless sprite while a ring tween runs for
 * _spawnTimer seconds, then calls the subclass's TriggerEnemyEffect, which is where subclasses set
 * _isActive and turn hostile. Update spins the ring and, only while playing and active, runs the
 * subclass's UpdateEnemy. An inactive enemy touched by the player is collected for a power-up
 * charge. An active one hitting a wall, floor or ceiling scores one point and is removed, and one
 * hitting the player ends the game unless a shield absorbs it.
 */
using UnityEngine;
using DG.Tweening;

public abstract class EnemyScript : MonoBehaviour {
    public CircleCollider2D myCollider;
    public SpriteRenderer mySpriteRenderer;
    public Transform ringTransform;
    public float ringInitSize;
    public float ringEndSize;
    [Space]
    public Sprite badEnemySprite;
    public Sprite goodEnemySprite;
    /// <summary>
    /// Stays 3 until InitEnemy copies enemySpawnTime; it is the length of the spawn ring tween.
    /// </summary>
    protected float _spawnTimer = 3;

    protected bool _isActive;

    int _points;

    EnemyType _enemyType;

    public bool isActive
    {
        get { return _isActive; }
    }
    public int pointReward
    {
        get { return _points; }
    }
    public EnemyType enemyType
    {
        get { return _enemyType; }
    }
    protected Rigidbody2D _rigidBody;
    public Rigidbody2D myRigidBody
    {
        get
        {
            // The rigidbody is looked up once on first access and cached.
            if(_rigidBody == null)
            {
                _rigidBody = GetComponent<Rigidbody2D>();
            }
            return _rigidBody;
        }
    }

    protected void OnCollisionEnter2D(Collision2D collision)
    {
        // Handle collision stuffs
        if (_isActive)
        {
            // Walls, floor and the "Cieling" tag all share one handler, so touching any bound
            // removes an active enemy.
            if (collision.collider.CompareTag("BounceWalls"))
            {
                OnEnemyCollidedWithWalls(collision);
            }
            else if (collision.collider.CompareTag("Floor"))
            {
                OnEnemyCollidedWithWalls(collision);
            }
            else if (collision.collider.CompareTag("Cieling"))
            {
                OnEnemyCollidedWithWalls(collision);
            }
            else if (collision.collider.CompareTag("Player"))
            {
                OnEnemyCollidedWithPlayer(collision);
            }
        }
        else
        {
            // Before activation only player contact matters; wall contact is ignored.
            if (collision.collider.CompareTag("Player"))
            {
                OnEnemyKilledBeforeActive(collision);
            }
        }
    }

    protected abstract void UpdateEnemy();
    protected abstract void TriggerEnemyEffect();

    protected virtual void Update()
    {
        if (LevelManager.instance.gameState != GameState.PLAYING)
        {
            return;
        }
        // UPDATE IT'S ROTATION
        ringTransform.eulerAngles += Vector3.forward * 50 * Time.deltaTime;
        if (_isActive)
        {
            UpdateEnemy();
        }
    }

    public virtual void KillEnemy()
    {
        // Killing the tweens stops a pending ring OnComplete from calling TriggerEnemyEffect on a
        // disabled enemy.
        transform.DOKill();
        ringTransform.DOKill();
        gameObject.SetActive(false);
        _isActive = false;
    }

    public virtual void ScoreEnemy()
    {
        // pointReward comes from InitEnemy, so an enemy that was never initialised scores 0.
        PlayerManager.instance.curScore += pointReward;
        GameplayStatisticManager.instance.AddEnemyKilledCount(1);
    }

    // Stop all animation
    public virtual void StopEnemy()
    {
        transform.DOKill();
        ringTransform.DOKill();
    }
    // Pause enemy, resume enemy
    public virtual void PauseEnemy()
    {
        transform.DOPause();
        ringTransform.DOPause();
    }
    public virtual void ResumeEnemy()
    {
        // Toggling flips each tween's paused state, so this resumes correctly only after
        // PauseEnemy.
        transform.DOTogglePause();
        ringTransform.DOTogglePause();
    }

    // Init this ones stats
    public virtual void InitEnemy(EnemyData data)
    {
        _spawnTimer = data.enemySpawnTime;
        _points = data.enemyRewardPoints;
        _enemyType = data.enemyType;
    }
    // Enemy is hit by the player before its born
    public virtual void OnEnemyKilledBeforeActive(Collision2D col)
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.ENEMY_COLLECT);
        // Add charge
        PowerUpManager.instance.CollectedPowerUpCharges();
        EnemyManager.instance.SpawnEnemyDeathParticle(transform.position);
        // The collected path passes true here, while wall and player hits pass false.
        EnemyManager.instance.RemoveEnemy(this, true);
    }
    // Enemy is hit by the walls
    public virtual void OnEnemyCollidedWithWalls(Collision2D col)
    {
        CameraManager.instance.ShakeCamera();
        // A wall kill is always worth 1 point, whatever pointReward is.
        PlayerManager.instance.curScore += 1;
        SoundManager.instance.PlayOneShotAudio(AudioID.ENEMY_DESTROY);
        EnemyManager.instance.SpawnEnemyDeathParticle(transform.position);
        EnemyManager.instance.RemoveEnemy(this, false);
    }
    // Enemy is hit by the player
    public virtual void OnEnemyCollidedWithPlayer(Collision2D col)
    {
        // The enemy is removed before the shield check, so it is gone whether the shield absorbs
        // the hit or the game ends.
        EnemyManager.instance.RemoveEnemy(this, false);
        if (!PlayerManager.instance.hasShield)
        {
            SoundManager.instance.PlayOneShotAudio(AudioID.GAME_OVER);
            LevelManager.instance.GameOver(false);
        }
        else
        {
            PlayerManager.instance.SetShieldStatus(false);
        }
    }

    public virtual void TurnToGoodEnemy()
    {
        mySpriteRenderer.sprite = goodEnemySprite;
    }

    public virtual void TurnToBadEnemy()
    {
        mySpriteRenderer.sprite = badEnemySprite;
    }

    public virtual void SpawnEnemy(Vector3 spawnPos)
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.ENEMY_SPAWN);
        // Inactive during spawn, so a player touch goes to OnEnemyKilledBeforeActive rather than
        // ending the game.
        _isActive = false;
        // Set the transform transforms
        transform.DOComplete();
        ringTransform.DOKill();
        ringTransform.gameObject.SetActive(true);
        ringTransform.localScale = Vector3.one * ringInitSize;

        gameObject.SetActive(true);
        transform.position = spawnPos;
        transform.localScale = Vector3.zero;
        TurnToGoodEnemy();
        // Get ready up
        transform.DOScale(1f, .1f).SetEase(Ease.OutBack, .5f);
        // The ring scales from ringInitSize to ringEndSize over _spawnTimer seconds (3 by
        // default), and its completion turns the enemy hostile.
        ringTransform.DOScale(ringEndSize, _spawnTimer).SetEase(Ease.Linear).OnComplete(()=> {
            TriggerEnemyEffect();
        });
    }
}
