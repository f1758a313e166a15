/*
 * Checks persistence through SaveGame.json. One test plays, spends coins and saves, then
 * relaunches on the same data folder and compares the state and the rewritten file. The other
 * starts from an empty folder and from a partial save. The file is read as a string-to-string map
 * whose values are themselves JSON.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Xunit;

public class SaveLoadTests
{
    [Fact]
    public void Relaunch_BringsBackCoinsHighScoreTimersCharactersTutorialAchievementsAndSocial()
    {
        var game = GameHarness.AtMainMenuWithSave(player: new { coins = 400 });
        game.Click("startGameButton");
        game.Wait(1.5f);
        MainManager.instance.isInvulnerable = true;
        game.EatRingEnemy();
        MainManager.instance.isInvulnerable = false;
        game.Die();
        game.Click("gameOverItem0/itemButton");
        game.Click("homeButton");
        game.Wait(1.5f);
        game.Click("charSelectButton");
        game.Wait(4f);
        game.Click("unlockCharButton");
        game.Wait(4f);
        game.Click("gachaCharButton");
        game.Wait(5f);
        // The rescue saves its price with the character, so closing the app now gives nothing free.
        var afterRescue = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(Path.Combine(game.DataPath, "SaveGame.json")));
        Assert.Equal(PlayerManager.instance.playerCoins, JsonConvert.DeserializeObject<PlayerSaveData>(afterRescue["_Player_"]).coins);
        game.Click("comfirmButton");
        SocialManager.instance.visitedFB = true;
        SaveGameManager.instance.SaveGame();
        string saved = File.ReadAllText(Path.Combine(game.DataPath, "SaveGame.json"));
        int coins = PlayerManager.instance.playerCoins, highScore = PlayerManager.instance.highScore;
        int chosen = CharacterManager.instance.curChosenCharID;

        var relaunch = GameHarness.AtMainMenu(game.DataPath);
        Assert.Equal(coins, PlayerManager.instance.playerCoins);
        Assert.Equal(coins.ToString(), UIManager.instance.currencyPanel.coinText.text);
        Assert.Equal(highScore, PlayerManager.instance.highScore);
        Assert.Equal(chosen, CharacterManager.instance.curChosenCharID);
        Assert.Equal(CharacterManager.instance.LastChosenCharData().charName, UIManager.instance.mainMenuPanel.chosenCharImage.sprite.name);
        // The free-coin state is restored too, so no coins are on offer right after relaunch.
        Assert.False(PlayerManager.instance.HaveFreeCoins());
        Assert.True(SocialManager.instance.visitedFB);
        SaveGameManager.instance.SaveGame();
        // Saving again right after relaunch must write identical text, so each saved field
        // survives a load and save unchanged.
        Assert.Equal(saved, File.ReadAllText(Path.Combine(relaunch.DataPath, "SaveGame.json")));
    }

    [Fact]
    public void EmptyFolderStartsNewGame_MissingKeyGivesThatPartNewGameData()
    {
        GameHarness.AtMainMenu();
        Assert.Equal(0, PlayerManager.instance.playerCoins);
        // A new game owns only character 0.
        Assert.Equal(1, CharacterManager.instance.GetCharacterUnlockedCount());
        Assert.True(CharacterManager.instance.HaveCharacter(0));
        Assert.False(TutorialManager.instance.completedAllTutorial);

        // This save holds only character keys. Those keys load, the tutorial counts as done, and
        // the player and social parts fall back to new-game values.
        GameHarness.AtMainMenuWithSave(new { ownedCharacterList = new[] { 0, 3 }, lastChosenCharID = 3 });
        Assert.Equal(3, CharacterManager.instance.curChosenCharID);
        Assert.True(TutorialManager.instance.completedAllTutorial);
        Assert.Equal(0, PlayerManager.instance.playerCoins);
        Assert.Equal(0, PlayerManager.instance.highScore);
        Assert.False(SocialManager.instance.visitedFB);
    }
}
