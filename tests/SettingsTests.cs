/*
 * Drives the settings screen and what hangs off it: the control and sound toggles, the credits
 * layout, achievement and leaderboard reporting, the store and Facebook links, and the rating
 * prompt. Effects that leave the game, such as opening a page or signing in, are checked from
 * console text, which CaptureConsole redirects into a StringWriter.
 */
using System;
using System.IO;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class SettingsTests
{
    static StringWriter CaptureConsole()
    {
        var output = new StringWriter();
        Console.SetOut(output);
        return output;
    }

    [Fact]
    public void ControlAndSoundToggles_ChangeTapsAndMuteAudio_VersionShown()
    {
        var game = GameHarness.AtMainMenuTutorialDone();
        game.Click("settingButton");
        game.Wait(1.5f);
        SettingPanel settings = UIManager.instance.settingPanel;
        Assert.Equal("v1.0", settings.versionText.text);
        Assert.Equal("Left-Right", settings.controlText.text);
        game.Click("controlButton");
        // Each click flips its setting. One-Tap then keeps the ball moving right after a left-half
        // tap, and with sound off no new sound effect is recorded.
        Assert.Equal("One-Tap", settings.controlText.text);
        game.Click("soundButton");
        Assert.Equal("Sound: Off", settings.soundText.text);
        Assert.True(SoundManager.instance.bgmSource.mute);
        int played = SoundManager.instance.sfxSource.played.Count;

        game.Click("closeButton");
        game.Wait(1.5f);
        game.Click("startGameButton");
        game.Wait(1.5f);
        // One-tap keeps the ball's side whichever half is tapped.
        game.Tap(0.2f, 0.5f);
        Assert.True(PlayerManager.instance.player.ballRigidBody.velocity.x > 0);
        Assert.Equal(played, SoundManager.instance.sfxSource.played.Count);
    }

    [Fact]
    public void Credits_StackEntriesByHeight_AndBackReturnsToSettings()
    {
        var game = GameHarness.AtMainMenu();
        game.Click("settingButton");
        game.Wait(1.5f);
        game.Click("creditButton");
        game.Wait(1.5f);
        Assert.Equal(UIState.CREDITS, UIManager.instance.curUIState);
        var items = UIManager.instance.creditPanel.creditHolder.GetComponentInChildren<CreditItem>().transform.parent;
        // Each entry sits at minus the sum of the earlier heights plus 20 for each gap. For
        // heights 100 and 50, the entries sit at 0 and -120 and the running total reaches -190;
        // the holder height equals that final total.
        float y = 0;
        for (int i = 0; i < items.childCount; i++)
        {
            var item = items.GetChild(i).GetComponent<CreditItem>();
            Assert.Equal(new Vector2(0, y), item.rectTransform.anchoredPosition);
            y -= item.GetPreferredHeight + 20;
        }
        Assert.Equal(5, items.childCount);
        Assert.Equal(-y, UIManager.instance.creditPanel.creditHolder.sizeDelta.y);

        game.Back();
        game.Wait(1.5f);
        Assert.Equal(UIState.SETTINGS, UIManager.instance.curUIState);
        Assert.True(UIManager.instance.settingPanel.gameObject.activeSelf);
    }

    [Fact]
    public void Achievements_ReportTiersAndHighScore_AddUpAcrossRounds_RecheckedOnSignIn()
    {
        var game = GameHarness.InRound();
        game.Die();
        game.Click("retryButton");
        game.Wait(1f);
        MainManager.instance.isInvulnerable = true;
        game.EatRingEnemy();
        MainManager.instance.isInvulnerable = false;
        game.Die();

        var kept = PlayGamesPlatform.Instance;
        // One empty round and one scored round: the first tier reports 100 percent, the second is
        // not reported, and the saved achievement amount is 2.
        Assert.Equal(100, kept.achievements["achv_match_1"]);
        Assert.False(kept.achievements.ContainsKey("achv_match_2"));
        Assert.Equal(PlayerManager.instance.highScore, kept.scores["YOUR_LEADERBOARD_ID"]);
        // The pattern is escaped because the achievement data is stored as a JSON string inside
        // the save file.
        Assert.Contains("{\\\"achvType\\\":0,\\\"achvAmount\\\":2", File.ReadAllText(Path.Combine(game.DataPath, "SaveGame.json")));

        var output = CaptureConsole();
        var relaunch = GameHarness.AtMainMenu(game.DataPath);
        // Relaunch alone reports the unlocked achievement again; opening the achievement and
        // leaderboard views goes through sign-in and lists them.
        Assert.Contains("achv_match_1", output.ToString());
        relaunch.Click("settingButton");
        relaunch.Wait(1.5f);
        relaunch.Click("achvButton");
        relaunch.Click("leaderboardButton");
        Assert.Contains("sign-in: achievements [achv_match_1 100%]", output.ToString());
        Assert.Contains("sign-in: leaderboards [YOUR_LEADERBOARD_ID ", output.ToString());
    }

    [Fact]
    public void StoreAndFacebookLinks_OpenPages_SecondFacebookTapWaitsForFocus()
    {
        var game = GameHarness.AtMainMenu();
        game.Click("settingButton");
        game.Wait(1.5f);
        var output = CaptureConsole();
        game.Click("storeButton");
        game.Click("facebookButton");
        // The second Facebook tap writes nothing; only after focus is lost and regained does a tap
        // open the page again.
        game.Click("facebookButton");
        Assert.Equal("open url: market://details?id=com.example.game\nopen url: https://www.facebook.com/example.page/\n",
            output.ToString().Replace("\r", ""));
        Engine.SendFocus(false);
        Engine.SendFocus(true);
        game.Click("facebookButton");
        Assert.EndsWith("open url: https://www.facebook.com/example.page/\n", output.ToString().Replace("\r", ""));
    }

    [Fact]
    public void RatingPrompt_AfterThreeFinishedRounds_YesOpensStore_AskedOnce()
    {
        var game = GameHarness.InRound();
        // Rounds one and two end with retry and the third with home, where the rating prompt
        // appears.
        for (int round = 1; round <= 3; round++)
        {
            game.Die();
            game.Click(round < 3 ? "retryButton" : "homeButton");
            game.Wait(1.5f);
        }
        Assert.Equal(UIState.COMFIRM_PROMPT, UIManager.instance.curUIState);
        Assert.Equal("Rate Us Now", UIManager.instance.promptPanel.infoText.text);
        var output = CaptureConsole();
        game.Click("acceptButton");
        game.Wait(1f);
        Assert.Contains("open url: market://details?id=com.example.game", output.ToString());

        // Relaunching on the same data does not show the prompt again, so the answer is saved.
        GameHarness.AtMainMenu(game.DataPath);
        Assert.False(UIManager.instance.promptPanel.gameObject.activeSelf);
    }
}
