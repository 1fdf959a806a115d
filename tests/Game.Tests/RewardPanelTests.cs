/*
 * The shared reward panels, reached as a player reaches them — exchange coins
 * (ConvertCoinGetPanel) from a merge unlock and a gift coin, gold (AddCoinPanel) from a gift coin,
 * the gold-shortfall ad panel (AddCoinsAdPanel) from the buy button, flowers (AddFlowerPanel) from
 * the helper's work — with the coin and flower fly-in of Coins_Flower.
 */
using System;
using Xunit;
using static GameRun;

public class RewardPanelTests
{
    const string Buy = Bottom + "buyBtn";

    // A saved player with an opened gift's item (CoinPark / ConvertCoinPard) waiting on ParkSpace3.
    static GameRun GiftItem(string player, string item)
    {
        return new GameRun().Player(player).Save("GAME_GIFTINFO", Gifts("ParkSpace3", item));
    }

    // Via a merge that unlocks car level 4 (ButtonType.Four, close banned): the single claim pays
    // the level's UnlockReward (140), the balance and its yuan value show, the wallet lists the credit.
    [Fact]
    public void MergeUnlockClaimCreditsRewardShowsBalanceAndLogsItInWallet()
    {
        GameRun run = new GameRun().Player("\"Lv\":3,\"UnlockCarLv\":3,\"ConverCoin\":25000")
            .Save("GAME_CARINFO", "{\"keys\":[1,2],\"values\":[{\"Id\":1,\"Lv\":3,\"parkId\":1},{\"Id\":2,\"Lv\":3,\"parkId\":2}]}");
        string output = run.Start($"drag {Park}ParkSpace1/Car(Clone) {Park}ParkSpace2/Car(Clone)\nwait 2\n" +
            $"print {Panels}ConvertCoinGetPanel(Clone)\nclick {Panels}ConvertCoinGetPanel(Clone)/Btn1\nwait 1\n" +
            $"print {Panels}Coin_FlowerAni\nprint SecPageCanvas\nwait 3\n" +
            "click Canvas/GameView/UI/Anchor_Top/progress/Image (1)\nwait 1\nprint Canvas");
        string panel = output.Substring(output.IndexOf("ConvertCoinGetPanel(Clone)\n"));
        Assert.Contains("Coins \"25000\"\n      Yuan \"=2.5元\"", panel);
        Assert.DoesNotContain("Close", panel.Substring(0, panel.IndexOf("> click")));
        Assert.Contains("ConverCoin(Clone)", output);
        Assert.Contains("content \"奖励兑换币:140\"", output);
        Assert.Contains("num \"25140\"", output);
        Assert.Contains("Text \"合成奖励\"", output);
        Assert.Contains("Text2 \"+140红包币\"", output);
        Assert.Contains("\"number\":140", (string)run.Prefs()["CONVERCOIN"]);
    }

    // Via a gift's exchange coin (ButtonType.Four): the watched ad pays the amount drawn from the
    // RedTotal tier of the balance (25000 → 80..149), which the ad button shows.
    [Fact]
    public void GiftCoinAdPaysTheRedTotalTierAmountShownOnTheButton()
    {
        string output = GiftItem("\"Lv\":2,\"UnlockCarLv\":2,\"ConverCoin\":25000", "ConvertCoinPard(Clone)")
            .Start($"click {Park}ParkSpace3/ConvertCoinPard(Clone)\nwait 1\nprint {Panels}ConvertCoinGetPanel(Clone)/Btn4\n" +
                   $"click {Panels}ConvertCoinGetPanel(Clone)/Btn4\nwait 0.5\nprint SecPageCanvas\nwait 3.5\nprint Canvas/GameView/UI/Anchor_Top/progress");
        int value = int.Parse(output.Split("Btn4\n  Text \"")[1].Split('"')[0]);
        Assert.InRange(value, 80, 149);
        Assert.Contains("rewarded ad 'sj_video' watched", output);
        Assert.Contains($"content \"奖励兑换币:{value}\"", output);
        Assert.Contains($"num \"{25000 + value}\"", output);
    }

    // Via the red envelope's stage 5 (ButtonType.Two, video only): the panel shows the amount
    // drawn from the RedTotal tier and the watched ad credits exactly that.
    [Fact]
    public void RedEnvelopeVideoClaimPaysTheShownTierAmount()
    {
        string rain = Panels + "RedpackRain(Clone)/Redpack(Clone)";
        string output = new GameRun().Player("\"Lv\":5,\"UnlockCarLv\":5,\"ConverCoin\":25000").Save("GAME_REDPACK_2", 1).Save("GAME_REDPACK_3", 1)
            .Start($"click Canvas/GameView/UI/Anchor_Mid/RedPack\nwait 1\nclick {rain}\nwait 10\nclick {Panels}RedPackPanel(Clone)/BG/Open\nwait 1\n" +
                   $"print {Panels}ConvertCoinGetPanel(Clone)\nclick {Panels}ConvertCoinGetPanel(Clone)/Btn3\nwait 4\nprint Canvas/GameView/UI/Anchor_Top/progress");
        int value = int.Parse(output.Split("Num \"")[1].Split('"')[0]);
        Assert.InRange(value, 80, 149);
        Assert.Contains("Btn3\n    Text \"视频领取\"", output);
        Assert.Contains("rewarded ad 'hby_video' watched", output);
        Assert.Contains($"num \"{25000 + value}\"", output);
    }

    // Closing the panel credits nothing and logs nothing.
    [Fact]
    public void ClosingTheExchangeCoinPanelCreditsNothing()
    {
        GameRun run = GiftItem("\"Lv\":2,\"UnlockCarLv\":2,\"ConverCoin\":25000", "ConvertCoinPard(Clone)");
        string output = run.Start($"click {Park}ParkSpace3/ConvertCoinPard(Clone)\nwait 1\nclick {Panels}ConvertCoinGetPanel(Clone)/Close\n" +
                                  "wait 4\nprint Canvas/GameView/UI/Anchor_Top/progress\nprint SecPageCanvas");
        Assert.Contains("num \"25000\"", output);
        Assert.DoesNotContain("奖励兑换币", output);
        Assert.Equal("", (string)run.Prefs()["CONVERCOIN"] ?? "");
    }

    // Via a gift's gold coin (times 2): the plain claim pays the amount after 1 s with the coin
    // fly-in; the callback (true) takes the coin off the spot.
    [Fact]
    public void GoldGiftPlainClaimPaysTheAmount()
    {
        string output = GiftItem("\"Lv\":2,\"UnlockCarLv\":2,\"Gold\":0", "CoinPark(Clone)")
            .Start($"click {Park}ParkSpace3/CoinPark(Clone)\nwait 1\nprint {Panels}AddCoinPanel(Clone)\n" +
                   $"click {Panels}AddCoinPanel(Clone)/Top/Button\nwait 1.2\nprint {Panels}Coin_FlowerAni\n{Gold}\nprint {Park}ParkSpace3");
        Assert.Contains("Number \"+1,920\"", output);
        Assert.Contains("Coin(Clone)", output);
        Assert.Contains("num \"1,920\"", output);
        Assert.DoesNotContain("CoinPark(Clone)\n", output.Substring(output.LastIndexOf("> print")));
    }

    // Closing pays nothing and the callback (false) leaves the coin; the watched ad then pays
    // amount × times.
    [Fact]
    public void GoldGiftCloseKeepsTheCoinAndTheAdPaysTimesTwo()
    {
        string output = GiftItem("\"Lv\":2,\"UnlockCarLv\":2,\"Gold\":0", "CoinPark(Clone)")
            .Start($"click {Park}ParkSpace3/CoinPark(Clone)\nwait 1\nclick {Panels}AddCoinPanel(Clone)/Top/Close\nwait 1.5\n{Gold}\nprint {Park}ParkSpace3\n" +
                   $"click {Park}ParkSpace3/CoinPark(Clone)\nwait 1\nclick {Panels}AddCoinPanel(Clone)/Top/Btn2\nwait 1.5\n{Gold}");
        Assert.Contains("num \"0\"", output);
        Assert.Contains("CoinPark(Clone)\n    Text \"1,920\"", output);
        Assert.Contains("rewarded ad 'sj_video' watched", output);
        Assert.Contains("num \"3,840\"", output);
    }

    // The panel is reused, so a second opening shows its own amount: the gift coin's panel is
    // closed, then the daily merge task's 11K opens it again.
    [Fact]
    public void ReopenedGoldPanelShowsTheNewAmount()
    {
        string output = GiftItem("\"Lv\":4,\"UnlockCarLv\":10,\"TodayMergeCar\":20,\"LastTaskTime\":\"" + Day(DateTime.Now) + "\"", "CoinPark(Clone)")
            .Start($"click {Park}ParkSpace3/CoinPark(Clone)\nwait 1\nprint {Panels}AddCoinPanel(Clone)/Top/Number\nclick {Panels}AddCoinPanel(Clone)/Top/Close\nwait 1\n" +
                   $"click {Bottom}taskBtn\nwait 1\nclick {Panels}TaskView(Clone)/background/Scroll View/Viewport/Content/DayTaskItem(Clone)/Button\nwait 1\nprint {Panels}AddCoinPanel(Clone)/Top/Number");
        Assert.DoesNotContain("Number \"+11K\"", output.Substring(0, output.IndexOf("> click")));
        Assert.Contains("Number \"+11K\"", output.Substring(output.LastIndexOf("> print")));
    }

    // The buy button still shows the last price (100) after a buy raised it to 110, so the
    // next tap with 104 gold falls short and opens the ad panel; its ad pays that last price.
    [Fact]
    public void BuyingWithTooLittleGoldOpensTheAdPanelThatPaysTheLastPrice()
    {
        string output = new GameRun().Player("\"Lv\":2,\"UnlockCarLv\":2,\"Gold\":204")
            .Start($"click {Buy}\nwait 0.2\nclick {Buy}\nwait 0.5\n{Gold}\nprint {Panels}AddCoinsAdPanel(Clone)\n" +
                   $"click {Panels}AddCoinsAdPanel(Clone)/BG/Btn1\nwait 0.5\n{Gold}\nprint Canvas/UIPanelCavas");
        Assert.Contains("num \"104\"", output);
        Assert.Contains("Text \"金币不足,观看视频领取金币\"", output);
        Assert.Contains("rewarded ad 'goal_video' watched", output);
        Assert.Contains("num \"204\"", output);
        Assert.DoesNotContain("AddCoinsAdPanel(Clone)", output.Substring(output.LastIndexOf("> print")));
    }

    // After "don't show today" the next shortfall plays the ad at once, without the panel.
    [Fact]
    public void DontShowTodayPlaysTheAdWithoutThePanel()
    {
        string output = new GameRun().Player("\"Lv\":2,\"UnlockCarLv\":2,\"Gold\":204")
            .Start($"click {Buy}\nwait 0.2\nclick {Buy}\nwait 0.5\nclick {Panels}AddCoinsAdPanel(Clone)/BG/IsShowPanenBtn\n" +
                   $"click {Panels}AddCoinsAdPanel(Clone)/BG/Close\nwait 0.5\nclick {Buy}\nwait 0.5\n{Gold}");
        string after = output.Substring(output.LastIndexOf($"> click {Buy}"));
        Assert.DoesNotContain("goal_video", output.Substring(0, output.LastIndexOf($"> click {Buy}")));
        Assert.Contains("rewarded ad 'goal_video' watched", after);
        Assert.Contains("num \"204\"", after);
    }

    // With the panel opted out, a skipped ad leaves no hidden panel behind, so the next
    // shortfall plays the ad again.
    [Fact]
    public void OptedOutSkippedAdLetsTheNextShortfallPlayItAgain()
    {
        string output = new GameRun { WatchAds = false }.Player("\"Lv\":2,\"UnlockCarLv\":2,\"Gold\":204,\"TodayAdCoinsIsShowPanel\":false,\"LastTaskTime\":\"" + Day(DateTime.Now) + "\"")
            .Start($"click {Buy}\nwait 0.2\nclick {Buy}\nwait 0.5\nclick {Buy}\nwait 0.5\nprint Canvas/UIPanelCavas");
        Assert.Equal(2, output.Split("rewarded ad 'goal_video' closed before the end").Length - 1);
        Assert.DoesNotContain("AddCoinsAdPanel(Clone)", output.Substring(output.LastIndexOf("> print")));
    }

    // A player who closes the panel without ticking "don't show today" is asked again next
    // time (the tick's image starts unticked).
    [Fact]
    public void ClosingWithoutTickingShowsThePanelAgain()
    {
        string output = new GameRun().Player("\"Lv\":2,\"UnlockCarLv\":2,\"Gold\":204")
            .Start($"click {Buy}\nwait 0.2\nclick {Buy}\nwait 0.5\nprint {Panels}AddCoinsAdPanel(Clone)/BG/IsShowPanenBtn\n" +
                   $"click {Panels}AddCoinsAdPanel(Clone)/BG/Close\nwait 0.5\nclick {Buy}\nwait 0.5\nprint {Panels}AddCoinsAdPanel(Clone)");
        Assert.Contains("IsShowPanenBtn\n  Text \"今日不再提示\"", output);
        Assert.DoesNotContain("goal_video", output);
        Assert.Contains("AddCoinsAdPanel(Clone)\n  BG", output.Substring(output.LastIndexOf("> print")));
    }

    // "Don't show today" holds for the day it was set; the next day's start shows the panel again.
    [Fact]
    public void DontShowTodayLastsUntilTheNextDay()
    {
        string output = new GameRun().Player("\"Lv\":2,\"UnlockCarLv\":2,\"Gold\":204,\"TodayAdCoinsIsShowPanel\":false,\"LastTaskTime\":\"2000/1/1\"")
            .Start($"click {Buy}\nwait 0.2\nclick {Buy}\nwait 0.5\nprint Canvas/UIPanelCavas");
        Assert.Contains("金币不足", output);
    }

    // Via the helper panel's work tab (helper 2 works from level 11; 30 min → 30 flowers): the
    // watched ad doubles the claim, added to the helper props with the flower fly-in.
    [Fact]
    public void HelperWorkFlowersAreDoubledByTheAd()
    {
        string started = GameRun.Time(DateTime.Now.AddMinutes(-30));
        string helper = Panels + "HelperPanel(Clone)/BG/";
        string output = new GameRun().Player("\"Lv\":11,\"UnlockCarLv\":10,\"AddSecretaryProp\":5").Save("helper1", started)
            .Start($"click Canvas/GameView/UI/Anchor_Bottom/Helper\nwait 1\nclick {helper}RewardClickArea/WorkTab\nwait 1\n" +
                   $"click {helper}WorkView/Viewport/Content/Work2/Image\nwait 1\nprint {Panels}AddFlowerPanel(Clone)\n" +
                   $"click {Panels}AddFlowerPanel(Clone)/BG/Btn2\nwait 1\nprint Canvas/UIPanelCavas");
        Assert.Contains("Number \"+30\"", output);
        Assert.Contains("Textnum \"x65\"", output);
        Assert.Contains("Flower(Clone)", output);
        Assert.DoesNotContain("AddFlowerPanel(Clone)", output.Substring(output.LastIndexOf("> print")));
    }
}
