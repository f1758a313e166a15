/*
 * Tests the coin shop: the product list and its text, a purchase declined by default, and one
 * approved through the handler's test switch, which credits coins and plays a reward animation
 * before the counter updates.
 */
using CynolinPlugins.IAP;
using Xunit;

public class ShopTests
{
    static GameHarness AtShop()
    {
        var game = GameHarness.AtMainMenu();
        game.Click("shopButton");
        game.Wait(1.5f);
        Assert.Equal(UIState.SHOP, UIManager.instance.curUIState);
        return game;
    }

    [Fact]
    public void Shop_ListsProducts_UnpaidPurchaseShowsResultAndAddsNoCoins()
    {
        var game = AtShop();
        var items = UIManager.instance.shopPanel.shopItemHolder;
        Assert.Equal(4, items.childCount);
        ShopItemPanel second = items.GetChild(1).GetComponent<ShopItemPanel>();
        Assert.Equal("Bag of Coins", second.itemTitleText.text);
        Assert.Equal("350 coins", second.itemRewardText.text);
        Assert.Equal("USD 1.99", second.itemPriceText.text);
        Assert.Equal(0f, second.rect.anchoredPosition.x);

        second.purchaseButton.Tap();
        Assert.Equal("Processing...", UIManager.instance.promptPanel.promptText.text);
        game.Wait(1f);
        Assert.Equal(UIState.INFO_PROMPT, UIManager.instance.curUIState);
        // Without approval the purchase ends on an info prompt showing the decline code, and coins
        // stay at 0.
        Assert.Equal("PAYMENT_DECLINED", UIManager.instance.promptPanel.infoText.text);
        Assert.Equal(0, PlayerManager.instance.playerCoins);
    }

    [Fact]
    public void Shop_PaidPurchaseCreditsCoinsWithTheRewardAnimation()
    {
        var game = AtShop();
        IAPHandler.ApprovePaymentsForTest(true);
        UIManager.instance.shopPanel.shopItemHolder.GetChild(1).GetComponent<ShopItemPanel>().purchaseButton.Tap();
        game.Wait(1.5f);
        Assert.Equal(350, PlayerManager.instance.playerCoins);
        Assert.True(UIManager.instance.coinRewardPanel.gameObject.activeSelf);
        // The coins are credited at once, but the shown counter stays at 0 until the reward
        // animation ends, by 5 s.
        Assert.Equal("0", UIManager.instance.currencyPanel.coinText.text);

        game.Wait(3.5f);
        Assert.Equal("350", UIManager.instance.currencyPanel.coinText.text);
        Assert.False(UIManager.instance.promptPanel.gameObject.activeSelf);
        Assert.False(UIManager.instance.coinRewardPanel.gameObject.activeSelf);
        // The shop screen is back afterwards, with the prompt and reward panels hidden.
        Assert.Equal(UIState.SHOP, UIManager.instance.curUIState);
    }
}
