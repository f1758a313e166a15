/*
 * Checks the currency panel's callback timing: a close callback fires only after its sequence
 * ends, between 0.1 and 0.3 s, and the panel stays active until then.
 */
using Xunit;

public class PanelTests
{
    [Fact]
    public void PanelCallbacksRunWhenTheirSequenceEnds_AndAClosePanelFinishesARunningOpen()
    {
        var game = GameHarness.AtMainMenu();
        CurrencyPanel panel = UIManager.instance.currencyPanel;
        bool closed = false, opened = false;
        panel.ClosePanel(() => closed = true);
        game.Wait(0.1f);
        Assert.False(closed);
        Assert.True(panel.gameObject.activeSelf);
        game.Wait(0.2f);
        Assert.True(closed);
        Assert.False(panel.gameObject.activeSelf);

        closed = false;
        panel.OpenPanel(() => opened = true);
        game.Wait(0.1f);
        // Closing mid-open fires the open callback at once, before the close runs.
        panel.ClosePanel(() => closed = true);
        Assert.True(opened);
        Assert.False(closed);
        game.Wait(0.3f);
        Assert.True(closed);
        Assert.False(panel.gameObject.activeSelf);
    }
}
