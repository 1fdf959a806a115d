/*
 * Menu jobs: time props, car coins and the shop's equipment, car gain
 * upgrades, theme switch, offline earnings, the back key, the side menu's save and the tutorial,
 * played through the start as a player would.
 */
using System;
using System.IO;
using Xunit;
using static GameRun;

/// <summary>
/// Each test gives GameRun a saved player, starts the game with a script of steps (click, wait,
/// drag, key, print, pause, resume) and checks the printed output or the prefs left behind. Several
/// checks first strip "\r" so that patterns joined with "\n" also match on Windows line endings.
/// </summary>
public class MenuJobsTests
{

    // Saved cars of a theme: (id, level, park space, running).
    static string Cars(params (int id, int lv, int park, bool run)[] cars)
    {
        // Builds the car save as two parallel JSON arrays, ids under "keys" and car objects under
        // "values". For example, Cars((1, 5, 1, true)) gives
        // {"keys":[1],"values":[{"Id":1,"Lv":5,"isRun":true,"parkId":1,"price":0}]}, and a call
        // with no cars gives two empty arrays.
        string keys = "", values = "";
        foreach (var c in cars)
        {
            // A comma goes only between entries, so the first entry of each array has none before
            // it.
            keys += (keys == "" ? "" : ",") + c.id;
            values += (values == "" ? "" : ",") + "{\"Id\":" + c.id + ",\"Lv\":" + c.lv + ",\"isRun\":" + (c.run ? "true" : "false")
                + ",\"parkId\":" + c.park + ",\"price\":0}";
        }
        return "{\"keys\":[" + keys + "],\"values\":[" + values + "]}";
    }

    // A player who left the game seven hours ago (the time the game saves when it is paused).
    static GameRun AwaySevenHours(GameRun run)
    {
        // One level-5 car on the road from space 1, and a leave time seven hours back, written in
        // the form GameRun.Time produces.
        return run.Player("\"Lv\":8,\"UnlockCarLv\":6").Save("GAME_CARINFO", Cars((1, 5, 1, true)))
            .Save("GAME_OUTTIME", GameRun.Time(DateTime.Now.AddHours(-7)));
    }

    // CheckRun heard the launch's resume as it started; this is the player coming back.
    const string ComeBack = "resume\nwait 0.5\n";

    [Fact]
    public void TimePropPaysFourHoursOfIncomeForFiveDiamonds()
    {
        // A level-5 car on the road and 50 diamonds; the four-hour prop costs 5 of them, so 45 are
        // left afterwards.
        string output = new GameRun().Player("\"Lv\":8,\"UnlockCarLv\":6,\"Diamond\":50").Save("GAME_CARINFO", Cars((1, 5, 1, true)))
            .Start("click " + Mid + "timeBtn\nwait 1\nclick SecPage/TimePropView(Clone)/background/fourHour\nwait 1\n"
                + "print SecPage/ShowReward(Clone)\n" + Gold + "print " + Top + "diamond");
        // A level-5 car earns 8 gold a second: 4 h = 115,200.
        Assert.Contains("secondGold \"8/秒\"", output);
        // Searching only after the ShowReward print makes sure 115K is the reward panel's figure,
        // not a gold total printed elsewhere.
        Assert.Contains("num \"115K\"", output.Substring(output.IndexOf("> print SecPage/ShowReward(Clone)")));
        // The player starts with about 100K gold (the amount the next test sees when nothing is
        // paid), so 100K plus 115,200 shows as 215K.
        Assert.Contains("num \"215K\"", output);
        Assert.Contains("num \"45\"", output);
    }

    [Fact]
    public void TimePropWithTooFewDiamondsPaysNothingAndOffersDiamonds()
    {
        // With 30 diamonds the two-day prop cannot be bought: the tip appears, no reward panel
        // opens, and gold (100K) and diamonds (30) are unchanged.
        string output = new GameRun().Player("\"Lv\":8,\"UnlockCarLv\":6,\"Diamond\":30").Save("GAME_CARINFO", Cars((1, 5, 1, true)))
            .Start("click " + Mid + "timeBtn\nwait 1\nclick SecPage/TimePropView(Clone)/background/twoDay\nwait 1\n"
                + "print SecPage\n" + Gold + "print " + Top + "diamond");
        Assert.Contains("钻石不足,领取钻石", output);
        Assert.DoesNotContain("ShowReward(Clone)", output);
        Assert.Contains("num \"100K\"", output);
        Assert.Contains("num \"30\"", output);
    }

    [Fact]
    public void GoldBuysCarCoinsThatBuyEquipmentLevels()
    {
        string shop = "SecPage/Shop(Clone)/background/";
        // The two buy clicks hit the same first equipment row. The first spends the 10 coins and
        // raises the discount card to Lv.2; the second has too few coins and shows the tip.
        string output = new GameRun().Player("\"Lv\":8,\"UnlockCarLv\":10")
            .Start("click " + Top + "carGold\nwait 1\nclick SecPage/CurrencyExchange(Clone)/background/max\n"
                + "click SecPage/CurrencyExchange(Clone)/background/exchange\nwait 1\n" + Gold + "print " + Top + "carGold\n"
                + "click " + Mid + "shopBtn\nwait 1\nclick " + shop + "equipBtn\nwait 1\n"
                + "click " + shop + "Scroll/Content/equip_item(Clone)/buy\nwait 1\n"
                + "click " + shop + "Scroll/Content/equip_item(Clone)/buy\nwait 1\nprint SecPage");
        // 100,000 gold at 10,000 a coin: 10 car coins, spent on discount card Lv1; track Lv1 is then short.
        Assert.Contains("rate \"(10K\"", output);
        // After the max exchange, gold reads 0 right before secondGold.
        Assert.Contains("num \"0\"\n  secondGold", output.Replace("\r", ""));
        Assert.Contains("carGold\n  num \"10\"", output.Replace("\r", ""));
        Assert.Contains("num \"买车价格-2%\"", output);
        Assert.Contains("name \"打折卡(Lv.2)\"", output);
        Assert.Contains("content \"车币不足,请前往兑换\"", output);
    }

    [Fact]
    public void ShopCarTabBuysLevelsForGoldAndOneFreeByTheAd()
    {
        // The buys fill spaces in order: level 1 in space 1, level 2 in space 2, the free level 3
        // in space 3, while space 4 stays empty because 926 is more than 690.
        string row = "SecPage/Shop(Clone)/background/Scroll/Content/car_item(Clone)";
        string gold = "print SecPage/Shop(Clone)/background/gold\n";
        string output = new GameRun().Player("\"Lv\":8,\"UnlockCarLv\":8,\"Gold\":1000")
            .Start("click " + Mid + "shopBtn\nwait 1\n" + gold + "click SecPage/Shop(Clone)/background/equipBtn\n"
                + "click SecPage/Shop(Clone)/background/carBtn\nwait 1\nclick " + row + "/buy\nwait 1\nclick " + row + "#2/buy\nwait 1\n"
                + "click " + row + "#3/free\nwait 1\n" + gold + "click " + row + "#4/buy\nwait 1\n" + gold
                + "print " + Park + "ParkSpace3\nprint " + Park + "ParkSpace4").Replace("\r", "");
        // Levels 1 and 2 cost 100 and 210 gold, level 3 comes free after the ad, level 4 (926) is short.
        Assert.Contains("gold\n  num \"1,000\"\n> click", output);
        // 1,000 - 100 - 210 = 690, printed just before the click on the fourth row.
        Assert.Contains("gold\n  num \"690\"\n> click", output);
        Assert.Contains("进入面板:AddCoinsAdPanel(Clone)", output);
        // The same 690 followed by "> print" is the print after the fourth row's buy, so that
        // failed buy took no gold.
        Assert.Contains("gold\n  num \"690\"\n> print", output);
        Assert.Contains("ParkSpace3\n  Text \"3\"\n  Car(Clone)", output);
        Assert.Contains("ParkSpace4\n  Text \"\"\n>", output);
    }

    // After one buy a row shows the level's second price, less the discount card's share (107 - 20% at Lv.10).
    [Fact]
    public void ShopCarRowShowsTheSecondPriceLessTheDiscountCard()
    {
        string row = "SecPage/Shop(Clone)/background/Scroll/Content/car_item(Clone)";
        // DiscountLv 10 gives the 20% cut: 107 less 20% is 85.6, shown as 86.
        string output = new GameRun().Player("\"Lv\":8,\"UnlockCarLv\":8,\"Gold\":1000,\"DiscountLv\":10")
            .Start("click " + Mid + "shopBtn\nwait 1\nclick " + row + "/buy\nwait 1\nprint " + row);
        Assert.Contains("num \"86\"", Printed(output, row));
    }

    [Fact]
    public void ExchangeGainLevelLowersTheGoldPerCarCoin()
    {
        // Setting the third GainLv entry to 2 takes the rate from 10,000 to 9,000 gold a coin.
        string output = new GameRun().Player("\"Lv\":8,\"UnlockCarLv\":10,\"GainLv\":[0,0,2]")
            .Start("click " + Top + "carGold\nwait 1\nprint SecPage");
        Assert.Contains("rate \"(9,000\"", output);
    }

    [Fact]
    public void GainUpgradeGivesUpTheTableCarsForTheNextLevel()
    {
        // Level 1 of the offline gain takes two level-5 cars, the running one in space 1 and the
        // parked one in space 2, and leaves the level-4 car in space 3.
        string output = new GameRun().Player("\"Lv\":8,\"UnlockCarLv\":10")
            .Save("GAME_CARINFO", Cars((1, 5, 1, true), (2, 5, 2, false), (3, 4, 3, false)))
            .Start("click " + Mid + "gainBtn\nwait 1\nclick SecPage/CarGainView(Clone)/background/offline/lvUpBtn\nwait 1\n"
                + "print SecPage\nprint " + Park + "ParkSpace1\nprint " + Park + "ParkSpace2\nprint " + Park + "ParkSpace3");
        // Only the output after the second print of SecPage is checked, so the values are read
        // from the panel after the upgrade.
        string after = output.Replace("\r", "").Substring(output.Replace("\r", "").IndexOf("> print SecPage"));
        Assert.Contains("num \"增加离线收益5%\"", after);
        Assert.Contains("offline\n        title \"离线收益\"\n        lv \"1\"\n        nowRate \"5%\"", after);
        Assert.Contains("nextRate \"10%\"", after);
        Assert.Contains("ParkSpace1\n  Text \"\"\n>", after);
        Assert.Contains("ParkSpace2\n  Text \"\"\n>", after);
        Assert.Contains("ParkSpace3\n  Text \"4\"\n  Car(Clone)", after);
    }

    [Theory]
    [InlineData(0, "offline"), InlineData(0, "speed"), InlineData(0, "exchange")]
    [InlineData(1, "offline"), InlineData(1, "speed"), InlineData(1, "exchange")]
    public void GainUpgradeKeepsTheCarsBeyondTheTableCount(int theme, string gain)
    {
        // Three level-5 cars in either theme's save (theme 1 reads GAME_BEACHCARINFO). Each gain's
        // first level takes two of them, so the third car in space 3 must stay.
        string output = new GameRun().Player("\"Lv\":8,\"UnlockCarLv\":20,\"BeachUnlockCarLv\":10,\"ThemeId\":" + theme)
            .Save(theme == 0 ? "GAME_CARINFO" : "GAME_BEACHCARINFO", Cars((1, 5, 1, true), (2, 5, 2, false), (3, 5, 3, false)))
            .Start("click " + Mid + "gainBtn\nwait 1\nclick SecPage/CarGainView(Clone)/background/" + gain + "/lvUpBtn\nwait 1\n"
                + "print SecPage\nprint " + Park + "ParkSpace3").Replace("\r", "");
        Assert.Contains("ShowReward(Clone)", output);
        Assert.Contains("ParkSpace3\n  Text \"5\"\n  Car(Clone)", output);
    }

    [Fact]
    public void GainUpgradeWithTooFewCarsStaysDisabled()
    {
        // A single parked level-5 car gives progress 1/2, so the button does nothing: level stays
        // 0, no reward is shown and the car stays in space 1.
        string output = new GameRun().Player("\"Lv\":8,\"UnlockCarLv\":10").Save("GAME_CARINFO", Cars((1, 5, 1, false)))
            .Start("click " + Mid + "gainBtn\nwait 1\nclick SecPage/CarGainView(Clone)/background/offline/lvUpBtn\nwait 1\n"
                + "print SecPage\nprint " + Park + "ParkSpace1");
        Assert.Contains("schedule \"1/2\"", output);
        Assert.Contains("lv \"0\"", output);
        Assert.DoesNotContain("ShowReward(Clone)", output);
        // Only the park print is searched, so the found car is the one still parked.
        Assert.Contains("Car(Clone)", output.Substring(output.IndexOf("> print " + Park)));
    }

    [Fact]
    public void ThemeSwitchKeepsEachThemesOwnCarsAndGold()
    {
        // Each theme has its own gold and car save: 7,777 with a level-3 car in space 2 for the
        // beach, and 5,000,000 (shown as 5M) with a level-20 car in space 1 for the normal theme.
        string output = new GameRun().Player("\"Lv\":8,\"UnlockCarLv\":20,\"Gold\":5000000,\"BeachGold\":7777")
            .Save("GAME_CARINFO", Cars((1, 20, 1, false))).Save("GAME_BEACHCARINFO", Cars((1, 3, 2, false)))
            .Start("click " + Mid + "beachBtn\nwait 1\nprint SecPage\nwait 6\n" + Gold + "print " + Park + "ParkSpace1\nprint " + Park + "ParkSpace2\n"
                + "click " + Mid + "normalBtn\nwait 6\n" + Gold + "print " + Park + "ParkSpace1\nprint " + Park + "ParkSpace2").Replace("\r", "");
        // The output is cut where the player switches back, so each half shows only one theme.
        int back = output.IndexOf("> click " + Mid + "normalBtn");
        string beach = output.Substring(0, back), normal = output.Substring(back);
        Assert.Contains("SwitchTheme(Clone)", beach);
        Assert.Contains("num \"7,777\"", beach);
        Assert.Contains("ParkSpace1\n  Text \"\"\n> print " + Park + "ParkSpace2\nParkSpace2\n  Text \"3\"\n  Car(Clone)", beach);
        Assert.Contains("num \"5M\"", normal);
        Assert.Contains("ParkSpace1\n  Text \"20\"\n  Car(Clone)\n> print " + Park + "ParkSpace2\nParkSpace2\n  Text \"\"", normal);
    }

    [Fact]
    public void BeachBuyKeepsTheCarAndItsCountInTheBeachTheme()
    {
        // The beach theme is active, so a bought car and its count must go to the beach save.
        GameRun run = new GameRun().Player("\"Lv\":8,\"UnlockCarLv\":20,\"ThemeId\":1,\"Gold\":5000000,\"BeachGold\":5000000")
            .Save("GAME_BEACHCARINFO", Cars((1, 3, 2, false)));
        string output = run.Start("click " + Bottom + "buyBtn\nwait 1\ndrag " + Park + "ParkSpace2/Car(Clone) " + Park + "ParkSpace3\nwait 1");
        Assert.DoesNotContain("Exception", output);
        // The saved beach car has Id 1, so the bought car is saved under Id 2.
        Assert.Contains("{\"Id\":2,", (string)run.Prefs()["GAME_BEACHCARINFO"]);
        var info = System.Text.Json.Nodes.JsonNode.Parse((string)run.Prefs()["GAME_USERINFO"]);
        // No "1" anywhere in BuyCarCount shows that the normal theme's count was not touched by
        // the beach buy.
        Assert.DoesNotContain("1", info["BuyCarCount"].ToJsonString());
        Assert.Contains("1", info["BeachBuyCarCount"].ToJsonString());
    }

    [Fact]
    public void BeachCarSellsOnTheRecycleBar()
    {
        // 1,000 + 4.41 is shown as 1,004 once the level-3 car is sold.
        string output = new GameRun().Player("\"Lv\":8,\"UnlockCarLv\":20,\"ThemeId\":1,\"BeachGold\":1000")
            .Save("GAME_BEACHCARINFO", Cars((1, 3, 2, false)))
            .Start("drag " + Park + "ParkSpace2/Car(Clone) " + Bottom + "recycle\nwait 1\nprint " + Park + "ParkSpace2\n" + Gold);
        Assert.DoesNotContain("Exception", output);
        Assert.Contains("ParkSpace2\n  Text \"\"\n>", output);
        // A level-3 car is priced 441: the sale pays 4.41.
        Assert.Contains("num \"1,004\"", output);
    }

    [Fact]
    public void BeachIsLockedBelowCarLevelTwenty()
    {
        // UnlockCarLv 19 is one short: the lock tip appears and no theme is set.
        string output = new GameRun().Player("\"Lv\":8,\"UnlockCarLv\":19").Start("click " + Mid + "beachBtn\nwait 1\nprint SecPage");
        Assert.Contains("content \"解锁20级车后开放\"", output);
        Assert.DoesNotContain("SetThemeID", output);
    }

    [Fact]
    public void ComingBackAfterHoursOffersSixHoursOfIncomeDoubledByAnAd()
    {
        string output = AwaySevenHours(new GameRun())
            .Start(ComeBack + "print " + Panels + "OffLinePanel(Clone)\nclick " + Panels + "OffLinePanel(Clone)/BG/Btn2\nwait 1\n" + Gold);
        // Capped at 6 h: 21,600 s at 8 gold a second = 172,800; the ad doubles it.
        Assert.Contains("Reward \"+172K\"", output);
        // The panel shows the full seven hours away, even though the reward stops at six.
        Assert.Contains("Time \"x7小时", output);
        Assert.Contains("rewarded ad 'gj_video' watched", output);
        // About 100K + 2 × 172,800 = 445,600, shown as 445K.
        Assert.Contains("num \"445K\"", output);
    }

    [Fact]
    public void SkippedAdKeepsTheOfflinePanelAndCollectPaysOnce()
    {
        // With ads off, Btn2 fails with a tip and leaves the panel open; Btn then collects the
        // plain reward once: about 100K + 172,800 = 272K.
        string output = AwaySevenHours(new GameRun { WatchAds = false })
            .Start(ComeBack + "click " + Panels + "OffLinePanel(Clone)/BG/Btn2\nwait 1\nprint SecPage\n"
                + "click " + Panels + "OffLinePanel(Clone)/BG/Btn\nwait 1\n" + Gold);
        Assert.Contains("content \"广告未加载或中途关闭\"", output);
        Assert.Contains("退出面板:OffLinePanel(Clone)", output);
        Assert.Contains("num \"272K\"", output);
    }

    [Fact]
    public void ShortPauseGivesNoOfflinePanel()
    {
        // A one-second pause six seconds in shows only the wake-up interstitial and no offline
        // panel.
        string output = new GameRun().Player("\"Lv\":8,\"UnlockCarLv\":6").Start("wait 6\npause\nwait 1\nresume\nwait 1");
        Assert.Contains("interstitial ad 'game_awaken' shown", output);
        Assert.DoesNotContain("OffLinePanel", output);
    }

    [Fact]
    public void BackKeyAsksToQuitAndYesQuits()
    {
        // Yes ends the game, so the last "print" step never runs and its echo "> print" is absent.
        string output = new GameRun().Player("\"Lv\":8,\"UnlockCarLv\":6")
            .Start("key Escape\nwait 1\nprint " + Panels + "QuitPanel(Clone)\nclick " + Panels + "QuitPanel(Clone)/BG/Yes\nwait 1\nprint");
        Assert.Contains("interstitial ad 'exit_game' shown", output);
        Assert.Contains("Text \"确定要退出游戏吗?\"", output);
        // Matching "> print\n" with its line end makes sure none of the earlier print steps
        // counts, since they all have a path after "print".
        Assert.DoesNotContain("> print\n", output.Replace("\r", ""));
    }

    [Fact]
    public void BackKeyClosesTheOpenPanelFirstAndDebugKeysWork()
    {
        // Key P opens AddFlowerPanel and key C adds a car on the road. The first Escape only
        // closes the panel, the second opens QuitPanel, and No closes it.
        string output = new GameRun().Player("\"Lv\":8,\"UnlockCarLv\":6")
            .Start("key P\nwait 1\nkey Escape\nwait 1\nkey Escape\nwait 1\nclick " + Panels + "QuitPanel(Clone)/BG/No\nwait 1\n"
                + "key C\nwait 1\nprint Canvas/GameView/GameView/CarRoad\nprint " + Panels.TrimEnd('/'));
        // The two Escape positions split the output so that each key's effect is checked on its
        // own.
        int firstEscape = output.IndexOf("> key Escape");
        int secondEscape = output.IndexOf("> key Escape", firstEscape + 1);
        Assert.Contains("进入面板:AddFlowerPanel(Clone)", output.Substring(0, firstEscape));
        Assert.Contains("退出面板:AddFlowerPanel(Clone)", output.Substring(firstEscape, secondEscape - firstEscape));
        Assert.DoesNotContain("QuitPanel", output.Substring(firstEscape, secondEscape - firstEscape));
        Assert.Contains("退出面板:QuitPanel(Clone)", output);
        Assert.Contains("RoadCar(Clone)", output.Substring(output.IndexOf("> print Canvas/GameView/GameView/CarRoad")));
        // At the end QuitPanel is no longer among the panels.
        Assert.DoesNotContain("QuitPanel(Clone)\n", output.Substring(output.IndexOf("> print " + Panels.TrimEnd('/'))).Replace("\r", ""));
    }

    [Fact]
    public void SoundAndVibrationSwitchesAreKeptInTheSave()
    {
        // Both switches are turned off, and the ten-second wait gives the game time to save.
        GameRun run = new GameRun().Player("\"Lv\":8,\"UnlockCarLv\":6").Save("GAME_CARINFO", Cars((1, 5, 1, true)));
        run.Start("click " + Mid + "menuBtn\nwait 1\nclick Canvas/GameView/UI/ShrinkView/background/sound\n"
            + "click Canvas/GameView/UI/ShrinkView/background/vibration\nwait 10");
        // A second start from the same prefs must come back with the music muted.
        string again = run.Start("");
        Assert.Contains("[Audio] music BGM (muted)", again);
        // The quotes are escaped because the user info is stored as a JSON string inside the prefs
        // file.
        Assert.Contains("\\\"VibrationState\\\":false", File.ReadAllText(run.PrefsFile));
    }

    [Fact]
    public void TutorialLeadsANewPlayerThroughItsSevenStepsAndBlocksButtonsUntilItEnds()
    {
        // The third buy and the merge target come during the tutorial and must be refused with the
        // tip.
        string buy = "click " + Bottom + "buyBtn\nwait 1\n", merge = "click " + Bottom + "mergeTargetBtn\nwait 1\n";
        string output = new GameRun().Play("wait 14\n" + buy + buy + buy + merge + "print SecPage\n"
            + "drag " + Park + "ParkSpace1/Car(Clone) " + Park + "ParkSpace2\nwait 2\n"
            + "click " + Panels + "ConvertCoinGetPanel(Clone)/Btn1\nwait 1\nkey Space\nwait 1\n"
            + "click " + Top + "progress/Image (2)\nwait 1\nclick " + Panels + "WithdrawPanel(Clone)/BG/Close\nwait 1\n"
            + "click Canvas/GameView/GuidePanel/Close\nwait 1\n" + merge + "print " + Park + "ParkSpace3").Replace("\r", "");
        // Each step is searched from where the last one was found, so steps 1 to 7 must appear in
        // order.
        int step = 0;
        for (int i = 1; i <= 7; i++)
        {
            step = output.IndexOf("ShowGuide:" + i, step);
            Assert.True(step > 0, "step " + i + ": " + output);
        }
        // The line marking the tutorial's removal must come after step 7.
        int end = output.IndexOf("删除引导");
        Assert.True(end > step, output);
        // Step 3 on: the buy button and the merge target wait for the tutorial.
        Assert.Contains("content \"请先完成引导\"", output.Substring(0, end));
        // Space 3 stays empty because the third buy was refused.
        Assert.Contains("ParkSpace3\n  Text \"\"", output);
        // The merge target panel opens only on the click after the tutorial has ended.
        Assert.DoesNotContain("MergeTargetPanel(Clone)", output.Substring(0, end));
        Assert.Contains("进入面板:MergeTargetPanel(Clone)", output.Substring(end));
    }

    // Step 5 points at nothing: the hand that followed the exchange button stays hidden.
    [Fact]
    public void TutorialStepFiveShowsNoHand()
    {
        string buy = "click " + Bottom + "buyBtn\nwait 1\n";
        // Two buys, the first merge and the collect button lead to step 5, whose guide panel must
        // not contain the Hander object.
        string output = new GameRun().Play("wait 14\n" + buy + buy + "drag " + Park + "ParkSpace1/Car(Clone) " + Park + "ParkSpace2\nwait 2\n"
            + "click " + Panels + "ConvertCoinGetPanel(Clone)/Btn1\nwait 2\nprint Canvas/GameView/GuidePanel");
        Assert.Contains("ShowGuide:5", output);
        Assert.DoesNotContain("Hander", GameRun.Printed(output, "Canvas/GameView/GuidePanel"));
    }

    // A new player who bought cars and left before the first merge starts the tutorial again, and
    // keeps what was saved (here the purchase counts that price the next car).
    [Fact]
    public void TutorialStartedAgainKeepsTheSave()
    {
        // Both Play calls share one GameRun and so the same prefs; the first leaves before any
        // merge.
        GameRun run = new GameRun();
        run.Play("wait 14\nclick " + Bottom + "buyBtn\nwait 1\nclick " + Bottom + "buyBtn\nwait 1");
        // The tutorial starts again from step 1 on the second run.
        Assert.Contains("ShowGuide:1", run.Play("wait 14"));
        // The buy record, which prices the next car, is still in the save after the restart.
        Assert.True(run.Prefs().ContainsKey("GAME_BUYCARTIME"));
    }
}
