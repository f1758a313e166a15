using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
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

    /// <summary>Launches on a save whose tutorial is done (the other parts start as a new game).</summary>
    public static GameHarness AtMainMenuTutorialDone(int seed = 1) => AtMainMenuWithSave(seed: seed);

    /// <summary>Launches on a save whose tutorial is done and starts a round from the main menu.</summary>
    public static GameHarness InRound()
    {
        var game = AtMainMenuTutorialDone();
        game.Click("startGameButton");
        game.Wait(1.5f);
        return game;
    }

    /// <summary>Launches on a save file holding these parts, as SaveGameManager writes them.</summary>
    public static GameHarness AtMainMenuWithSave(object characters = null, object player = null, int seed = 1)
    {
        string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataPath);
        var save = new System.Collections.Generic.Dictionary<string, string>
        {
            ["_Version_"] = "0",
            ["_Tutorial_"] = "{\"completedTutorial\":true}",
        };
        if (characters != null) save["_Character_"] = JsonConvert.SerializeObject(characters);
        if (player != null) save["_Player_"] = JsonConvert.SerializeObject(player);
        File.WriteAllText(Path.Combine(dataPath, "SaveGame.json"), JsonConvert.SerializeObject(save));
        return AtMainMenu(dataPath, seed);
    }

    /// <summary>Waits until a spawned enemy has turned hostile and returns it.</summary>
    public EnemyScript WaitForActiveEnemy()
    {
        for (int i = 0; i < 100; i++)
        {
            EnemyScript enemy = EnemyManager.instance.GetEnemies(50).FirstOrDefault(e => e.isActive);
            if (enemy != null) return enemy;
            Wait(0.1f);
        }
        throw new Xunit.Sdk.XunitException("no enemy turned hostile");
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

    /// <summary>Clicks the active button whose object path ends with the given name, as the host does.</summary>
    public void Click(string name)
    {
        Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => PathOf(b.transform).EndsWith(name) && b.transform.lossyScale.x != 0);
        Assert.True(button != null, "no active button " + name);
        button.Tap();
        Wait(FrameTime);
    }

    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    /// <summary>Puts the first hostile enemy on the ball in mid-screen and lets the round end.</summary>
    public void Die()
    {
        EnemyScript hostile = WaitForActiveEnemy();
        PlayerManager.instance.player.transform.position = hostile.transform.position = Vector3.zero;
        Wait(2f);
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

    /// <summary>Eats enemies that have not turned hostile yet until the charges reach the count.</summary>
    public void ChargeTo(int charges)
    {
        while (PowerUpManager.instance.curCharges < charges) EatRingEnemy();
    }

    /// <summary>Waits for an enemy whose ring has not closed and puts the ball on it.</summary>
    public void EatRingEnemy()
    {
        for (int i = 0; i < 100; i++)
        {
            EnemyScript enemy = EnemyManager.instance.GetEnemies(50).FirstOrDefault(e => !e.isActive);
            if (enemy != null)
            {
                PlayerManager.instance.player.transform.position = enemy.transform.position;
                Wait(0.05f);
                Assert.False(enemy.gameObject.activeSelf);
                return;
            }
            Wait(0.1f);
        }
        throw new Xunit.Sdk.XunitException("no enemy to eat");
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
