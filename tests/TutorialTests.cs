/*
 * Walks a first launch through tutorial steps 0 to 8 using taps, panel clicks and eating the tame
 * enemy. It then relaunches on the same data to check that completion was saved and the tutorial
 * is not shown again.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    [Fact]
    public void FirstRun_TutorialPlaysThroughNineSteps_IsSavedAndSkippedNextLaunch()
    {
        var game = GameHarness.AtMainMenu();
        game.Click("startGameButton");
        game.Wait(1.5f);
        Assert.Equal(0, TutorialManager.instance.CurTutorial);
        Assert.Equal(Vector2.zero, PlayerManager.instance.player.ballRigidBody.velocity);

        // The left tap leaves step 0 in place, and two right-half taps advance it; step 1 then
        // takes one left tap.
        game.Tap(0.2f, 0.5f);
        Assert.Equal(0, TutorialManager.instance.CurTutorial);
        game.Tap(0.8f, 0.5f);
        game.Tap(0.8f, 0.5f);
        Assert.Equal(1, TutorialManager.instance.CurTutorial);
        game.Tap(0.2f, 0.5f);
        Assert.Equal(2, TutorialManager.instance.CurTutorial);
        game.Click("panelButton");
        Assert.Equal(3, TutorialManager.instance.CurTutorial);
        Assert.IsType<TameTutorialEnemy>(EnemyManager.instance.GetEnemies(1).Single());
        game.Click("panelButton");
        // Step 3 takes two panel clicks to reach step 4, where eating the tame enemy advances the
        // tutorial.
        game.Click("panelButton");
        Assert.Equal(4, TutorialManager.instance.CurTutorial);
        game.EatNearestEnemy();
        Assert.Equal(5, TutorialManager.instance.CurTutorial);
        game.Click("panelButton");
        Assert.Equal(6, TutorialManager.instance.CurTutorial);
        game.Wait(3.5f);
        Assert.Equal(7, TutorialManager.instance.CurTutorial);

        // The hostile tutorial enemy hitting the ball is put back at the top instead of ending the game.
        EnemyScript aggressive = EnemyManager.instance.GetEnemies(1).Single();
        game.EatNearestEnemy();
        Assert.Equal(GameState.PLAYING, LevelManager.instance.gameState);
        // In step 7 the hit enemy is put back at 80 percent of the viewport height, checked to one
        // decimal place. Moving the ball away lets the enemy pass, which finishes the step and
        // scores 1 point.
        Assert.Equal(CameraManager.instance.GetWorldPosFromViewport(0.5f, 0.8f).y, aggressive.transform.position.y, 1);
        PlayerManager.instance.player.transform.position = new Vector3(-3f, -5f, 0f);
        for (int i = 0; i < 40 && TutorialManager.instance.CurTutorial == 7; i++) game.Wait(0.25f);
        Assert.Equal(8, TutorialManager.instance.CurTutorial);
        Assert.Equal(1, (int)PlayerManager.instance.curScore);

        game.Click("panelButton");
        Assert.True(TutorialManager.instance.completedAllTutorial);
        Assert.False(UIManager.instance.tutorialPanel.gameObject.activeSelf);
        game.Wait(2.1f);
        // After the final click, regular enemies spawn within 2.1 s.
        Assert.NotEmpty(EnemyManager.instance.GetEnemies(1));

        var relaunch = GameHarness.AtMainMenu(game.DataPath);
        relaunch.Click("startGameButton");
        relaunch.Wait(1.5f);
        Assert.True(TutorialManager.instance.completedAllTutorial);
        Assert.False(UIManager.instance.tutorialPanel.gameObject.activeSelf);
    }
}
