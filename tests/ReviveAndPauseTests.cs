/*
 * Covers what follows a death or a pause: the revive countdown, the ad revive, the pause freeze
 * and the resume countdown, quitting to the menu, and what the back key does in each state.
 * RoundWithScore earns points with invulnerability on, then turns it off so the next Die counts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ReviveAndPauseTests
{
    static GameHarness RoundWithScore(int score)
    {
        var game = GameHarness.InRound();
        MainManager.instance.isInvulnerable = true;
        while (PlayerManager.instance.curScore < score) game.EatRingEnemy();
        MainManager.instance.isInvulnerable = false;
        return game;
    }

    [Fact]
    public void Revive_CountsDown_AdRevivesAfterThreeTwoOne_OncePerRound()
    {
        var game = RoundWithScore(10);
        int score = PlayerManager.instance.curScore;
        game.Die();
        Assert.Equal(GameState.REVIVE, LevelManager.instance.gameState);
        RevivePanel revive = UIManager.instance.revivePanel;
        Assert.True(revive.gameObject.activeSelf);
        game.Wait(1.2f);
        Assert.Equal("8", revive.countdownText.text);

        // The ad hides the revive panel at once and starts a separate countdown from 3. The state
        // is still REVIVE at 2 s and back to PLAYING by 3.2 s.
        game.Click("adsButton");
        Assert.False(revive.gameObject.activeSelf);
        Assert.Equal("3", UIManager.instance.countdownPanel.countdownText.text);
        game.Wait(2f);
        Assert.Equal(GameState.REVIVE, LevelManager.instance.gameState);
        game.Wait(1.2f);
        Assert.Equal(GameState.PLAYING, LevelManager.instance.gameState);
        Assert.Equal(UIState.IN_GAME, UIManager.instance.curUIState);
        // The score is kept through the revive; up to 10 extra points are accepted for play after
        // resuming.
        Assert.InRange((int)PlayerManager.instance.curScore, score, score + 10);
        Assert.True(PlayerManager.instance.player.gameObject.activeSelf);

        // A second death in the same round goes straight to GAME_OVER, so a revive is offered once
        // per round.
        game.Die();
        Assert.Equal(GameState.GAME_OVER, LevelManager.instance.gameState);
    }

    [Fact]
    public void Revive_CountdownReachingZeroEndsTheGame()
    {
        var game = RoundWithScore(10);
        game.Die();
        game.Wait(7f);
        Assert.Equal(GameState.REVIVE, LevelManager.instance.gameState);
        game.Wait(3f);
        Assert.Equal(GameState.GAME_OVER, LevelManager.instance.gameState);
        Assert.True(UIManager.instance.gameOverPanel.gameObject.activeSelf);
    }

    [Fact]
    public void Pause_StopsPlay_ResumeCountsDown_QuitReturnsToMenu_FocusLossPauses()
    {
        var game = RoundWithScore(1);
        BallScript ball = PlayerManager.instance.player;
        // The tap gives the ball a velocity whose x part must come through the pause and resume
        // unchanged.
        game.Tap(0.8f, 0.5f);
        Vector2 velocity = ball.ballRigidBody.velocity;
        game.Click("pauseButton");
        Assert.Equal(GameState.PAUSED, LevelManager.instance.gameState);
        Vector3 ballAt = ball.transform.position;
        Vector3[] enemiesAt = EnemyManager.instance.GetEnemies(50).Select(e => e.transform.position).ToArray();
        // Two seconds of pause must leave the ball and every enemy exactly where they were.
        game.Wait(2f);
        Assert.Equal(ballAt, ball.transform.position);
        Assert.Equal(enemiesAt, EnemyManager.instance.GetEnemies(50).Select(e => e.transform.position).ToArray());

        game.Click("resumeButton");
        // Resuming counts down for about three seconds: still PAUSED at 2.5 s, PLAYING by 3.1 s.
        game.Wait(2.5f);
        Assert.Equal(GameState.PAUSED, LevelManager.instance.gameState);
        game.Wait(0.6f);
        Assert.Equal(GameState.PLAYING, LevelManager.instance.gameState);
        Assert.Equal(velocity.x, ball.ballRigidBody.velocity.x);

        // Losing focus pauses like the pause button, so the back key then resumes.
        Engine.SendFocus(false);
        Assert.Equal(GameState.PAUSED, LevelManager.instance.gameState);
        game.Wait(1f);
        game.Back();
        game.Wait(3.2f);
        Assert.Equal(GameState.PLAYING, LevelManager.instance.gameState);
        Assert.NotEqual(Vector2.zero, ball.ballRigidBody.velocity);

        game.Click("pauseButton");
        game.Wait(1f);
        game.Click("quitButton");
        game.Wait(1.5f);
        // Quitting from pause returns to the pre-game state and the main menu, with the score at
        // zero and no enemies left.
        Assert.Equal(GameState.PRE_GAME, LevelManager.instance.gameState);
        Assert.Equal(UIState.MAIN, UIManager.instance.curUIState);
        Assert.True(UIManager.instance.mainMenuPanel.gameObject.activeSelf);
        Assert.Equal(0, (int)PlayerManager.instance.curScore);
        Assert.Empty(EnemyManager.instance.GetEnemies(50));
    }

    [Fact]
    public void BackKey_PausesResumesSkipsGoesHomeAndAsksBeforeQuitting()
    {
        var game = RoundWithScore(10);
        // The back key acts by state: it pauses during play, resumes when paused, skips the
        // revive, goes home from game over, and opens a quit prompt at the main menu.
        game.Back();
        Assert.Equal(GameState.PAUSED, LevelManager.instance.gameState);
        game.Wait(1f);
        game.Back();
        game.Wait(3.2f);
        Assert.Equal(GameState.PLAYING, LevelManager.instance.gameState);

        game.Die();
        Assert.Equal(UIState.REVIVE, UIManager.instance.curUIState);
        game.Back();
        game.Wait(1.5f);
        Assert.Equal(GameState.GAME_OVER, LevelManager.instance.gameState);
        game.Back();
        game.Wait(1.5f);
        Assert.Equal(UIState.MAIN, UIManager.instance.curUIState);
        Assert.True(UIManager.instance.mainMenuPanel.gameObject.activeSelf);

        game.Back();
        game.Wait(1f);
        Assert.Equal("Your friends need you.\nAre you sure you want to abandon them?", UIManager.instance.promptPanel.infoText.text);
        game.Click("declineButton");
        game.Wait(1f);
        Assert.Equal(UIState.MAIN, UIManager.instance.curUIState);
        Assert.False(UIManager.instance.promptPanel.gameObject.activeSelf);
        // Declining closes the prompt without quitting; accepting on the next try sets
        // Application.isQuitting.
        Assert.False(Application.isQuitting);

        game.Back();
        game.Wait(1f);
        game.Click("acceptButton");
        game.Wait(1f);
        Assert.True(Application.isQuitting);
    }
}
