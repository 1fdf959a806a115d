/*
 * The gold-shortfall ad panel's other route: the "距离下次购买" button beside the buy button
 * (ListenBuyCar) shows while gold is short of the price of the level 5 below the highest unlocked,
 * and a click opens AddCoinsAdPanel.
 */
using Xunit;

public class NextBuyTests
{
    [Fact]
    public void ShortOfGoldShowsNextBuyAndClickOpensAddCoinsAdPanel()
    {
        const string Btn = "Canvas/GameView/UI/Anchor_Bottom/nextBuyBtn";
        string output = new GameRun().Player("\"Gold\":50,\"UnlockCarLv\":8")
            .Start($"print {Btn}\nclick {Btn}\nwait 0.5\nprint Canvas/UIPanelCavas");
        Assert.Contains("距离下次购买:", output);
        Assert.Contains("Lv3\"", output);
        Assert.Contains("AddCoinsAdPanel(Clone)", output.Substring(output.LastIndexOf("> print")));
    }
}
