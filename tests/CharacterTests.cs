/*
 * Drives the character roster and the rescue screen through GameHarness. Each test launches on a
 * written save, clicks buttons by their object path, and checks panel texts, coin totals and the
 * chosen character. The first test checks three things: Next and Prev stop only at owned
 * characters, swiping can reach any screen, and Play refuses a character that is not owned. The
 * second test checks the rescue cost, the two payouts for a duplicate, and the ad coins given when
 * coins run short.
 */
using UnityEngine;
using Xunit;

public class CharacterTests
{
    [Fact]
    public void Roster_NextAndPrevStepThroughOwned_SwipeShowsAny_PlayPicksOnlyOwned()
    {
        // The save owns characters 0, 2 and 4 with 0 chosen. So the count reads 3 of 6, and Next
        // and Prev have three stops.
        var game = GameHarness.AtMainMenuWithSave(new { ownedCharacterList = new[] { 0, 2, 4 }, lastChosenCharID = 0 });
        game.Click("charSelectButton");
        // Wait(4f) steps 180 frames of 1/45 s, so the panel is open before its texts are read.
        game.Wait(4f);
        CharacterPanel roster = UIManager.instance.characterPanel;
        Assert.Equal("RESCUED: 3 / 6", roster.charUnlockAmountText.text);
        Assert.Equal("Captain Pod", roster.charName.text);

        // From 0, Next skips the unowned 1 to reach 2, then skips 3 to reach 4.
        game.Click("nextButton");
        Assert.Equal("Blip", roster.charName.text);
        game.Click("nextButton");
        Assert.Equal("Orbit", roster.charName.text);
        game.Click("prevButton");
        Assert.Equal("Blip", roster.charName.text);

        // Swiping reaches index 3, which is not owned, so its name shows as "?".
        roster.scrollRect.GoToScreen(3);
        Assert.Equal("?", roster.charName.text);
        game.Click("characterPanel/playButton");
        game.Wait(1f);
        // Play on a character that is not owned opens the prompt instead of choosing it. The
        // prompt is closed before the roster is used again.
        Assert.Equal("Havent Unlocked Character", UIManager.instance.promptPanel.infoText.text);
        game.Click("closeButton");
        game.Wait(1f);

        roster.scrollRect.GoToScreen(4);
        Assert.Equal("Orbit", roster.charName.text);
        // Play on owned character 4 returns to the main menu and updates the chosen id, the menu
        // image and the player sprite.
        game.Click("characterPanel/playButton");
        game.Wait(4f);
        Assert.Equal(UIState.MAIN, UIManager.instance.curUIState);
        Assert.Equal(4, CharacterManager.instance.curChosenCharID);
        Assert.Equal("Orbit", UIManager.instance.mainMenuPanel.chosenCharImage.sprite.name);
        Assert.Equal("Orbit", PlayerManager.instance.player.GetComponent<SpriteRenderer>().sprite.name);

        // From a character that is not first, Next and Prev step from it, and Play picks the one shown.
        game.Click("charSelectButton");
        game.Wait(4f);
        // The roster reopens on the chosen character, 4. Prev gives 2, and two Nexts go 2 to 4,
        // then wrap to 0.
        game.Click("prevButton");
        Assert.Equal("Blip", roster.charName.text);
        game.Click("nextButton");
        game.Click("nextButton");
        Assert.Equal("Captain Pod", roster.charName.text);
        game.Click("prevButton");
        game.Click("prevButton");
        Assert.Equal("Blip", roster.charName.text);
        game.Click("characterPanel/playButton");
        game.Wait(4f);
        Assert.Equal(2, CharacterManager.instance.curChosenCharID);
    }

    [Fact]
    public void Rescue_NewCharacter_DuplicateRefunds_AdCoinsWhenShort()
    {
        // With no character part in the save, ownership starts as a new game. The count reaching 2
        // after one rescue shows one character owned at the start.
        var game = GameHarness.AtMainMenuWithSave(player: new { coins = 400 });
        game.Click("charSelectButton");
        game.Wait(4f);
        game.Click("unlockCharButton");
        game.Wait(4f);
        GachaPanel gacha = UIManager.instance.gachaPanel;
        Assert.Equal(UIState.GACHA, UIManager.instance.curUIState);

        game.Click("gachaCharButton");
        // The roll takes 100 coins at the click, before the reveal.
        Assert.Equal(300, PlayerManager.instance.playerCoins);
        game.Wait(5f);
        Assert.Equal("UNLOCKED!", gacha.unlockText.text);
        Assert.Equal(2, CharacterManager.instance.GetCharacterUnlockedCount());
        string rescued = gacha.charNameText.text;
        game.Click("comfirmButton");
        Assert.Equal(rescued, CharacterManager.instance.LastChosenCharData().charName);
        game.Wait(3f);

        // A duplicate pays back 20% on Confirm, or the full cost after the refund ad.
        CharacterManager.instance.specialGachaIndex = CharacterManager.instance.GetLastChosenCharIndex();
        game.Click("gachaCharButton");
        game.Wait(7f);
        Assert.Equal("Clone Found!", gacha.unlockText.text);
        game.Click("comfirmButton");
        // 300 minus 100 is 200, and Confirm pays back 20, which is 20% of 100, giving 220.
        Assert.Equal(220, PlayerManager.instance.playerCoins);
        game.Wait(3f);

        CharacterManager.instance.specialGachaIndex = CharacterManager.instance.GetLastChosenCharIndex();
        game.Click("gachaCharButton");
        game.Wait(7f);
        game.Click("refundButton");
        // The refund ad pays the full 100 on top of 120, so coins return to 220 and the owned
        // count stays at 2.
        Assert.Equal(220, PlayerManager.instance.playerCoins);
        Assert.Equal(2, CharacterManager.instance.GetCharacterUnlockedCount());
        game.Wait(3f);

        // Short of coins, the launch button plays an ad for 30 to 39 coins.
        while (PlayerManager.instance.playerCoins >= 100)
        {
            game.Click("gachaCharButton");
            game.Wait(7f);
            game.Click("comfirmButton");
            game.Wait(3f);
        }
        int coins = PlayerManager.instance.playerCoins;
        game.Click("gachaCharButton");
        // Below 100 coins, the same button adds 30 to 39 coins instead of rolling.
        Assert.InRange(PlayerManager.instance.playerCoins, coins + 30, coins + 39);
    }
}
