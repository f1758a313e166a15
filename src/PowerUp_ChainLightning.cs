/*
 * Strikes several enemies at once from the player. The trigger removes the enemies EnemyManager
 * returns and draws a line from the player to each, and the power-up ends after a short countdown.
 * InitPowerUp sizes and hides a pool of LineRenderer children, TriggerPowerUpEffect lights one
 * line per target, and UpdatePowerUp keeps every line's start on the player until the timer runs
 * out.
 */
using System.Collections.Generic;
using UnityEngine;

public class PowerUp_ChainLightning : PowerUpScript {

    public LineRenderer lineRendererPrefab;

    private int _ChainAmount;
    public int ChainAmount {
        get { return _ChainAmount; }
    }

    /// <summary>
    /// One line per enemy that can be chained; it grows in InitPowerUp and never shrinks, so reuse
    /// keeps earlier instances.
    /// </summary>
    private List<LineRenderer> _lineList = new List<LineRenderer>();
    
    private float _timer;

    private Vector2 _texOffset;

    public override void InitPowerUp(PowerUpType type) {
        base.InitPowerUp(type);

        PowerUp_ChainLightning_Info chainLightningInfo = PowerUpManager.instance.mPowerUpSettings.GetPowerUpChainLightningInfo(0);
        SetTriggerCondition(chainLightningInfo.TriggerCondition);
        _ChainAmount = chainLightningInfo.MaxEnemyChain;

        if (_lineList.Count < chainLightningInfo.MaxEnemyChain) {
            // Adds only the missing lines, e.g. 2 existing and a MaxEnemyChain of 5 adds 3.
            for (int i = _lineList.Count; i < chainLightningInfo.MaxEnemyChain; i++) {
                _lineList.Add(Instantiate(lineRendererPrefab, this.transform).GetComponent<LineRenderer>());
            }
        }

        // Hides every line, including ones left visible by an earlier use, until a trigger shows
        // them.
        for (int i = 0; i < _lineList.Count; i++) {
            _lineList[i].gameObject.SetActive(false);
        }

        // Lifetime in seconds that UpdatePowerUp counts down before calling KillPowerUp.
        _timer = 0.45f;
    }

    protected override void UpdatePowerUp() {
        Vector3 pPos = PlayerManager.instance.player.transform.position;
        for (int i = 0; i < _lineList.Count; i++) {
            // Only the start point follows the player; end points stay where the enemies were
            // struck.
            _lineList[i].SetPosition(0, pPos);
        }

        _timer -= Time.deltaTime;

        if (_timer <= 0f) {
            KillPowerUp();
        }
    }

    protected override void TriggerPowerUpEffect() {
        PowerUpManager.instance.PlayLightningParticle(PlayerManager.instance.player.transform.position);
        SoundManager.instance.PlayOneShotAudio(AudioID.CHAIN_LIGHTNING_POWER);

        Vector3 playerPos = PlayerManager.instance.player.transform.position;
        // Indexing _lineList by target relies on GetEnemies returning no more than ChainAmount
        // enemies, because the pool holds at least that many lines.
        EnemyScript[] enemyTargets = EnemyManager.instance.GetEnemies(ChainAmount);
        if (enemyTargets.Length > 0) {
            for (int i = 0; i < enemyTargets.Length; i++) {
                _lineList[i].gameObject.SetActive(true);

                _lineList[i].positionCount = 2;
                _lineList[i].SetPosition(0, playerPos);
                _lineList[i].SetPosition(1, enemyTargets[i].transform.position);

                // The end point is set before the enemy is removed, so the line keeps the enemy's
                // last position.
                EnemyManager.instance.RemoveEnemy(enemyTargets[i], true);
            }
        }
    }
}
