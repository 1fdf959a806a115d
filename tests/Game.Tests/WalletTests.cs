/*
 * The wallet (exchange-coin balance and credit log), withdrawal (a stub that only answers a server
 * error) and timed investments, each opened from the game screen as a saved player.
 */
using System;
using Xunit;

public class WalletTests
{
    /// <summary>
    /// Prefix for the progress-bar buttons: the scripts click Image (1) to open the wallet and
    /// Image (2) to open withdrawal, and Image (1) also carries the coin counter read as num
    /// "500K".
    /// </summary>
    const string Top = GameRun.Top + "progress/";
    const string Withdraw = "Canvas/UIPanelCavas/WithdrawPanel(Clone)/BG/";
    /// <summary>
    /// The invest list's rows. "Item" is the 10-minute investment kept under MINVEST_1, and
    /// "Item(Clone)" is the 30-minute one under MINVEST_2.
    /// </summary>
    const string Rows = "Canvas/UIPanelCavas/InvestPanel(Clone)/BG/Scroll View/Viewport/Content/";
    /// <summary>
    /// The trailing wait 1 gives the panel time to appear before its rows are clicked or printed.
    /// </summary>
    const string OpenInvest = "click Canvas/GameView/UI/Anchor_Bottom/investBtn\nwait 1\n";

    // A start time saved as a player who comes back later would have it.
    static string Ago(double minutes) => GameRun.Time(DateTime.Now.AddMinutes(-minutes));

    [Fact]
    public void WalletShowsBalanceItsYuanAndCreditsNewestFirst()
    {
        // The credit log is saved as parallel keys and values lists in oldest-first order. The 300
        // entry is a day newer, so a newest-first list must put it above the 100 entry.
        string log = "{\"keys\":[\"2024/3/8 10:00:00\",\"2024/3/9 11:00:00\"],\"values\":[" +
            "{\"Data\":\"2024/3/8 10:00:00\",\"Describe\":\"红包奖励\",\"number\":100}," +
            "{\"Data\":\"2024/3/9 11:00:00\",\"Describe\":\"投资奖励\",\"number\":300}]}";
        // The wallet reads its balance from ConverCoin (25000). The script dumps the wallet, then
        // opens withdrawal through TiXianBtn to read its yuan estimate.
        string output = new GameRun().Player("\"Lv\":8,\"UnlockCarLv\":6,\"ConverCoin\":25000").Save("CONVERCOIN", log)
            .Start("click " + Top + "Image (1)\nwait 1\nprint Canvas/UIPanelCavas/WalletPanel(Clone)\n" +
                   "click Canvas/UIPanelCavas/WalletPanel(Clone)/BG/TiXianBtn\nwait 1\nprint " + Withdraw + "ChangeText");
        string wallet = GameRun.Printed(output, "Canvas/UIPanelCavas/WalletPanel(Clone)");
        Assert.Contains("Coins \"25000\"", wallet);
        int newer = wallet.IndexOf("Text \"投资奖励\"");
        int older = wallet.IndexOf("Text \"红包奖励\"");
        // Requiring newer > 0 also rules out -1 (not found). Together with older > newer, both
        // rows must be present and in newest-first order.
        Assert.True(newer > 0 && older > newer, output);
        // The slice between the two rows ties the date and the +300 to the newer entry. The amount
        // line carries the same 红包币 suffix whatever Describe says.
        Assert.Contains("data \"2024/3/9 11:00:00\"", wallet.Substring(newer, older - newer));
        Assert.Contains("Text2 \"+300红包币\"", wallet.Substring(newer, older - newer));
        Assert.Contains("Text2 \"+100红包币\"", wallet.Substring(older));
        // 25000 coins read as 2.5 yuan, which is 10000 coins per yuan; 500000 in the next test
        // reads as 50.
        Assert.Contains("ChangeText \"约2.5元\"", output);
    }

    [Fact]
    public void WithdrawEnablesOnlyAffordableAmountsAndAnswersServerErrorAfterASecondMovingNoMoney()
    {
        // 500000 coins make 50 yuan. Area/3 (80 yuan) stays disabled, so Convort shows nothing.
        // Area/2 (50 yuan) answers only after a delay: there is nothing at 0.5 s, and the error
        // appears by 1.1 s.
        string output = new GameRun().Player("\"Lv\":8,\"UnlockCarLv\":6,\"ConverCoin\":500000")
            .Start("click " + Top + "Image (2)\nwait 1\n" +
                   "click " + Withdraw + "Area/3\nclick " + Withdraw + "Convort\nwait 1.5\nprint SecPage\n" +
                   "click " + Withdraw + "Area/2\nclick " + Withdraw + "Convort\nwait 0.5\nprint SecPage\nwait 0.6\nprint SecPage\n" +
                   "print " + Withdraw.TrimEnd('/') + "\nprint " + Top + "Image (1)");
        // The index picks the nth SecPage dump in script order.
        Assert.DoesNotContain("Tips", GameRun.Printed(output, "SecPage", 0)); // 80 元 > 50 元: convert disabled
        Assert.DoesNotContain("Tips", GameRun.Printed(output, "SecPage", 1)); // 50 元: nothing before 1 s
        Assert.Contains("content \"服务器异常,请稍后再试\"", GameRun.Printed(output, "SecPage", 2));
        string panel = GameRun.Printed(output, Withdraw.TrimEnd('/'));
        // The failed withdrawal leaves the balance whole: 500000, still about 50 yuan, abbreviated
        // to 500K on the bar.
        Assert.Contains("CoinShow \"500000\"", panel);
        Assert.Contains("ChangeText \"约50元\"", panel);
        Assert.Contains("num \"500K\"", GameRun.Printed(output, Top + "Image (1)"));
    }

    [Fact]
    public void InvestmentOpensOnlyFromLevelSix()
    {
        // Level 5 is one below the threshold, so the button answers with the 六级解锁 tip and no panel
        // is created.
        string output = new GameRun().Player("\"Lv\":5,\"UnlockCarLv\":6").Start(OpenInvest + "print SecPage");
        Assert.Contains("content \"六级解锁\"", output);
        Assert.DoesNotContain("InvestPanel(Clone)", output);
    }

    [Fact]
    public void StartingRecordsItsTimeAndASecondAtOnceNeedsTheWatchedAd()
    {
        // With no MINVEST keys saved, both investments start out idle.
        GameRun run = new GameRun().Player("\"Lv\":6,\"UnlockCarLv\":6");
        // The first row starts on a plain click. The second row goes through ContinueInverstPanel,
        // whose Btn plays the tz_video ad before the investment starts.
        string output = run.Start(OpenInvest + "click " + Rows + "Item/Button\nprint SecPage\nclick " + Rows + "Item(Clone)/Button\nwait 1\n" +
            "click Canvas/UIPanelCavas/ContinueInverstPanel(Clone)/BG/Btn\nwait 1\nprint " + Rows + "Item\nprint " + Rows + "Item(Clone)");
        Assert.Contains("content \"投资成功,请稍后来领取收益\"", output);
        Assert.Contains("[AdNetwork] rewarded ad 'tz_video' watched", output);
        // The countdowns allow a few seconds of script time: 10:00 or 09:5x, and 30:00 or 29:5x.
        Assert.Matches("CountTime \"(10:00|09:5\\d)\"", GameRun.Printed(output, Rows + "Item"));
        Assert.Matches("CountTime \"(30:00|29:5\\d)\"", GameRun.Printed(output, Rows + "Item(Clone)"));
        // MINVEST_1 stores the start moment as a parseable date string. Landing within two minutes
        // of now shows it is the real start time.
        DateTime started = DateTime.Parse((string)run.Prefs()["MINVEST_1"]);
        Assert.True(Math.Abs((DateTime.Now - started).TotalMinutes) < 2, output);
        Assert.NotNull(run.Prefs()["MINVEST_2"]);
    }

    [Fact]
    public void SkippingTheAdLeavesTheSecondInvestmentUnstarted()
    {
        // MINVEST_1 saved a minute ago keeps the first row running. WatchAds false makes the ad
        // panel's Btn end in a skip.
        GameRun run = new GameRun { WatchAds = false }.Player("\"Lv\":6,\"UnlockCarLv\":6").Save("MINVEST_1", Ago(1));
        string output = run.Start(OpenInvest + "click " + Rows + "Item(Clone)/Button\nwait 1\n" +
            "click Canvas/UIPanelCavas/ContinueInverstPanel(Clone)/BG/Btn\nprint SecPage\nprint " + Rows + "Item(Clone)");
        Assert.Contains("content \"广告未加载或跳过\"", output);
        // The row still offers 投资 and MINVEST_2 stays unwritten, so a skipped ad starts nothing.
        Assert.Contains("Text \"投资\"", GameRun.Printed(output, Rows + "Item(Clone)"));
        Assert.Null(run.Prefs()["MINVEST_2"]);
    }

    [Fact]
    public void AfterItsMinutesAnInvestmentShowsTheRedDotAndPaysItsGoldOnce()
    {
        // Ago(11) is past the 10-minute term, so the first investment is due. Ago(28.5) leaves 1.5
        // minutes on the 30-minute one, hence the "01:" countdown.
        GameRun run = new GameRun().Player("\"Lv\":6,\"UnlockCarLv\":6").Save("MINVEST_1", Ago(11)).Save("MINVEST_2", Ago(28.5));
        // The opening wait 5 lets the red dot and the gold counter settle. GetButton then opens
        // AddCoinPanel, and its Top/Button collects the gold.
        string output = run.Start("wait 5\nprint Canvas/GameView/UI/Anchor_Bottom/investBtn\nprint Canvas/GameView/UI/Anchor_Mid/totalGold\n" +
            OpenInvest + "print " + Rows + "Item(Clone)\nclick " + Rows + "Item/GetButton\nwait 1\n" +
            "click Canvas/UIPanelCavas/AddCoinPanel(Clone)/Top/Button\nwait 2\nprint Canvas/GameView/UI/Anchor_Mid/totalGold\n" +
            "print " + Rows + "Item\nclick " + Rows + "Item/GetButton\nwait 1");
        Assert.Contains("RedPoint", GameRun.Printed(output, "Canvas/GameView/UI/Anchor_Bottom/investBtn"));
        Assert.Contains("num \"100K\"", GameRun.Printed(output, "Canvas/GameView/UI/Anchor_Mid/totalGold", 0));
        Assert.Contains("CountTime \"01:", GameRun.Printed(output, Rows + "Item(Clone)")); // 30-minute one: under two minutes left
        // Gold goes from 100K to 254K, so this collection pays about 154K to this player.
        Assert.Contains("num \"254K\"", GameRun.Printed(output, "Canvas/GameView/UI/Anchor_Mid/totalGold", 1));
        Assert.Contains("Text \"投资\"", GameRun.Printed(output, Rows + "Item"));
        // Splitting on the panel's entry log gives two parts only if the panel opened exactly
        // once.
        Assert.Equal(2, output.Split("进入面板:AddCoinPanel(Clone)").Length); // the second click pays nothing
        // Collecting deletes MINVEST_1, which is why the row is back to offering 投资.
        Assert.Null(run.Prefs()["MINVEST_1"]);
    }
}
