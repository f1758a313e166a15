/*
 * Ends rounds again and again and checks the offer items on the game-over panel. Free coins and ad
 * coins each pay 20 once, then start their timers. Locked items show a countdown and pay nothing.
 * Free coins return on the fifth game over, and a "LIKE US" item sets visitedFB, which must also
 * reach the save file.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class GameOverOfferTests
{
    [Fact]
    public void Offers_TimerAndAdCoinsClaimOnce_LockedShowTimeLeft_FreeCoinsOnFifth_SocialVisit()
    {
        // InRound launches on a save with the tutorial done, so Die needs no tutorial steps.
        var game = GameHarness.InRound();
        game.Die();
        Assert.Equal(GameState.GAME_OVER, LevelManager.instance.gameState);
        var items = UIManager.instance.gameOverPanel.gameOverItemList;
        int coins = PlayerManager.instance.playerCoins;

        Assert.Equal("FREE COINS", items[0].titleText.text);
        game.Click("gameOverItem0/itemButton");
        Assert.Equal(coins + 20, PlayerManager.instance.playerCoins);
        Assert.False(items[0].gameObject.activeSelf);
        // The range allows for the small time that passes between the claim and the check.
        Assert.InRange((PlayerManager.instance.NextFreeCoinTime - DateTime.Now).TotalMinutes, 14.9, 15);

        Assert.Equal("WATCH AD", items[1].titleText.text);
        game.Click("gameOverItem1/itemButton");
        Assert.Equal(coins + 40, PlayerManager.instance.playerCoins);
        Assert.InRange((PlayerManager.instance.NextAdsTime - DateTime.Now).TotalMinutes, 2.9, 3);

        bool visited = false;
        // The loop runs up to the twelfth game over. It stops after the fifth once the social item
        // has been clicked.
        for (int gameOver = 2; gameOver <= 12 && !(gameOver > 5 && visited); gameOver++)
        {
            game.Click("retryButton");
            game.Wait(1f);
            game.Die();
            coins = PlayerManager.instance.playerCoins;
            var shown = items.Where(i => i.gameObject.activeSelf).ToList();
            Assert.NotEmpty(shown);
            if (gameOver == 5)
            {
                Assert.Equal("FREE COINS", items[0].titleText.text);
                game.Click("gameOverItem0/itemButton");
                Assert.Equal(coins + 20, PlayerManager.instance.playerCoins);
                continue;
            }
            foreach (var item in shown.Where(i => i.titleText.text.EndsWith(" IN")))
            {
                // A locked item shows its time left under one hour, and clicking it leaves the
                // coins unchanged.
                Assert.Matches(new Regex(@"^00:\d\d:\d\d$"), item.infoText.text);
                game.Click(item.name + "/itemButton");
                Assert.Equal(coins, PlayerManager.instance.playerCoins);
            }
            if (shown.Any(i => i.titleText.text == "LIKE US"))
            {
                game.Click("gameOverItem1/itemButton");
                Assert.True(SocialManager.instance.visitedFB);
                visited = true;
            }
        }
        Assert.True(visited);
        // Each save part is stored as a JSON string inside the save JSON, so its quotes appear
        // escaped.
        Assert.Contains("\\\"visitedFB\\\":true", System.IO.File.ReadAllText(System.IO.Path.Combine(game.DataPath, "SaveGame.json")));
    }
}
