/*
 * Fires each power-up inside a live round and checks its effects. RoundWith fixes the power-up
 * type before starting, then turns on invulnerability so that eating ring enemies to charge cannot
 * end the round. Tests then read the callout text, recorded sound names, enemy states and score.
 * The last test checks the order in which new power-ups are drawn.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PowerUpTests
{
    /// <summary>
    /// Both the flag and the type are set before the start click, so the round begins with that
    /// power-up; the 1.5 s wait lets play start.
    /// </summary>
    static GameHarness RoundWith(PowerUpType type)
    {
        var game = GameHarness.AtMainMenuTutorialDone();
        PowerUpManager.instance.EditorSelectType = true;
        PowerUpManager.instance.type = type;
        game.Click("startGameButton");
        game.Wait(1.5f);
        MainManager.instance.isInvulnerable = true;
        return game;
    }

    static void WaitForEnemies(GameHarness game, int count)
    {
        // Polls at most 100 times, 0.1 s apart, and never fails by itself; a shortfall after about
        // 10 s shows up in the caller's assertions.
        for (int i = 0; i < 100 && EnemyManager.instance.GetEnemies(50).Length < count; i++) game.Wait(0.1f);
    }

    static bool ShowsText(string text) => Object.FindObjectsOfType<TMPro.TextMeshPro>().Any(t => t.text == text);

    [Fact]
    public void Shield_LightsOneStarPerCharge_FiresAtThree_AndTakesOneHit()
    {
        var game = RoundWith(PowerUpType.Shield);
        PowerUpStarHolder holder = UIManager.instance.ingamePanel.powerUpPanel.starHolderList[(int)PowerUpType.Shield];
        Assert.True(holder.gameObject.activeSelf);
        Assert.Equal(3, holder.starRectList.Count);
        game.ChargeTo(2);
        // At two charges of three, only the first two stars use the bright sprite, and both are
        // fully opaque.
        Assert.Equal(new[] { true, true, false }, holder.starRectList.Select(s => s.starImage.sprite == s.brightSprite));
        Assert.Equal(new[] { 1f, 1f }, holder.starRectList.Take(2).Select(s => s.starImage.color.a));

        // Changing the type mid-charge does not replace the shield: the third charge still fires
        // it, and the new type's stars appear only once the shield is spent.
        PowerUpManager.instance.type = PowerUpType.ChainLightning;
        game.EatRingEnemy();
        Assert.True(PlayerManager.instance.hasShield);
        Assert.True(ShowsText("SHIELD!"));
        Assert.Contains("SHIELD_POWER_ON", SoundManager.instance.sfxSource.played);

        MainManager.instance.isInvulnerable = false;
        // With a shield active, the death spends the shield and play stays in PLAYING.
        game.Die();
        Assert.Equal(GameState.PLAYING, LevelManager.instance.gameState);
        Assert.False(PlayerManager.instance.hasShield);
        Assert.Contains("SHIELD_POWER_OFF", SoundManager.instance.sfxSource.played);
        Assert.False(holder.gameObject.activeSelf);
        Assert.True(UIManager.instance.ingamePanel.powerUpPanel.starHolderList[(int)PowerUpType.ChainLightning].gameObject.activeSelf);
    }

    [Fact]
    public void ChainLightning_RemovesUpToThreeEnemiesWithScore()
    {
        var game = RoundWith(PowerUpType.ChainLightning);
        game.ChargeTo(3);
        WaitForEnemies(game, 2);
        // The enemy that is not yet active is the one about to be eaten. Up to three others are
        // the expected targets, and the expected score adds all their rewards.
        EnemyScript eaten = EnemyManager.instance.GetEnemies(50).First(e => !e.isActive);
        var targets = EnemyManager.instance.GetEnemies(50).Where(e => e != eaten).Take(3).ToList();
        int score = PlayerManager.instance.curScore + eaten.pointReward + targets.Sum(e => e.pointReward);
        game.EatRingEnemy();

        Assert.True(ShowsText("CHAIN LIGHTNING!"));
        Assert.All(targets, e => Assert.False(e.gameObject.activeSelf));
        Assert.Equal(score, (int)PlayerManager.instance.curScore);
        Assert.Contains("CHAIN_LIGHTNING_POWER", SoundManager.instance.sfxSource.played);
    }

    [Fact]
    public void ShatterRock_ShardsFlyOutAndRemoveTheEnemiesTheyHit()
    {
        var game = RoundWith(PowerUpType.ShatterRock);
        game.ChargeTo(3);
        WaitForEnemies(game, 2);
        game.EatRingEnemy();
        Assert.True(ShowsText("SHATTER FIRE!"));
        var shards = PowerUpManager.instance.shatterRocks;
        Assert.Equal(6, shards.Count(s => s.gameObject.activeSelf));

        EnemyScript enemy = EnemyManager.instance.GetEnemies(1)[0];
        int score = PlayerManager.instance.curScore + enemy.pointReward;
        // An enemy moved onto a shard should be gone, with its reward added, within 0.05 s; two
        // seconds later every shard is expected to be inactive.
        enemy.transform.position = shards[0].transform.position;
        game.Wait(0.05f);

        Assert.False(enemy.gameObject.activeSelf);
        Assert.Equal(score, (int)PlayerManager.instance.curScore);

        game.Wait(2f);
        Assert.DoesNotContain(shards, s => s.gameObject.activeSelf);
    }

    [Fact]
    public void SuperNova_ClearsTheEnemiesOnScreen()
    {
        var game = RoundWith(PowerUpType.SuperNova);
        game.ChargeTo(4);
        WaitForEnemies(game, 3);
        game.EatRingEnemy();
        Assert.True(ShowsText("SUPER NOVA!"));
        Assert.Empty(EnemyManager.instance.GetEnemies(50));
        Assert.Contains("CLEAR_SCREEN_POWER", SoundManager.instance.sfxSource.played);
    }

    [Fact]
    public void NextPowerUp_IsNeverOneOfTheLastTwo()
    {
        var game = GameHarness.InRound();
        var picks = new System.Collections.Generic.List<PowerUpType> { PowerUpManager.instance.mCurrentPowerUp.powerUpType };
        // The starting power-up plus thirty draws. None may equal either of the two before it, and
        // all four types must appear.
        for (int i = 0; i < 30; i++) picks.Add(PowerUpManager.instance.SpawnNewPowerUp().powerUpType);
        for (int i = 2; i < picks.Count; i++)
        {
            Assert.NotEqual(picks[i - 1], picks[i]);
            Assert.NotEqual(picks[i - 2], picks[i]);
        }
        Assert.Equal(4, picks.Distinct().Count());
    }
}
