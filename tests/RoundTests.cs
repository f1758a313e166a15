/*
 * Plays one long round end to end, checking taps, scoring, the slowdown on a near miss, coin
 * spawning and pickup, rising difficulty, death, game over text, retry and home. Two more classes
 * check that a pooled homing enemy respawns from rest and that quitting hides coins still flying
 * to the counter. Many steps move the ball or an enemy directly and then wait, so the waits follow
 * the game's own intervals.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests
{
    [Fact]
    public void Round_BounceSpawnScoreCoinsDeathRetryAndHome()
    {
        var game = GameHarness.InRound();
        BallScript ball = PlayerManager.instance.player;
        Assert.Equal(GameState.PLAYING, LevelManager.instance.gameState);

        // Left-right control: the tapped half picks the side.
        game.Tap(0.8f, 0.5f);
        Assert.True(ball.ballRigidBody.velocity.x > 0 && ball.ballRigidBody.velocity.y > 0);
        game.Tap(0.2f, 0.5f);
        Assert.True(ball.ballRigidBody.velocity.x < 0);

        // An enemy eaten before its ring closes gives its reward and a power charge.
        MainManager.instance.isInvulnerable = true;
        game.Wait(1.5f);
        game.EatNearestEnemy();
        // The score started at zero, so 3 is this enemy's reward alone.
        Assert.Equal(3, (int)PlayerManager.instance.curScore);
        Assert.Equal(1, PowerUpManager.instance.curCharges);

        // A hostile enemy reaching a wall dies for one point.
        EnemyScript hostile = game.WaitForActiveEnemy();
        int score = PlayerManager.instance.curScore;
        // Placed 0.6 units right of the left wall, the enemy counts as reaching it within 0.1 s.
        hostile.transform.position = LevelManager.instance.leftWall.position + Vector3.right * 0.6f;
        game.Wait(0.1f);
        Assert.False(hostile.gameObject.activeSelf);
        Assert.Equal(score + 1, (int)PlayerManager.instance.curScore);

        // A hostile enemy close to the ball slows time, then counts as a near miss.
        hostile = game.WaitForActiveEnemy();
        score = PlayerManager.instance.curScore;
        hostile.transform.position = ball.transform.position + Vector3.up * 1.2f;
        game.Wait(0.05f);
        // A time scale below 0.1 means play is nearly frozen. Clearing the enemies ends the
        // slowdown, and the near miss then pays 10 points and is counted once.
        Assert.True(Time.timeScale < 0.1f);
        EnemyManager.instance.ClearAllEnemies();
        game.Wait(1.5f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(score + 10, (int)PlayerManager.instance.curScore);
        Assert.Equal(1, GameplayStatisticManager.instance.NearMissed);
        Assert.Contains(Object.FindObjectsOfType<TMPro.TextMeshPro>(), t => t.text.EndsWith("+10</color>"));

        // A coin spawns after ten seconds of play; the ball picks it up and it flies to the counter.
        game.Wait(8f);
        GameObject liveCoin = Object.FindObjectsOfType<CircleCollider2D>().Select(c => c.gameObject).FirstOrDefault(g => g.CompareTag("Coin"));
        Assert.NotNull(liveCoin);
        ball.transform.position = liveCoin.transform.position;
        game.Wait(1.5f);
        Assert.False(liveCoin.activeSelf);
        Assert.Equal("1", UIManager.instance.ingamePanel.coinText.text);

        // The game grows harder: after 30 s of play a second enemy type joins.
        game.Wait(24f);
        bool newType = false;
        for (int i = 0; i < 40 && !newType; i++)
        {
            game.Wait(0.1f);
            newType = EnemyManager.instance.GetEnemies(50).Any(e => e.enemyType != EnemyType.BASIC);
        }
        Assert.True(newType);

        // A hostile enemy hitting the ball ends the round (revive skipped at 10 points or more).
        MainManager.instance.isInvulnerable = false;
        score = PlayerManager.instance.curScore;
        hostile = game.WaitForActiveEnemy();
        // Placing both at the origin forces a hit. With the score now above 10 the state becomes
        // REVIVE, and skip then leads to game over.
        ball.transform.position = hostile.transform.position = Vector3.zero;
        game.Wait(0.5f);
        Assert.Equal(GameState.REVIVE, LevelManager.instance.gameState);
        game.Click("skipButton");
        game.Wait(1.5f);
        Assert.Equal(GameState.GAME_OVER, LevelManager.instance.gameState);
        GameOverPanel over = UIManager.instance.gameOverPanel;
        Assert.Equal(score.ToString(), over.curScoreText.text);
        // As the first finished round, it sets a new high score, so the header reads NEW HIGHSCORE
        // and the high score line shows this score.
        Assert.Equal("NEW HIGHSCORE", over.scoreTypeText.text);
        Assert.Equal("HISCORE: <color=white>" + score, over.hiScoreText.text);
        Assert.Equal(2, over.statsText.text.Split('\n').Length);
        Assert.Equal(GameplayStatisticManager.instance.CoinCollected, PlayerManager.instance.playerCoins);

        game.Click("retryButton");
        game.Wait(1f);
        Assert.Equal(GameState.PLAYING, LevelManager.instance.gameState);
        Assert.Equal(0, (int)PlayerManager.instance.curScore);
        Assert.Empty(EnemyManager.instance.GetEnemies(50));

        // After retry the score is 0, so this hit reaches the game over screen within 2 s and
        // shows SCORE rather than a new record.
        hostile = game.WaitForActiveEnemy();
        ball.transform.position = hostile.transform.position = Vector3.zero;
        game.Wait(2f);
        Assert.Equal(UIState.GAME_OVER, UIManager.instance.curUIState);
        Assert.Equal("SCORE", over.scoreTypeText.text);
        game.Click("homeButton");
        game.Wait(1.5f);
        Assert.True(UIManager.instance.mainMenuPanel.gameObject.activeSelf);
        Assert.False(ball.gameObject.activeSelf);
    }
}

public class HomingEnemyTests
{
    static HomingEnemy SpawnHoming(GameHarness game, Vector3 pos)
    {
        // The enemy is taken from the pool and then spawned; the loop waits one frame at a time
        // until it is active.
        var homing = (HomingEnemy)EnemyManager.instance.SpawnNewEnemy(EnemyType.HOMING);
        homing.SpawnEnemy(pos);
        while (!homing.isActive) game.Wait(GameHarness.FrameTime);
        return homing;
    }

    [Fact]
    public void HomingEnemy_SpawnedAgainFromThePool_StartsFromRest()
    {
        var game = GameHarness.InRound();
        MainManager.instance.isInvulnerable = true;
        Vector3 far = PlayerManager.instance.player.transform.position + Vector3.up * 6f;
        HomingEnemy first = SpawnHoming(game, far);
        game.Wait(1f);
        // After a second of chasing, clearing returns the enemy to the pool. Assert.Same shows the
        // next spawn reuses that object, which must move less than 0.1 units in 0.2 s.
        EnemyManager.instance.ClearAllEnemies();

        HomingEnemy again = SpawnHoming(game, PlayerManager.instance.player.transform.position + Vector3.up * 6f);
        Assert.Same(first, again);
        Vector3 start = again.transform.position;
        game.Wait(0.2f);
        Assert.True((again.transform.position - start).magnitude < 0.1f);
    }
}

public class CoinResetTests
{
    [Fact]
    public void NewRound_HidesEveryCoinStillFlyingToTheCounter()
    {
        var game = GameHarness.InRound();
        // The coins are cheated in while paused so they are still flying to the counter when quit
        // is clicked; the coin UI objects are found as children of the in-game panel.
        game.Click("pauseButton");
        game.Wait(0.5f);
        for (int i = 0; i < 3; i++) CoinManager.instance.CheatCoins(Vector2.zero);
        Transform panel = UIManager.instance.ingamePanel.transform;
        var coins = Enumerable.Range(0, panel.childCount).Select(i => panel.GetChild(i).GetComponent<CoinUIScript>()).Where(c => c != null).ToList();
        Assert.Equal(3, coins.Count(c => c.gameObject.activeSelf));
        game.Click("quitButton");
        game.Wait(0.1f);
        Assert.DoesNotContain(coins, c => c.gameObject.activeSelf);
    }
}
