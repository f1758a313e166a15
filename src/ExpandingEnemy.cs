/*
 * An enemy that turns hostile when TriggerEnemyEffect runs, drifts toward where the player was at
 * that moment, and after explodeTime stops and swells until it removes itself. SpawnEnemy resets
 * the visuals and takes a pooled audio source. TriggerEnemyEffect arms the timers and fixes the
 * direction, and UpdateEnemy counts down and then starts a chain of tweens that ends in
 * RemoveEnemy. The stop, pause, resume and kill overrides pause that audio source, unpause it or
 * return it to SoundManager's pool.
 */
using DG.Tweening;
using UnityEngine;

public class ExpandingEnemy : EnemyScript
{
    private Vector3 _dir;

    [Space]
    public float speed;
    public float explodeTime;
    public float deathTime;
    public float maxScale;

    private float _explodeTimer;
    private float _deathTimer;
    private bool _exploded;
    private AudioSource _enemyAudio;

    public SpriteRenderer rockRingRend;

    [Space]
    public float initialScale = 0.5f;

    [Space]
    public Sprite rockExpandSprite;
    public Sprite rockHostileSprite;
    public Sprite rockTameSprite;

    public Sprite glowExpandSprite;
    public ParticleSystem glowParticle;

    [Space]
    public ParticleSystem.MinMaxGradient inactiveColorGradient;
    public ParticleSystem.MinMaxGradient activeColorGradient;

    private ParticleSystem.ColorOverLifetimeModule _colorModule;

    protected override void Update()
    {
        // The ring turns 15 degrees per second on every frame, whether the enemy is active or not,
        // before the base update runs.
        rockRingRend.transform.eulerAngles += Vector3.forward * Time.deltaTime * 15;
        base.Update();
    }

    public override void SpawnEnemy(Vector3 spawnPos)
    {
        base.SpawnEnemy(spawnPos);
        _colorModule = glowParticle.colorOverLifetime;
        _colorModule.color = inactiveColorGradient;

        rockRingRend.transform.DOComplete();
        rockRingRend.transform.localScale = Vector3.one * initialScale;
        // The collider radius matches the ring's starting scale, so the hit area grows only when
        // the explosion sets the radius to 0.85.
        myCollider.radius = initialScale;
        rockRingRend.transform.eulerAngles = Vector3.zero;
        rockRingRend.sprite = rockTameSprite;
        _enemyAudio = SoundManager.instance.GetAudioSource(AudioID.EXPANDING_ENEMY);
    }

    protected override void TriggerEnemyEffect()
    {
        _colorModule.color = activeColorGradient;
        _enemyAudio.Play();
        _exploded = false;
        _explodeTimer = explodeTime;
        _deathTimer = deathTime;
        ringTransform.gameObject.SetActive(false);
        _isActive = true;
        myCollider.enabled = true;
        TurnToBadEnemy();
        rockRingRend.sprite = rockHostileSprite;

        // The direction is taken only here, so the rock travels in a straight line toward the
        // player's position at activation, not toward where the player moves later.
        _dir = (PlayerManager.instance.player.transform.position - transform.position).normalized;
    }

    protected override void UpdateEnemy()
    {
        _explodeTimer -= Time.deltaTime;

        // _exploded keeps the tween chain from starting again on later frames while the timer
        // stays below zero.
        if (_explodeTimer <= 0 && !_exploded)
        {
            _exploded = true;
            rockRingRend.sprite = rockExpandSprite;
            mySpriteRenderer.sprite = glowExpandSprite;
            rockRingRend.transform.localScale = Vector3.one * initialScale;
            // The ring pops from initialScale to 1 in 0.2 seconds. The whole enemy then grows
            // linearly to maxScale over deathTime seconds and is removed.
            rockRingRend.transform.DOScale(1, 0.2f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                myCollider.radius = 0.85f;
                transform.DOScale(maxScale, deathTime).SetEase(Ease.Linear).OnComplete(() =>
                {
                    SoundManager.instance.PlayOneShotAudio(AudioID.ENEMY_DESTROY);
                    transform.DOComplete();
                    EnemyManager.instance.RemoveEnemy(this, true);
                });
            });
        }

        if (!_exploded)
        {
            transform.position += _dir * Time.deltaTime * speed;
        }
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
        EnemyManager.instance.SpawnEnemyDeathParticle(transform.position);
        SoundManager.instance.PoolAudioSource(_enemyAudio);
    }
}
