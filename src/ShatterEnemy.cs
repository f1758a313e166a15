/*
 * An enemy that, when TriggerEnemyEffect runs, removes itself and bursts into spawnRate
 * straight-moving enemies. They are spread evenly around a random starting angle. It does nothing
 * of its own on each frame.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class ShatterEnemy : EnemyScript
{
    public GameObject straightEnemyPrefab;

    [Space]
    public int spawnRate;

    protected override void TriggerEnemyEffect()
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.SHATTER_ENEMY);

        ringTransform.gameObject.SetActive(false);
        EnemyManager.instance.RemoveEnemy(this, false);

        // Example: spawnRate 4 gives a step of π/2, so the four spawns leave at right angles to
        // each other. A spawnRate of 0 spawns nothing.
        float angle = Mathf.PI * 2 / spawnRate;
        float initAngle = Random.Range(0f, 360f);

        for (int i = 0; i < spawnRate; i++)
        {
            Vector2 dir = Vector2.zero;
            dir.x = Mathf.Cos(initAngle);
            dir.y = Mathf.Sin(initAngle);

            StraightEnemy newEnemy = EnemyManager.instance.SpawnNewEnemy(EnemyType.STRAIGHT) as StraightEnemy;
            newEnemy.SetUpEnemy(dir);
            newEnemy.SpawnEnemy(transform.position);

            initAngle += angle;
        }
    }

    protected override void UpdateEnemy()
    {
    }
}
