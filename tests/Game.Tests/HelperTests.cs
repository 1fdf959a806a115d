/*
 * Through the start: the helper panel (flowers and affection, switching helpers, affection
 * rewards, outfits, helper work), the map panel and the car catalogue, opened from the main screen's
 * bottom buttons as a saved player would.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;
using static GameRun;

public class HelperTests
{
    /// <summary>
    /// Opens the helper panel and waits 2 s so it exists before the next command is sent. The
    /// trailing newline lets it lead any script; Tap has no wait, so callers add one before
    /// printing.
    /// </summary>
    const string HelperBtn = "click Canvas/GameView/UI/Anchor_Bottom/Helper\nwait 2\n";
    const string Panel = "Canvas/UIPanelCavas/HelperPanel(Clone)/BG";
    const string Tap = "click " + Panel + "/People/btn\n";
    /// <summary>
    /// The three tab lists hold rows named as the scene names them; the first row is the bare name
    /// ("Reward", "Skip", "Work1") and later same-named rows carry "(Clone)".
    /// </summary>
    const string Rewards = Panel + "/SercetaryView/Viewport/Content";
    const string Outfits = Panel + "/SkipView/Viewport/Content";
    const string Work = Panel + "/WorkView/Viewport/Content";
    const string MapList = "Canvas/UIPanelCavas/MapPanel(Clone)/Scroll View/Viewport/Content";
    const string CarList = "Canvas/UIPanelCavas/CarShopPanel(Clone)/BG/Scroll View/Viewport/Content";

    // What was printed after the last echo of command.
    static string After(string output, string command)
    {
        // LastIndexOf means only the last echo of a repeated command counts. The returned text
        // runs to the end of the output, not to the next command, so later prints are in it too;
        // callers order their asserts with that in mind.
        int at = output.LastIndexOf("> " + command, StringComparison.Ordinal);
        Assert.True(at >= 0, output);
        return output.Substring(at);
    }

    // The helper button opens the panel only from player level 8.
    [Fact]
    public void HelperPanelOpensFromLevelEight()
    {
        // Level 7 is one below the unlock, so the click should show only the lock tip; SecPage is
        // printed to catch that tip's text.
        string output = new GameRun().Player("\"Lv\":7,\"UnlockCarLv\":6").Start("click Canvas/GameView/UI/Anchor_Bottom/Helper\nwait 0.5\nprint SecPage");
        Assert.Contains("content \"八级解锁\"", output);
        // Besides the tip, the test checks the panel was never entered, from the log line the
        // panel system writes on entry.
        Assert.DoesNotContain("进入面板:HelperPanel", output);
    }

    // A tap spends one flower for one point of affection; with none left a watched ad gives 30.
    [Fact]
    public void TapSpendsFlowerForAffectionAndAdGivesThirtyWhenNoneLeft()
    {
        // One saved flower: the first tap spends it and raises affection to 1. The second tap
        // finds none left, so it plays the flower ad instead, which pays 30 flowers and leaves
        // affection at 1.
        string output = new GameRun().Player("\"Lv\":8,\"UnlockCarLv\":6,\"AddSecretaryProp\":1")
            .Start(HelperBtn + Tap + "wait 1\nprint " + Panel + "/People\n" + Tap + "wait 1\nprint " + Panel);
        // Checked on the People print, taken between the two taps, so the 1 comes from the spent
        // flower and not from the ad.
        Assert.Contains("Value \"1\"", After(output, "print " + Panel + "/People"));
        // The "\n" keeps this from matching "print …/People", whose command starts with the same
        // text; this picks the whole-panel print after the second tap.
        string last = After(output, "print " + Panel + "\n");
        Assert.Contains("Value \"1\"", last);
        Assert.Contains("Textnum \"x30\"", last);
        Assert.Contains("rewarded ad 'flower_video' watched", output);
        Assert.DoesNotContain("Exception", output);
    }

    /// <summary>
    /// With WatchAds false, the ad network reports the flower ad not watched. The player has no
    /// saved flowers, so the first tap goes straight to the ad; the count must stay x0 and the skip
    /// tip must show.
    /// </summary>
    [Fact]
    public void SkippedFlowerAdGivesNoFlowers()
    {
        string output = new GameRun { WatchAds = false }.Player("\"Lv\":8,\"UnlockCarLv\":6")
            .Start(HelperBtn + Tap + "wait 1\nprint " + Panel + "/ShowProp\nprint SecPage");
        Assert.Contains("Textnum \"x0\"", output);
        Assert.Contains("content \"广告未展示或跳过\"", output);
    }

    // The key P opens the flower panel in its ad mode: a watched ad pays 30 flowers and counts
    // the day's use; a skipped one pays nothing.
    [Fact]
    public void FlowerPanelAdPaysThirtyFlowersAndCountsTheDay()
    {
        string flower = "Canvas/UIPanelCavas/AddFlowerPanel(Clone)";
        // Key P opens the panel in ad mode, Button plays the ad, and SecPage catches any tip. Key
        // P again reopens it so the day counter can be printed. Both runs use this same script, so
        // only WatchAds differs between them.
        string play = "key P\nwait 1\nclick " + flower + "/BG/Button\nprint SecPage\nwait 1\nkey P\nwait 1\nprint " + flower;
        GameRun run = new GameRun().Player("\"Lv\":8,\"UnlockCarLv\":6,\"AddSecretaryProp\":1");
        Assert.Contains("Text \"今日可使用1/3次\"", run.Start(play));
        // Prefs is read after the process has quit, so this is the final save. The trailing comma
        // keeps 31 (1 saved + 30 paid) from matching a longer number.
        Assert.Contains("\"AddSecretaryProp\":31,", (string)run.Prefs()["GAME_USERINFO"]);
        GameRun skipped = new GameRun { WatchAds = false }.Player("\"Lv\":8,\"UnlockCarLv\":6,\"AddSecretaryProp\":1");
        string output = skipped.Start(play);
        Assert.Contains("Text \"今日可使用0/3次\"", output);
        Assert.Contains("content \"广告未展示或跳过\"", output);
        // The skipped run must leave the saved single flower untouched and the counter at 0/3.
        Assert.Contains("\"AddSecretaryProp\":1,", (string)skipped.Prefs()["GAME_USERINFO"]);
    }

    // Closing the flower panel's ad mode closes it; there is no reward callback to tell.
    [Fact]
    public void FlowerPanelAdModeCloses()
    {
        string flower = "Canvas/UIPanelCavas/AddFlowerPanel(Clone)";
        string output = new GameRun().Player("\"Lv\":8,\"UnlockCarLv\":6").Start("key P\nwait 1\nclick " + flower + "/BG/Close\nwait 1\nprint Canvas/UIPanelCavas");
        // After checks only what follows the final panel print, so an AddFlowerPanel(Clone)
        // printed earlier cannot count against the close.
        Assert.DoesNotContain("AddFlowerPanel(Clone)", After(output, "print Canvas/UIPanelCavas"));
    }

    // After a doubled work claim (times 2), the ad mode offers only its ad button, not the
    // free claim buttons of the earlier reward.
    [Fact]
    public void FlowerPanelAdModeAfterADoubledClaimShowsOnlyTheAdButton()
    {
        string flower = "Canvas/UIPanelCavas/AddFlowerPanel(Clone)";
        // Level 11 unlocks the second work slot, and helper1 started 30 minutes ago so it has
        // flowers waiting. Claiming it opens the flower panel, where Btn1 takes the claim; key P
        // then reopens the panel in ad mode.
        string output = new GameRun().Player("\"Lv\":11,\"UnlockCarLv\":10").Save("helper1", GameRun.Time(DateTime.Now.AddMinutes(-30)))
            .Start(HelperBtn + "click " + Panel + "/RewardClickArea/WorkTab\nwait 1\nclick " + Work + "/Work2/Image\nwait 1\n" +
                   "click " + flower + "/BG/Btn1\nwait 1\nkey P\nwait 1\nprint " + flower);
        string panel = After(output, "print " + flower);
        // The panel print must still hold its ad Button; the free-claim buttons left over from the
        // claim must be gone.
        Assert.Contains("Button", panel);
        Assert.DoesNotContain("Btn1", panel);
        Assert.DoesNotContain("Btn2", panel);
    }

    // A helper is chosen only once the player level has unlocked her; the choice is kept.
    [Fact]
    public void SwitchingHelperNeedsHerUnlockLevelAndIsKept()
    {
        // Level 11 lets Helper2 be chosen but not Helper3, whose tip asks for level 15. The one
        // saved flower lets a tap on Helper2 be checked as her affection rising to 1.
        GameRun run = new GameRun().Player("\"Lv\":11,\"UnlockCarLv\":6,\"AddSecretaryProp\":1");
        string output = run.Start(HelperBtn + "click " + Panel + "/PeopleChange/Helper3\nwait 1\nprint SecPage\n"
            + "click " + Panel + "/PeopleChange/Helper2\nwait 1\n" + Tap + "wait 1\nprint " + Panel + "/People\nprint " + Panel + "/Name\n"
            + "click " + Panel + "/Close\nwait 1");
        Assert.Contains("content \"玩家等级提升至15级可以解锁思嫣\"", output);
        Assert.Contains("Name \"晶晶\"", output);
        Assert.Contains("Value \"1\"", After(output, "print " + Panel + "/People"));
        // A second Start on the same GameRun reads the save the first run left, so the boot log
        // must name the helper chosen before the close.
        string again = run.Start(HelperBtn);
        Assert.Contains("秘书:晶晶", again);
    }

    // Reached rows pay exchange coins, a permanent gold bonus (+5% on every later gold credit) and gold.
    [Fact]
    public void ReachedAffectionRowsPayExchangeCoinsGoldBonusAndGold()
    {
        // Affection 100 reaches every row checked here. Two exchange-coin and bonus rows are
        // claimed through the clone rows, the first one confirmed in ConvertCoinGetPanel. The gold
        // row is then collected through AddCoinPanel, and a 3 s wait lets the gold count settle
        // before it is printed.
        string output = new GameRun().Player("\"Lv\":8,\"UnlockCarLv\":6").Save("HELPER_MIER_SECRETARY", 100).Start(HelperBtn
            + "click " + Rewards + "/Reward(Clone)/Button\nwait 1\nclick Canvas/UIPanelCavas/ConvertCoinGetPanel(Clone)/Btn1\nwait 1\n"
            + "click " + Rewards + "/Reward(Clone)/Button\nwait 1\n"
            + "click " + Rewards + "/Reward/Button\nwait 1\nclick Canvas/UIPanelCavas/AddCoinPanel(Clone)/Top/Button\nwait 3\n"
            + Gold + "print Canvas/GameView/UI/Anchor_Top/progress/Image (1)");
        // Each claim writes a log line with its row number and amount: row 2 pays 200 exchange
        // coins, row 3 a bonus of 5, row 1 100000 gold.
        Assert.Contains("领取2奖励200", output);
        Assert.Contains("领取3奖励5", output);
        Assert.Contains("领取1奖励100000", output);
        // 100K saved + 100K × 1.05 (the bonus is a float 1.05f, so the total is a hair under 205K).
        Assert.Contains("num \"204K\"", After(output, Gold.Trim()));
        // Image (1) on the top progress bar shows the exchange-coin balance; 200 here is row 2's
        // payment alone.
        Assert.Contains("num \"200\"", After(output, "print Canvas/GameView/UI/Anchor_Top/progress/Image (1)"));
    }

    /// <summary>
    /// Affection 10 reaches only the first row. It is clicked twice in one run and once more after
    /// a restart; the log must show exactly one payment, so the claim is also kept in the save.
    /// </summary>
    [Fact]
    public void ClaimedRowPaysOnceAcrossRestart()
    {
        GameRun run = new GameRun().Player("\"Lv\":8,\"UnlockCarLv\":6").Save("HELPER_MIER_SECRETARY", 10);
        string click = "click " + Rewards + "/Reward/Button\nwait 1\n";
        string first = run.Start(HelperBtn + click + "click Canvas/UIPanelCavas/AddCoinPanel(Clone)/Top/Button\nwait 2\n" + click);
        Assert.Single(Regex.Matches(first, "领取1奖励100000"));
        string again = run.Start(HelperBtn + click);
        Assert.DoesNotContain("领取1奖励", again);
    }

    /// <summary>
    /// Both helpers are at 100. The test switches to Helper2 and claims a row in her list, then
    /// expects a single row-3 payment and GAME_GAIN_COIN saved as the int 5, the bonus it paid.
    /// </summary>
    [Fact]
    public void RowOfSwitchedHelperPaysOnce()
    {
        GameRun run = new GameRun().Player("\"Lv\":11,\"UnlockCarLv\":6").Save("HELPER_MIER_SECRETARY", 100).Save("HELPER_JINGJING_SECRETARY", 100);
        string output = run.Start(HelperBtn + "click " + Panel + "/PeopleChange/Helper2\nwait 1\nclick " + Rewards + "/Reward(Clone)#2/Button\nwait 1");
        Assert.Single(Regex.Matches(output, "领取3奖励5"));
        Assert.Equal(5, (int)run.Prefs("int")["GAME_GAIN_COIN"]);
    }

    /// <summary>
    /// Affection 20 is below the second row's need, so the click must give only the
    /// not-enough-affection tip and no payment.
    /// </summary>
    [Fact]
    public void RowAboveAffectionPaysNothing()
    {
        string output = new GameRun().Player("\"Lv\":8,\"UnlockCarLv\":6").Save("HELPER_MIER_SECRETARY", 20)
            .Start(HelperBtn + "click " + Rewards + "/Reward(Clone)/Button\nwait 1");
        Assert.Contains("亲密度不足", output);
        Assert.DoesNotContain("领取2奖励", output);
    }

    // The second outfit unlocks when affection reaches 100; the chosen outfit is kept.
    [Fact]
    public void OutfitUnlocksAtItsAffectionAndChoiceIsKept()
    {
        // At 99 the first pick is refused with the 100 tip. One tap spends the saved flower,
        // affection reaches 100, and the same pick then takes outfit 2.
        GameRun run = new GameRun().Player("\"Lv\":8,\"UnlockCarLv\":6,\"AddSecretaryProp\":1").Save("HELPER_MIER_SECRETARY", 99);
        string pick = "click " + Outfits + "/Skip(Clone)\nwait 1\n";
        string output = run.Start(HelperBtn + "click " + Panel + "/RewardClickArea/SkipTab\n" + pick + "print SecPage\n"
            + Tap + pick + "print " + Outfits);
        Assert.Contains("content \"亲密度只有到达100才能解锁该衣服哟\"", output);
        Assert.Contains("蜜儿使用衣服:2", output);
        // The outfit row's print must end with the in-use text right after the chosen clone row.
        Assert.Matches("Skip\\(Clone\\)\\s+Image\\s+change\\s+Text \"使用中\"", After(output, "print " + Outfits));
        // A fresh run on the same save must boot with helper Mier wearing outfit 2.
        Assert.Contains("秘书:蜜儿,衣服2", run.Start(HelperBtn));
    }

    /// <summary>
    /// Jingjing goes from 99 to 100 with a tap. After switching back to Helper1, whose affection
    /// was never saved, the outfit must stay locked, so affection counts per helper.
    /// </summary>
    [Fact]
    public void OtherHelpersAffectionUnlocksNoOutfitAfterSwitching()
    {
        string output = new GameRun().Player("\"Lv\":11,\"UnlockCarLv\":6,\"AddSecretaryProp\":1").Save("HELPER_JINGJING_SECRETARY", 99)
            .Start(HelperBtn + "click " + Panel + "/PeopleChange/Helper2\nwait 1\n" + Tap + "wait 1\nclick " + Panel + "/PeopleChange/Helper1\nwait 1\n"
            + "click " + Panel + "/RewardClickArea/SkipTab\nclick " + Outfits + "/Skip(Clone)\nwait 1");
        Assert.Contains("亲密度只有到达100才能解锁该衣服哟", output);
        Assert.DoesNotContain("使用衣服", output);
    }

    /// <summary>
    /// UsingHelperID 2 starts on Jingjing with affection 100. Her second outfit must give the
    /// coming-soon tip and no outfit change.
    /// </summary>
    [Fact]
    public void OtherHelpersSecondOutfitIsComingSoon()
    {
        string output = new GameRun().Player("\"Lv\":11,\"UnlockCarLv\":6,\"UsingHelperID\":2").Save("HELPER_JINGJING_SECRETARY", 100)
            .Start(HelperBtn + "click " + Panel + "/RewardClickArea/SkipTab\nclick " + Outfits + "/Skip(Clone)\nwait 1\nprint SecPage");
        Assert.Contains("content \"该服装敬请期待\"", output);
        Assert.DoesNotContain("使用衣服", output);
    }

    // Work since a saved start time five hours ago, at the caps: 20 min of helper gold, 60 flowers,
    // 4800 exchange coins; each claim pays and restarts the slot.
    [Fact]
    public void HelperWorkEarnsOverTimeAndIsClaimed()
    {
        // All three slots share one start time five hours back, long enough to reach every cap,
        // and level 15 unlocks all three.
        string ago = GameRun.Time(DateTime.Now.AddHours(-5));
        string output = new GameRun().Player("\"Lv\":15,\"UnlockCarLv\":6")
            .Save("helper0", ago).Save("helper1", ago).Save("helper2", ago).Start(HelperBtn
            + "click " + Panel + "/RewardClickArea/WorkTab\nwait 1\nprint " + Work + "\n"
            + "click " + Work + "/Work1/Image\nclick " + Work + "/Work2/Image\nwait 1\n"
            + "click Canvas/UIPanelCavas/AddFlowerPanel(Clone)/BG/Btn1\nwait 1\nclick " + Work + "/Work3/Image\nwait 4\n"
            + "print " + Panel + "\n" + Gold + "print Canvas/GameView/UI/Anchor_Top/progress/Image (1)");
        string before = After(output, "print " + Work);
        Assert.Matches("Work1\\s+RewardShow\\s+Text \"157M\"", before); // 131072 a second at Lv 15 × 1200 s
        Assert.Matches("Work2\\s+RewardShow\\s+Text \"60\"", before);
        Assert.Matches("Work3\\s+RewardShow\\s+Text \"4,800\"", before);
        // After the claims, Work1 and Work3 must read 0. The flower count x60 shows the Btn1 claim
        // paid all 60 flowers to a player who had none.
        string after = After(output, "print " + Panel + "\n");
        Assert.Matches("Work1\\s+RewardShow\\s+Text \"0\"", after);
        Assert.Matches("Work3\\s+RewardShow\\s+Text \"0\"", after);
        Assert.Contains("Textnum \"x60\"", after);
        Assert.Contains("num \"157M\"", After(output, Gold.Trim()));
        // 4800 on Image (1) is the third slot's whole cap, paid once.
        Assert.Contains("num \"4800\"", After(output, "print Canvas/GameView/UI/Anchor_Top/progress/Image (1)"));
    }

    [Fact]
    public void LockedHelpersDoNoWorkAndNothingEarnedPaysNothing()
    {
        // Level 8 unlocks only the first slot, and no slot time is saved, so Work1 has nothing to
        // pay and its click must give the nothing-to-claim tip.
        string output = new GameRun().Player("\"Lv\":8,\"UnlockCarLv\":6").Start(HelperBtn
            + "click " + Panel + "/RewardClickArea/WorkTab\nwait 1\nprint " + Work + "\nclick " + Work + "/Work1/Image\nwait 1");
        string work = After(output, "print " + Work);
        Assert.Matches("Work2\\s+Image \\(1\\)\\s+Text \"11级解锁\"", work);
        Assert.Matches("Work3\\s+Image \\(1\\)\\s+Text \"15级解锁\"", work);
        Assert.Contains("您还没有可领取的奖励", output);
    }

    // Map 2 unlocks at player level 10; choosing it marks it in use.
    [Fact]
    public void MapUnlockedAtLevelTenIsMarkedInUse()
    {
        // Map(Clone) is the first row after the starting map, that is map 2, which level 10
        // unlocks.
        string output = new GameRun().Player("\"Lv\":10,\"UnlockCarLv\":6").Start(
            "click Canvas/GameView/UI/Anchor_Bottom/mapBtn\nwait 1\nclick " + MapList + "/Map(Clone)\nwait 1\nprint " + MapList);
        Assert.Contains("地图切换2", output);
        // In the list print, "in use" must now follow the clone row, not the first Map row.
        Assert.Matches("Map\\s+Map\\(Clone\\)\\s+Using\\s+Text \"使用中\"", After(output, "print " + MapList));
    }

    [Fact]
    public void FirstMapCanBeChosenAgain()
    {
        // After moving to map 2, clicking the bare Map row must switch back to map 1, whose log
        // gives house level 10.
        string output = new GameRun().Player("\"Lv\":10,\"UnlockCarLv\":6").Start("click Canvas/GameView/UI/Anchor_Bottom/mapBtn\nwait 1\n"
            + "click " + MapList + "/Map(Clone)\nwait 1\nclick " + MapList + "/Map\nwait 1");
        Assert.Contains("地图切换1,房屋等级10", output);
    }

    // A map not in use has the house level a restart gives it: the levels gained since it unlocked.
    [Fact]
    public void UnusedMapsHouseFollowsThePlayerLevel()
    {
        string map = "click Canvas/GameView/UI/Anchor_Bottom/mapBtn\nwait 1\n";
        // Exp 399 at level 10 is short of the next level, so one merge takes the player to 11. The
        // map panel is opened and closed before that. Map 2 is then chosen, and its house level
        // should be 11 − 10 = 1.
        string output = new GameRun().Player("\"Lv\":10,\"UnlockCarLv\":6,\"Exp\":399,\"Gold\":1e12").Start(map
            + "click Canvas/UIPanelCavas/MapPanel(Clone)/Close\nwait 1\n" + "click " + Bottom + "buyBtn\nwait 0.5\nclick " + Bottom + "buyBtn\nwait 1\n"
            + "drag " + Park + "ParkSpace1/Car(Clone) " + Park + "ParkSpace2\nwait 1\n" + map + "click " + MapList + "/Map(Clone)\nwait 1");
        Assert.Contains("[Analytics] event 'level_up'", output);
        Assert.Contains("地图切换2,房屋等级1", output);
    }

    [Fact]
    public void LockedMapCannotBeChosen()
    {
        // Level 9 is one below map 2's unlock, so the click must switch nothing.
        string output = new GameRun().Player("\"Lv\":9,\"UnlockCarLv\":6").Start(
            "click Canvas/GameView/UI/Anchor_Bottom/mapBtn\nwait 1\nclick " + MapList + "/Map(Clone)\nwait 1\nprint " + MapList);
        Assert.DoesNotContain("地图切换", output);
        // The list must still read: the first Map row marked in use, then the two locked clone
        // rows.
        Assert.Matches("Map\\s+Using\\s+Text \"使用中\"\\s+Map\\(Clone\\)\\s+Map\\(Clone\\)", After(output, "print " + MapList));
    }

    // The catalogue opens from player level 3.
    [Fact]
    public void CarCatalogueOpensFromLevelThree()
    {
        // Level 2 is one below the catalogue's unlock level.
        string output = new GameRun().Player("\"Lv\":2,\"UnlockCarLv\":2").Start(
            "click Canvas/GameView/UI/Anchor_Bottom/carShopBtn\nwait 1\nprint SecPage");
        Assert.Contains("content \"三级解锁\"", output);
        Assert.DoesNotContain("进入面板:CarShopPanel", output);
    }

    // Ninety rows, locked ones dark; an unlocked level costs its gold price, the highest is free after an ad.
    [Fact]
    public void CatalogueBuysUnlockedForGoldAndHighestFreeAfterAd()
    {
        // Gold 150 buys the level-1 car once (100, leaving 50). The second click on the same row
        // must hit the not-enough-gold tip. The clone row then gets a car through the ad.
        string output = new GameRun().Player("\"Lv\":3,\"UnlockCarLv\":2,\"Gold\":150").Start(
            "click Canvas/GameView/UI/Anchor_Bottom/carShopBtn\nwait 1\nprint " + CarList + "\n"
            + "click " + CarList + "/Item/Button\nwait 1\nclick " + CarList + "/Item/Button\nwait 1\nprint SecPage\n"
            + "click " + CarList + "/Item(Clone)/Button\nwait 1\n" + Gold + "print Canvas/GameView/GameView/CarPark");
        string list = After(output, "print " + CarList);
        // Each row's Lv label is printed at four-space indent, so counting those lines counts the
        // rows.
        Assert.Equal(90, Regex.Matches(list, "\n    Lv \"\\d+\"").Count);
        Assert.Matches("Lv \"1\"[^L]*carIcon\\s+Button\\s+Image\\s+Text \"100\"", list);
        Assert.Matches("Lv \"3\"[^L]*carIcon_m\\s+Button\\s+video", list);
        Assert.Contains("content \"当前金币不足\"", output);
        Assert.Contains("广告购买汽车", output);
        // 150 − 100 = 50: the failed second buy and the ad car must take no gold.
        Assert.Contains("num \"50\"", After(output, Gold.Trim()));
        // The park print must show a car on each of the first two spaces, one from gold and one
        // from the ad.
        Assert.Matches("ParkSpace1\\s+Text \"1\"\\s+Car\\(Clone\\)\\s+ParkSpace2\\s+Text \"2\"\\s+Car\\(Clone\\)", output);
    }

    [Fact]
    public void SkippedShopAdGivesNoCar()
    {
        // A skipped ad must show the skip tip and leave the car park with no car at all.
        string output = new GameRun { WatchAds = false }.Player("\"Lv\":3,\"UnlockCarLv\":2").Start(
            "click Canvas/GameView/UI/Anchor_Bottom/carShopBtn\nwait 1\nclick " + CarList + "/Item(Clone)/Button\nwait 1\nprint SecPage\n"
            + "print Canvas/GameView/GameView/CarPark");
        Assert.Contains("content \"广告未展示或跳过\"", output);
        Assert.DoesNotContain("Car(Clone)", After(output, "print Canvas/GameView/GameView/CarPark"));
    }
}
