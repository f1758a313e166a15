/*
 * A shard moves each playing frame along its direction until its lifetime ends, then deactivates.
 * SetUp must be called before it runs. Each enemy it touches is removed with score, and the shard
 * keeps going.
 */
using UnityEngine;

/// <summary>
/// A shatter rock shard: flies straight for its duration and removes, with score, any enemy it hits.
/// </summary>
public class StraightProjectile : MonoBehaviour
{
    private Vector2 _dir;
    private int _speed;
    private float _duration;

    public void SetUp(Vector2 dir, int speed, float duration)
    {
        _dir = dir;
        _speed = speed;
        _duration = duration;
    }

    void Update()
    {
        // While the game is not playing, both movement and lifetime are frozen.
        if (LevelManager.instance.gameState != GameState.PLAYING)
        {
            return;
        }

        // The direction is not normalized, so its length scales the speed: direction (1, 0) at
        // speed 10 moves 10 units per second.
        transform.position += (Vector3)(_dir * _speed * Time.deltaTime);

        _duration -= Time.deltaTime;
        if (_duration <= 0f)
        {
            // The shard is deactivated, not destroyed.
            gameObject.SetActive(false);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        EnemyScript enemy = collision.collider.GetComponent<EnemyScript>();
        // Contacts with anything other than an enemy are ignored.
        if (enemy == null)
        {
            return;
        }

        SoundManager.instance.PlayOneShotAudio(AudioID.SCATTER_BOUNCE_POWER);
        PowerUpManager.instance.PlayShatterParticle(enemy.transform.position);
        EnemyManager.instance.RemoveEnemy(enemy, true);
    }
}
