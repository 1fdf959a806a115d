/*
 * The main screen, played through the start: the boot (loading view, then the tutorial for a new
 * player), buy, road income, move / merge / swap, sell, and the save and the tables these jobs
 * read (CarLvTabel prices, CarLvAttribute lap income and unlock reward; LvInfo's level rewards are
 * checked in MainScreenJobsTests: the cash truck and the level box).
 * The screen is up at about 7 s (login at 2 s, loading view 5 s); saved cars start their first lap
 * 10 s after they go on the road (2-5 s), so gold read before 12 s has no lap in it.
 */
using System;
using System.Linq;
using Xunit;

public class MainScreenTests
{
    const string Up = "wait 8\n";
    const string Park = GameRun.Park + "ParkSpace";
    const string BuyBtn = GameRun.Bottom + "buyBtn";
    const string Recycle = GameRun.Bottom + "recycle";
    const string Gold = GameRun.Mid + "totalGold";

    // A saved player with cars parked as "space:level" (car ids 1, 2, ...).
    static GameRun Saved(string fields, params string[] cars)
    {
        GameRun run = new GameRun().Player(fields);
        if (cars.Length == 0)
            return run;
        string keys = string.Join(",", cars.Select((c, i) => (i + 1).ToString()));
        string values = string.Join(",", cars.Select((c, i) => "{\"Id\":" + (i + 1) + ",\"Lv\":" + c.Split(':')[1]
            + ",\"isRun\":false,\"parkId\":" + c.Split(':')[0] + ",\"price\":0}"));
        return run.Save("GAME_CARINFO", "{\"keys\":[" + keys + "],\"values\":[" + values + "]}");
    }

    static string Drag(int from, string to)
    {
        return "drag " + Park + from + "/Car(Clone) " + to + "\n";
    }

    [Fact]
    public void NewPlayerSeesLoadingViewThenTutorialAndTablesLoadCleanly()
    {
        string output = new GameRun().Play("wait 4\nprint Canvas/UIPanelCavas\nwait 10\nprint Canvas/UIPanelCavas");
        Assert.Contains("Loading(Clone)", GameRun.Printed(output, "Canvas/UIPanelCavas"));
        Assert.DoesNotContain("Loading(Clone)", GameRun.Printed(output, "Canvas/UIPanelCavas", 1));
        Assert.Contains("ShowGuide:1", output);
        // Every table the start reads (CarLvTabel and CarLvAttribute through the buy button) parsed.
        Assert.Single(output.Split('\n'), l => l.StartsWith("ERROR"));
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void BuyButtonBuysHighestAffordableLevelAndRepricesIt()
    {
        string output = Saved("\"Gold\":700,\"UnlockCarLv\":4").Play(Up + "print " + BuyBtn
            + "\nclick " + BuyBtn + "\nwait 0.6\nprint " + Park + "1\nprint " + BuyBtn + "\nprint " + Gold);
        Assert.Contains("num \"441\"\n    gold\n  lv \"3\"", GameRun.Printed(output, BuyBtn));
        Assert.Contains("Text \"3\"\n  Car(Clone)", GameRun.Printed(output, Park + "1"));
        Assert.Contains("num \"259\"", GameRun.Printed(output, Gold));
        // The second level 3 costs 485: more than is left, so level 2 is offered.
        Assert.Contains("num \"210\"\n    gold\n  lv \"2\"", GameRun.Printed(output, BuyBtn, 1));
        Assert.DoesNotContain("ShowGuide", output);
    }

    [Fact]
    public void BuyWithEveryPlaceTakenShowsTipAndKeepsGold()
    {
        string[] cars = Enumerable.Range(1, 15).Select(i => i + ":1").ToArray();
        string output = Saved("\"Gold\":500,\"UnlockCarLv\":2", cars).Play(Up + "click " + BuyBtn
            + "\nprint SecPageCanvas\nprint " + Gold);
        Assert.Contains("没有更多空间", GameRun.Printed(output, "SecPageCanvas"));
        Assert.Contains("num \"500\"", GameRun.Printed(output, Gold));
    }

    [Fact]
    public void BoughtCarDrivesTheRoadAndPaysEachLap()
    {
        string output = Saved("\"Gold\":700,\"UnlockCarLv\":4").Play(Up + "click " + BuyBtn
            + "\nwait 9\nprint " + Gold + "\nwait 1.5\nprint " + Gold);
        Assert.Contains("num \"259\"\n  secondGold \"2/秒\"", GameRun.Printed(output, Gold));
        Assert.Contains("RoadCar 1 (lv 3) lap 1", output);
        Assert.Contains("num \"279\"\n  secondGold \"2/秒\"", GameRun.Printed(output, Gold, 1));
    }

    [Fact]
    public void DragMovesOntoEmptySpaceAndSwapsDifferentLevels()
    {
        string output = Saved("\"Gold\":500,\"UnlockCarLv\":3", "1:1", "2:2").Play(Up + Drag(1, Park + "5")
            + "wait 0.6\nprint " + Park + "1\nprint " + Park + "5\n" + Drag(2, Park + "5")
            + "wait 0.6\nprint " + Park + "2\nprint " + Park + "5");
        Assert.DoesNotContain("Car(Clone)", GameRun.Printed(output, Park + "1"));
        Assert.Contains("Text \"1\"", GameRun.Printed(output, Park + "5"));
        Assert.Contains("Text \"1\"", GameRun.Printed(output, Park + "2"));
        Assert.Contains("Text \"2\"", GameRun.Printed(output, Park + "5", 1));
    }

    [Fact]
    public void MergeOfNewLevelUnlocksItPaysRewardAndItsRoadCarFollows()
    {
        string output = Saved("\"Gold\":500,\"UnlockCarLv\":2", "1:2", "2:2").Play(Up + Drag(1, Park + "2")
            + "wait 1\nprint " + Park + "1\nprint " + Park + "2\nclick Canvas/UIPanelCavas/ConvertCoinGetPanel(Clone)/Btn1\n"
            + "print SecPageCanvas\nwait 8");
        Assert.DoesNotContain("Car(Clone)", GameRun.Printed(output, Park + "1"));
        Assert.Contains("Text \"3\"", GameRun.Printed(output, Park + "2"));
        Assert.Contains("经验升级:23->40", output); // 3 for the merge, 20 for the unlock
        Assert.Contains("奖励兑换币:130", GameRun.Printed(output, "SecPageCanvas")); // CarLvAttribute UnlockReward of level 3
        Assert.Contains("RoadCar 2 (lv 3) lap 1", output);
        Assert.DoesNotContain("RoadCar 1 (", output);
        Assert.DoesNotContain("Exception", output); // the merged-away car flies no icon back
    }

    // Saved cars wait up to 3 s before they drive (from about 2 s); one merged away in that wait never drives.
    [Fact]
    public void CarMergedBeforeItsFirstDriveNeverDrives()
    {
        string output = Saved("\"Gold\":500,\"UnlockCarLv\":3", "1:2", "2:2").Play("wait 2.1\n" + Drag(1, Park + "2")
            + "wait 16");
        Assert.Contains("RoadCar 2 (lv 3) lap 1", output);
        Assert.DoesNotContain("RoadCar 1 (", output);
    }

    // The level table's last record is read to its last field: level 90's unlock reward.
    [Fact]
    public void MergeUnlockingTheLastLevelPaysItsReward()
    {
        string output = Saved("\"Gold\":500,\"UnlockCarLv\":89", "1:89", "2:89").Play(Up + Drag(1, Park + "2")
            + "wait 1\nclick Canvas/UIPanelCavas/ConvertCoinGetPanel(Clone)/Btn1\nprint SecPageCanvas");
        Assert.Contains("奖励兑换币:1000", GameRun.Printed(output, "SecPageCanvas"));
    }

    [Fact]
    public void MergeBelowUnlockedLevelHasNoRewardAndHighestLevelCannotMerge()
    {
        string output = Saved("\"Gold\":500,\"UnlockCarLv\":90", "1:1", "2:1", "3:90", "4:90").Play(Up
            + Drag(1, Park + "2") + "wait 1\nprint " + Park + "2\n" + Drag(3, Park + "4")
            + "print SecPageCanvas\nprint " + Park + "3");
        Assert.Contains("Text \"2\"", GameRun.Printed(output, Park + "2"));
        Assert.DoesNotContain("ConvertCoinGetPanel", output);
        Assert.Contains("已达到最高级", GameRun.Printed(output, "SecPageCanvas"));
        Assert.Contains("Text \"90\"", GameRun.Printed(output, Park + "3"));
    }

    [Fact]
    public void RecycleSellsForHundredthOfPriceButNotTheHighestLevel()
    {
        // The bought level 1 (price now 110) goes to the first free space, 2.
        string output = Saved("\"Gold\":500,\"UnlockCarLv\":2", "1:2").Play(Up + "click " + BuyBtn + "\n"
            + Drag(2, Recycle) + "wait 0.6\nprint " + Park + "2\nprint " + Gold + "\n"
            + Drag(1, Recycle) + "print SecPageCanvas\nwait 0.6\nprint " + Park + "1");
        Assert.DoesNotContain("Car(Clone)", GameRun.Printed(output, Park + "2"));
        Assert.Contains("num \"401\"", GameRun.Printed(output, Gold));
        Assert.Contains("不能回收最高等级", GameRun.Printed(output, "SecPageCanvas"));
        Assert.Contains("Text \"2\"\n  Car(Clone)", GameRun.Printed(output, Park + "1"));
    }

    [Fact]
    public void PlayedGameComesBackAfterQuit()
    {
        GameRun run = Saved("\"Gold\":1000,\"UnlockCarLv\":2", "3:2");
        run.Play(Up + "click " + BuyBtn + "\nclick " + BuyBtn + "\n" + Drag(1, Park + "2") + "wait 1\n"
            + Drag(2, Park + "3") + "wait 1");
        string output = run.Play("wait 9\nprint " + Gold + "\nprint " + BuyBtn + "\nprint Canvas/GameView/GameView/CarPark");
        Assert.Contains("num \"790\"", GameRun.Printed(output, Gold));
        // Unlocked level 3 is kept: level 2 is offered.
        Assert.Contains("num \"210\"\n    gold\n  lv \"2\"", GameRun.Printed(output, BuyBtn));
        string park = GameRun.Printed(output, "Canvas/GameView/GameView/CarPark");
        Assert.Equal(1, park.Split("Car(Clone)").Length - 1);
        Assert.Contains("ParkSpace3\n    Text \"3\"\n    Car(Clone)", park);
        Assert.DoesNotContain("ShowGuide", output);
    }
}
