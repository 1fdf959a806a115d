/*
 * Main-screen jobs (free upgrade, gift boxes, cash truck, level box, balloon, speed-up, the rewarded
 * diamond ad, the sound switch), played through the start as a player would.
 */
using System;
using Xunit;
using static GameRun;

public class MainScreenJobsTests
{
    /// <summary>
    /// Two buys half a second apart fill spaces 1 and 2, and the drag merges the first onto the
    /// second. Tests use it only to earn the experience for a level-up.
    /// </summary>
    const string BuyTwoAndMerge = "click Canvas/GameView/UI/Anchor_Bottom/buyBtn\nwait 0.5\nclick Canvas/GameView/UI/Anchor_Bottom/buyBtn\nwait 1\n"
        + "drag " + Park + "ParkSpace1/Car(Clone) " + Park + "ParkSpace2\nwait 1\n";

    // A job that the game gives by chance: plays fresh runs until marker shows (each try is new).
    static string UntilShown(Func<string> play, string marker)
    {
        // One run plus up to eight retries, each a new GameRun with its own folder. If the marker
        // never appears, the last output is returned and the caller's asserts fail on it.
        string output = play();
        for (int i = 0; i < 8 && !output.Contains(marker); i++)
            output = play();
        return output;
    }

    [Fact]
    public void FreeUpgradeAdRaisesTheBoughtCarOneLevel()
    {
        // Six buys in a row give the chance-based free-upgrade offer room to appear; the marker is
        // its panel-entry log.
        string buys = string.Concat(System.Linq.Enumerable.Repeat("click Canvas/GameView/UI/Anchor_Bottom/buyBtn\nwait 0.5\n", 6));
        string output = UntilShown(() => new GameRun().Player("\"Lv\":5,\"UnlockCarLv\":6,\"Gold\":1e9")
            .Start(buys + "click " + Panels + "FreeUpgrade(Clone)/background/btn\nwait 1\nprint " + Park.TrimEnd('/')), "进入面板:FreeUpgrade(Clone)");
        Assert.Contains("rewarded ad 'xc_video' watched", output);
        // The park print must hold both a level-5 and a level-6 text: bought cars and the one the
        // ad raised.
        Assert.Contains("Text \"5\"", output);
        Assert.Contains("Text \"6\"", output);
    }

    [Fact]
    public void CashTruckFromLevelFourPaysLvInfoGoldOnEachTap()
    {
        string pig = "click Canvas/GameView/GameView/CarRoad/Pig(Clone)\nwait 1\nprint " + Mid + "totalGold\n";
        // With gold 0, each tap's payment shows on its own: 3,840 after one tap, 7,680 = 2 × 3,840
        // after two.
        string output = new GameRun().Player("\"Lv\":4,\"UnlockCarLv\":6,\"Gold\":0").Start(pig + pig);
        Assert.Contains("num \"3,840\"", output);
        Assert.Contains("num \"7,680\"", output);
    }

    // The truck leaves the road when its alive time (11-17 s) is over, and the next one comes 4 minutes later.
    [Fact]
    public void CashTruckLeavesAfterItsAliveTimeAndTheNextComes()
    {
        string road = "print Canvas/GameView/GameView/CarRoad\n";
        // The first print comes right after the game screen is up, and the 20 s wait is past the
        // 17 s longest alive time. The 240 s wait covers the 4 minutes to the next truck.
        string output = new GameRun().Player("\"Lv\":4,\"UnlockCarLv\":6").Start(road + "wait 20\n" + road + "wait 240");
        Assert.Contains("Pig(Clone)", GameRun.Printed(output, "Canvas/GameView/GameView/CarRoad", 0));
        Assert.DoesNotContain("Pig(Clone)", GameRun.Printed(output, "Canvas/GameView/GameView/CarRoad", 1));
        // The creation log must come after the long wait's echo, so it is the next truck and not
        // the first.
        Assert.Contains("创建运钞车", output.Substring(output.IndexOf("> wait 240")));
    }

    [Fact]
    public void CashTruckComesWhenThePlayerReachesLevelFour()
    {
        // Exp 116 at level 3 is enough for one merge to reach 4. The road is printed before and
        // after the merge, and the level_up event splits the output in two.
        string output = new GameRun().Player("\"Lv\":3,\"UnlockCarLv\":4,\"Exp\":116,\"Gold\":1e9")
            .Start("print Canvas/GameView/GameView/CarRoad\n" + BuyTwoAndMerge + "wait 2\nprint Canvas/GameView/GameView/CarRoad");
        int levelUp = output.IndexOf("[Analytics] event 'level_up'");
        Assert.True(levelUp > 0, output);
        Assert.DoesNotContain("Pig(Clone)", output.Substring(0, levelUp));
        Assert.Contains("Pig(Clone)", output.Substring(levelUp));
    }

    [Fact]
    public void CashTruckTenthTapOfTheDayGivesTheBiggerReward()
    {
        // TodayCoinCar 10 with today's date keeps the count from resetting as a new day, so this
        // tap is the tenth. Either of the two panel texts is accepted. Gold must stay 0, as this
        // tap pays through a panel and not straight to the balance.
        string output = new GameRun().Player("\"Lv\":4,\"UnlockCarLv\":6,\"Gold\":0,\"TodayCoinCar\":10,\"LastTaskTime\":\"" + GameRun.Day(DateTime.Now) + "\"")
            .Start("click Canvas/GameView/GameView/CarRoad/Pig(Clone)\nwait 1\nprint " + Panels.TrimEnd('/') + "\nprint " + Mid + "totalGold");
        Assert.True(output.Contains("Number \"+19K\"") || output.Contains("Num \"300\""), output);
        Assert.Contains("num \"0\"", output);
    }

    [Fact]
    public void GiftBoxesBringTheOfflineRewardAsCars()
    {
        // Play, not Start, so SecPageCanvas can be printed at 2.7 s while the offline tip shows.
        // The 16 s wait lets the boxes drop before the box on space 1 is tapped.
        string output = new GameRun().Player("\"Lv\":5,\"UnlockCarLv\":6").Save("GAME_CREATGIFT", GameRun.Time(DateTime.Now.AddMinutes(-25)))
            .Play("wait 2.7\nprint SecPageCanvas\nwait 16\nprint " + Park + "ParkSpace1\nclick " + Park + "ParkSpace1/Gift(Clone)\nwait 1.5\nprint " + Park + "ParkSpace1");
        Assert.Contains("content \"获取离线奖励\"", output);
        int box = output.IndexOf("Gift(Clone)");
        Assert.True(box > 0, output);
        // Looking only after the first box print means the car must come from opening that box.
        Assert.Contains("Car(Clone)", output.Substring(box));
    }

    // A day offline queues the level-three bundle even when the level-three reward was claimed long ago.
    [Fact]
    public void DayOfflineRewardDropsBoxesAfterTheLevelThreeRewardWasClaimed()
    {
        // A save two days old, with the level-three reward already taken and nothing waiting, must
        // still give the tip and drop boxes.
        string output = new GameRun().Player("\"Lv\":5,\"UnlockCarLv\":6").Save("GAME_CREATGIFT", GameRun.Time(DateTime.Now.AddDays(-2)))
            .Save("GAME_GIFTINFO", Gifts())
            .Play("wait 2.7\nprint SecPageCanvas\nwait 16\nprint " + Park.TrimEnd('/'));
        Assert.Contains("content \"获取离线奖励\"", output);
        Assert.Contains("Gift(Clone)", GameRun.Printed(output, Park.TrimEnd('/')));
    }

    // A tap in the last second before the box opens itself opens it once.
    [Fact]
    public void GiftBoxTappedJustBeforeItOpensItselfOpensOnce()
    {
        // Play with an 11.7 s wait lands the tap in the last second before the saved box opens
        // itself; Start's 12 s wait would come after that moment.
        string output = new GameRun().Player("\"Lv\":5,\"UnlockCarLv\":6").Save("GAME_GIFTINFO", Gifts("ParkSpace1", "CoinPark(Clone)", true))
            .Play("wait 11.7\nclick " + Park + "ParkSpace1/Gift(Clone)\nwait 3\nprint " + Park + "ParkSpace1");
        // One CoinPark on the spot and no exception in the log means the box opened once.
        Assert.Contains("CoinPark(Clone)", GameRun.Printed(output, Park + "ParkSpace1"));
        Assert.DoesNotContain("Exception", output);
    }

    // An unclaimed gold pile stays one pile (one reward) through a theme switch.
    [Fact]
    public void UnclaimedGoldPileIsNotDoubledByAThemeSwitch()
    {
        // An unopened pile (isBox false) waits on space 1, and the beach button switches the
        // theme. The 8 s wait lets the park rebuild before it is printed.
        string output = new GameRun().Player("\"Lv\":10,\"UnlockCarLv\":20").Save("GAME_GIFTINFO", Gifts("ParkSpace1", "CoinPark(Clone)", false))
            .Start("click " + Mid + "beachBtn\nwait 8\nprint " + Park + "ParkSpace1");
        string spot = GameRun.Printed(output, Park + "ParkSpace1");
        Assert.Contains("SetThemeID:1", output);
        // Equal first and last index means CoinPark appears at most once; the next line rules out
        // zero.
        Assert.Equal(spot.IndexOf("CoinPark(Clone)"), spot.LastIndexOf("CoinPark(Clone)"));
        Assert.Contains("CoinPark(Clone)", spot);
    }

    [Fact]
    public void LevelThreeRewardDropsCarsThenGoldPiles()
    {
        // The 66 s wait lets the level-three bundle drop its cars and piles. The pile on space 4
        // is then tapped and collected through AddCoinPanel, and the spot is printed again.
        string output = new GameRun().Player("\"Lv\":3,\"UnlockCarLv\":6,\"Gold\":0")
            .Start("wait 66\nprint " + Park + "ParkSpace3\nprint " + Park + "ParkSpace4\nclick " + Park + "ParkSpace4/CoinPark(Clone)\nwait 1\n"
                + "click " + Panels + "AddCoinPanel(Clone)/Top/Button\nwait 0.5\nprint " + Park + "ParkSpace4").Replace("\r", "");
        // The indents match the print layout: the Text sits straight under the spot, and under a
        // child one level deeper.
        Assert.Contains("ParkSpace3\n  Text \"2\"", output);
        Assert.Contains("CoinPark(Clone)\n    Text \"3,840\"", output);
        Assert.Contains("进入面板:AddCoinPanel(Clone)", output);
        // Only the final print is checked, so the pile must be gone once its gold is collected.
        Assert.DoesNotContain("CoinPark", output.Substring(output.LastIndexOf("> print")));
    }

    // Past the level-three bundle, level 9 and every sixth level after it (here 15) queue the bundle again.
    [Fact]
    public void SixLevelRewardDropsBoxesAfterTheLevelThreeRewardWasClaimed()
    {
        // Exp 558 at level 14 lets one merge reach 15 = 9 + 6, with the level-three reward already
        // taken.
        string output = new GameRun().Player("\"Lv\":14,\"UnlockCarLv\":6,\"Exp\":558,\"Gold\":1e9")
            .Save("GAME_GIFTINFO", Gifts())
            .Start(BuyTwoAndMerge + "wait 16\nprint " + Park.TrimEnd('/'));
        Assert.Contains("[Analytics] event 'level_up'", output);
        Assert.Contains("Gift(Clone)", GameRun.Printed(output, Park.TrimEnd('/')));
    }

    [Fact]
    public void SavedExchangeCoinBoxOpensIntoExchangeCoins()
    {
        string output = new GameRun().Player("\"Lv\":5,\"UnlockCarLv\":6").Save("GAME_GIFTINFO", Gifts("ParkSpace1", "ConvertCoinPard(Clone)", true))
            .Start("click " + Park + "ParkSpace1/Gift(Clone)\nwait 1.5\nclick " + Park + "ParkSpace1/ConvertCoinPard(Clone)\nwait 0.5\n"
                + "click " + Panels + "ConvertCoinGetPanel(Clone)/Btn1\nwait 0.1\nprint SecPageCanvas");
        Assert.Contains("进入面板:ConvertCoinGetPanel(Clone)", output);
        // The regex accepts any reward from 25 to 34 exchange coins, as the box amount varies.
        Assert.Matches("奖励兑换币:(2[5-9]|3[0-4])\"", output);
    }

    [Fact]
    public void BalloonSurpriseBoxGivesEightCarsWithTheAdAndFourWithout()
    {
        // The balloon opens the surprise-box panel, Btn2 is pressed, and the 2 s wait lets the
        // boxes drop before the park is printed.
        string play = "click " + Mid + "Balloon\nwait 1\nclick " + Panels + "SurpriseBox(Clone)/BG/Btn2\nwait 0.2\nprint SecPageCanvas\nwait 2\nprint " + Park.TrimEnd('/');
        // The balloon comes by chance, so runs repeat until the panel-entry log shows.
        string watched = UntilShown(() => new GameRun().Player("\"Lv\":5,\"UnlockCarLv\":6").Start(play), "进入面板:SurpriseBox(Clone)");
        Assert.Contains("content \"获取8个惊喜礼盒\"", watched);
        Assert.Contains("Gift(Clone)", watched);
        string skipped = UntilShown(() => new GameRun { WatchAds = false }.Player("\"Lv\":5,\"UnlockCarLv\":6").Start(play), "进入面板:SurpriseBox(Clone)");
        Assert.Contains("content \"获取4个惊喜礼盒\"", skipped);
        // Without the ad, the skipped run must show an interstitial ad named 'rqq' instead.
        Assert.Contains("interstitial ad 'rqq'", skipped);
    }

    [Fact]
    public void MergeLevelsThePlayerUpAndTheLevelBoxPaysTheLevelsExchangeCoins()
    {
        // Exp 156 at level 4 makes one merge reach 5. GetLvRewardIndex 4 leaves the new level's
        // box to claim, so the progress image shows 1. Closing the level-up panel and clicking the
        // image opens the box; it pays 150 exchange coins.
        string output = new GameRun().Player("\"Lv\":4,\"UnlockCarLv\":4,\"Exp\":156,\"Gold\":1e9,\"GetLvRewardIndex\":4")
            .Start(BuyTwoAndMerge + "print " + Panels + "UpPeopleLvPanel(Clone)\nprint " + Top + "progress/Image\n"
                + "click " + Panels + "UpPeopleLvPanel(Clone)/BG/Btn\nwait 1\nclick " + Top + "progress/Image\nwait 1\n"
                + "click " + Panels + "ConvertCoinGetPanel(Clone)/Btn1\nwait 0.1\nprint SecPageCanvas\nprint " + Top + "progress/Image");
        Assert.Contains("Lv \"5\"", output);
        Assert.Contains("num \"1\"", output);
        Assert.Contains("退出面板:UpPeopleLvPanel(Clone)", output);
        Assert.Contains("content \"奖励兑换币:150\"", output);
        // The final progress print must have no Show child, so the box is gone once claimed.
        Assert.DoesNotContain("Show", output.Substring(output.LastIndexOf("> print " + Top)));
    }

    [Fact]
    public void SpeedUpByAdRunsTimeTwiceAsFastForAnHourAndSurvivesARestart()
    {
        GameRun run = new GameRun().Player("\"Lv\":7,\"UnlockCarLv\":6");
        string first = run.Start("click " + Mid + "speedUpBtn\nwait 1\nclick " + Panels + "SpeedUpView(Clone)/NewPanel/AdBtn\nwait 1\nprint " + Top + "speed\nprint " + Mid + "speedUpBtn");
        Assert.Contains("num \"X2\"", first);
        // One second into the hour the timer reads 00:59:5x; the same save after a restart must
        // still be at X2 with under an hour left.
        Assert.Contains("Text \"00:59:5", first);
        string again = run.Start("print " + Top + "speed\nprint " + Mid + "speedUpBtn");
        Assert.Contains("num \"X2\"", again);
        Assert.Contains("Text \"00:59:", again);
    }

    [Fact]
    public void SpeedUpForThreeDiamondsEndsAfter150Seconds()
    {
        // Three diamonds are exactly the price, leaving 0. 150 s read a second or so after buying
        // is 00:02:2x. After waiting 150 s the speed must be back to X1 and the button to its
        // video state.
        string output = new GameRun().Player("\"Lv\":7,\"UnlockCarLv\":6,\"Diamond\":3")
            .Start("click " + Mid + "speedUpBtn\nwait 1\nclick " + Panels + "SpeedUpView(Clone)/NewPanel/DiamondBtn\nwait 1\nprint " + Top.TrimEnd('/') + "\nprint " + Mid + "speedUpBtn\n"
                + "wait 150\nprint " + Top + "speed\nprint " + Mid + "speedUpBtn");
        Assert.Contains("Text \"00:02:2", output);
        string during = output.Substring(0, output.IndexOf("> wait 150"));
        // The balance Text sits under "diamond" at a four-space indent; "\r" is removed so the
        // "\n" in the pattern matches.
        Assert.Contains("diamond\n    num \"0\"", during.Replace("\r", ""));
        Assert.Contains("num \"X2\"", during);
        string after = output.Substring(output.IndexOf("> wait 150"));
        Assert.Contains("num \"X1\"", after);
        Assert.Contains("video", after);
    }

    [Fact]
    public void SpeedUpIsLockedBelowLevelSeven()
    {
        string output = new GameRun().Player("\"Lv\":6,\"UnlockCarLv\":6").Start("click " + Mid + "speedUpBtn\nwait 0.2\nprint SecPageCanvas");
        Assert.Contains("content \"七级解锁\"", output);
        Assert.DoesNotContain("SpeedUpView", output);
    }

    [Fact]
    public void IncomeTimesFiveForSixtySeconds()
    {
        string output = new GameRun().Player("\"Lv\":5,\"UnlockCarLv\":6")
            .Start("click " + Top + "income\nwait 59\nprint " + Top + "income\nwait 2\nprint " + Top + "income");
        // Split at the second wait's echo: X5 must hold at 59 s and be gone by 61 s.
        Assert.Contains("num \"X5\"", output.Substring(0, output.IndexOf("> wait 2\n")));
        Assert.Contains("num \"X1\"", output.Substring(output.IndexOf("> wait 2\n")));
    }

    [Fact]
    public void DiamondButtonGivesFiveDiamondsForAWatchedAdElseATip()
    {
        string play = "click " + Top + "diamond\nwait 0.5\nprint SecPageCanvas\nclick SecPageCanvas/SecPage/DiamondDialog(Clone)/background/sure\nwait 0.2\nprint SecPageCanvas\nprint " + Top + "diamond";
        // A watched ad raises 50 to 55; a skipped one must leave 50 and show the skip tip.
        string watched = new GameRun().Player("\"Lv\":5,\"UnlockCarLv\":6,\"Diamond\":50").Start(play);
        Assert.Contains("content \"观看视频,领取钻石\"", watched);
        Assert.Contains("num \"55\"", watched);
        string skipped = new GameRun { WatchAds = false }.Player("\"Lv\":5,\"UnlockCarLv\":6,\"Diamond\":50").Start(play);
        Assert.Contains("content \"广告未展示或跳过\"", skipped);
        Assert.Contains("num \"50\"", skipped);
    }

    [Fact]
    public void DiamondShortfallOffersFiveDiamondsForAnAd()
    {
        // One diamond is short of the three-diamond speed-up. The shortfall dialog's ad adds 5 (1
        // + 5 = 6), and the speed stays X1, as the ad pays diamonds and does not buy the speed-up.
        string output = new GameRun().Player("\"Lv\":7,\"UnlockCarLv\":6,\"Diamond\":1")
            .Start("click " + Mid + "speedUpBtn\nwait 1\nclick " + Panels + "SpeedUpView(Clone)/NewPanel/DiamondBtn\nwait 0.5\nprint SecPageCanvas\n"
                + "click SecPageCanvas/SecPage/DiamondDialog(Clone)/background/sure\nwait 0.5\nprint " + Top + "diamond\nprint " + Top + "speed");
        Assert.Contains("content \"钻石不足,领取钻石\"", output);
        Assert.Contains("num \"6\"", output);
        Assert.Contains("num \"X1\"", output);
    }

    [Fact]
    public void SoundSwitchSetsTheVolumesThatAudioManagerPlays()
    {
        string sound = "click Canvas/GameView/UI/ShrinkView/background/sound\nwait 0.2\n";
        string output = new GameRun().Player("\"Lv\":5,\"UnlockCarLv\":6")
            .Start("click " + Mid + "menuBtn\nwait 1\n" + sound + "click Canvas/GameView/UI/ShrinkView/background/vibration\n" + sound + "click Canvas/GameView/UI/ShrinkView/background/menu");
        output = output.Replace("\r", "");
        int vibration = output.IndexOf("> click Canvas/GameView/UI/ShrinkView/background/vibration");
        // The volume-1 line comes from the second sound click; it bounds the stretch in which the
        // vibration click played its button sound muted.
        int on = output.IndexOf("[Audio] music volume 1");
        Assert.Contains("[Audio] music volume 0\n[Audio] effect volume 0\n", output.Substring(0, vibration));
        Assert.Contains("[Audio] effect button (muted)", output.Substring(vibration, on - vibration));
        // After the switch is back on, the menu click must play the button sound at volume 1.
        Assert.Contains("[Audio] effect button volume 1", output.Substring(output.IndexOf("> click Canvas/GameView/UI/ShrinkView/background/menu")));
    }
}
