using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game through the start (GameScene) on a data folder of its own and drives it through
/// the engine stand-in's frame loop, as the host example does.
/// </summary>
public sealed class GameHarness
{
    public const float FrameTime = 1f / 45f;
    public readonly string DataPath;

    public GameHarness(string dataPath = null, int seed = 1)
    {
        DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Engine.Reset();
        CynolinPlugins.IAP.IAPHandler.ApprovePaymentsForTest(false);
        Application.persistentDataPath = DataPath;
        UnityEngine.Random.InitState(seed);
        GameScene.Load();
    }

    /// <summary>Launches and waits for the main menu.</summary>
    public static GameHarness AtMainMenu(string dataPath = null, int seed = 1)
    {
        var game = new GameHarness(dataPath, seed);
        game.Wait(5);
        Assert.Equal(UIState.MAIN, UIManager.instance.curUIState);
        return game;
    }

    public void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Engine.Step(FrameTime);
        Assert.Empty(Engine.exceptions);
    }

    public void Tap(float x, float y)
    {
        Input.Tap(new Vector3(x * Screen.width, y * Screen.height));
        Wait(FrameTime);
    }

    public void Back()
    {
        Input.PressEscape();
        Wait(FrameTime);
    }

    public void Click(string name)
    {
        Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name);
        Assert.True(button != null, "no active button " + name);
        button.Tap();
        Wait(FrameTime);
    }

    /// <summary>Plays through the first-run tutorial with the taps and panel clicks it asks for.</summary>
    public void StartRoundPastTutorial()
    {
        Click("startGameButton");
        Wait(1.5f);
        if (TutorialManager.instance.completedAllTutorial) return;
        Tap(0.8f, 0.5f);
        Tap(0.2f, 0.5f);
        Click("panelButton");
        Click("panelButton");
        while (TutorialManager.instance.CurTutorial == 4) EatNearestEnemy();
        Click("panelButton");
        Wait(4f);
        while (TutorialManager.instance.CurTutorial == 7) Wait(0.5f);
        Click("panelButton");
        Assert.True(TutorialManager.instance.completedAllTutorial);
    }

    /// <summary>Puts the ball on the first live enemy, as a player steering into it would.</summary>
    public void EatNearestEnemy()
    {
        EnemyScript enemy = EnemyManager.instance.GetEnemies(1).FirstOrDefault();
        Assert.NotNull(enemy);
        PlayerManager.instance.player.transform.position = enemy.transform.position;
        Wait(0.1f);
    }
}
