/*
 * Daily tasks, achievements (UIPanel/TaskView, rows Prefab/New/DayTaskItem) and merge
 * targets (UIPanel/MergeTargetPanel), with their red dots TaskInfo and CheckCarUnlockLV.
 */
using System;
using System.Text.Json.Nodes;
using Xunit;

public class TaskTests
{
    const string TaskBtn = "click Canvas/GameView/UI/Anchor_Bottom/taskBtn\nwait 1\n";
    const string View = "Canvas/UIPanelCavas/TaskView(Clone)/background";
    const string List = "print " + View + "/Scroll View/Viewport/Content\n";
    const string ClaimFirstRow = "click " + View + "/Scroll View/Viewport/Content/DayTaskItem(Clone)/Button\nwait 1\n";
    const string CoinPanel = "Canvas/UIPanelCavas/ConvertCoinGetPanel(Clone)";
    const string TakeCoins = "click " + CoinPanel + "/Btn1\nwait 2\n";
    const string Target = "Canvas/UIPanelCavas/MergeTargetPanel(Clone)";

    // A saved player whose daily counters belong to today (no daily reset at start).
    static GameRun Today(string fields)
    {
        return new GameRun().Player(fields + ",\"LastTaskTime\":\"" + GameRun.Day(DateTime.Now) + "\"");
    }

    // The printed row (title to the next row) of the task with this title.
    static string Row(string output, string title, int from = 0)
    {
        int start = output.IndexOf("Title \"" + title + "\"", from);
        Assert.True(start >= 0, title + " not shown: " + output);
        int end = output.IndexOf("DayTaskItem(Clone)", start);
        return output.Substring(start, (end < 0 ? output.Length : end) - start);
    }

    // What was printed from the n-th (1-based) echo of the command on.
    static string From(string output, string command, int n)
    {
        int at = -1;
        for (int i = 0; i < n; i++)
        {
            at = output.IndexOf("> " + command.Trim(), at + 1);
            Assert.True(at >= 0, command + " not run " + n + " times: " + output);
        }
        return output.Substring(at);
    }

    // The saved UserInfo after a run.
    static JsonNode Saved(GameRun run)
    {
        return JsonNode.Parse((string)run.Prefs()["GAME_USERINFO"]);
    }

    // The merge task finished today pays its gold once, then shows as taken; the red dot goes.
    [Fact]
    public void DailyTaskPaysGoldOnceAndShowsTaken()
    {
        string output = Today("\"Lv\":4,\"UnlockCarLv\":10,\"TodayMergeCar\":20").Start(
            "print Canvas/GameView/UI/Anchor_Bottom/taskBtn\n" + TaskBtn + List + ClaimFirstRow +
            "print Canvas/UIPanelCavas/AddCoinPanel(Clone)/Top/Number\nclick Canvas/UIPanelCavas/AddCoinPanel(Clone)/Top/Button\nwait 3\n" +
            "click " + View + "/Close\nwait 1\n" + TaskBtn + List +
            "print Canvas/GameView/UI/Anchor_Mid/totalGold/num\nprint Canvas/GameView/UI/Anchor_Bottom/taskBtn");
        Assert.Contains("taskBtn\n  RedPoint", output);
        Assert.Contains("\"20/20\"", Row(output, "合成汽车20次"));
        Assert.Contains("Number \"+11K\"", output);
        Assert.Contains("获得金币11K个", output);
        string after = From(output, TaskBtn.Split('\n')[0], 2);
        Assert.Contains("已经领取:合成汽车20次", after);
        Assert.DoesNotContain("合成汽车20次\"", after);
        Assert.Contains("num \"111K\"", after);
        Assert.DoesNotContain("RedPoint", after);
    }

    // Buying and merging on the park counts today's merges and the new car level unlocked.
    [Fact]
    public void MergesAndNewCarsCountTowardTodaysTasks()
    {
        string park = "Canvas/GameView/GameView/CarPark/ParkSpace";
        string buy = "click Canvas/GameView/UI/Anchor_Bottom/buyBtn\n";
        string output = Today("\"Lv\":4,\"UnlockCarLv\":2").Start(
            buy + buy + buy + buy + "wait 1\n" +
            $"drag {park}1/Car(Clone) {park}2\nwait 1\ndrag {park}3/Car(Clone) {park}4\nwait 1\ndrag {park}2/Car(Clone) {park}4\nwait 2\n" +
            TaskBtn + List);
        Assert.Contains("\"3/20\"", Row(output, "合成汽车20次"));
        Assert.Contains("\"1/1\"", Row(output, "解锁1辆新车"));
        Assert.Contains("可领取:解锁1辆新车", output);
    }

    // Each task reads its own counter of today (spins, ads, shop buys, balloons, cash trucks).
    [Fact]
    public void EachDailyTaskReadsItsOwnCounter()
    {
        string output = Today("\"Lv\":4,\"UnlockCarLv\":10,\"TodayUnlockNewCar\":2,\"TodayFreeLottery\":4,\"TodayWatchAd\":5," +
            "\"TodayShopBuyCar\":6,\"TodayBallom\":7,\"TodayCoinCar\":8,\"TodayMergeCar\":9").Start(TaskBtn + List);
        Assert.Contains("\"2/1\"", Row(output, "解锁1辆新车"));
        Assert.Contains("\"4/1\"", Row(output, "免费抽奖1次"));
        Assert.Contains("\"5/3\"", Row(output, "观看3次视频"));
        Assert.Contains("\"5/6\"", Row(output, "观看6次视频"));
        Assert.Contains("\"6/5\"", Row(output, "商店购买5辆车"));
        Assert.Contains("\"7/3\"", Row(output, "点击气球3次"));
        Assert.Contains("\"8/3\"", Row(output, "领取金币车3次"));
        Assert.Contains("\"9/20\"", Row(output, "合成汽车20次"));
    }

    // A task with two rewards pays its exchange coins, then its flowers, and only then counts
    // as taken.
    [Fact]
    public void TwoRewardTaskPaysExchangeCoinsThenFlowers()
    {
        GameRun run = Today("\"Lv\":4,\"UnlockCarLv\":10,\"TodayWatchAd\":6");
        string output = run.Start(TaskBtn + ClaimFirstRow + "print " + CoinPanel + "/BG/RewadBg/RedPack/Num\n" + TakeCoins +
            "print Canvas/UIPanelCavas/AddFlowerPanel(Clone)/BG/Number\nclick Canvas/UIPanelCavas/AddFlowerPanel(Clone)/BG/Btn1\nwait 1\n" +
            "click " + View + "/Close\nwait 1\n" + TaskBtn);
        Assert.Contains("Num \"200\"", output);
        Assert.Contains("Number \"+5\"", output);
        Assert.Contains("获得兑换币200个", output);
        Assert.Contains("获得玫瑰花5个", output);
        Assert.Contains("已经领取:观看6次视频", output);
        Assert.Equal(200, (double)Saved(run)["ConverCoin"]);
        Assert.Equal(5, (int)Saved(run)["AddSecretaryProp"]);
    }

    // Closing the reward panel without taking it leaves the task to claim.
    [Fact]
    public void ClosingTheRewardLeavesTheTaskToClaim()
    {
        string output = Today("\"Lv\":4,\"UnlockCarLv\":10,\"TodayMergeCar\":20").Start(TaskBtn + ClaimFirstRow +
            "click Canvas/UIPanelCavas/AddCoinPanel(Clone)/Top/Close\nwait 3\nclick " + View + "/Close\nwait 1\n" + TaskBtn +
            "print Canvas/GameView/UI/Anchor_Mid/totalGold/num");
        Assert.DoesNotContain("获得金币", output);
        Assert.DoesNotContain("已经领取", output);
        Assert.Equal(2, output.Split("可领取:合成汽车20次").Length - 1);
        Assert.Contains("num \"100K\"", output);
    }

    // On a new day the counters start again and yesterday's claims no longer count.
    [Fact]
    public void DailyCountsStartAgainTheNextDay()
    {
        string output = new GameRun()
            .Player("\"Lv\":4,\"UnlockCarLv\":10,\"TodayMergeCar\":20,\"TodayWatchAd\":6,\"LastTaskTime\":\"" + GameRun.Day(DateTime.Now.AddDays(-1)) + "\"")
            .Save("TASK_" + GameRun.Day(DateTime.Now.AddDays(-1)) + "_8", 1)
            .Start(TaskBtn + List + "print Canvas/GameView/UI/Anchor_Bottom/taskBtn");
        Assert.Contains("\"0/20\"", Row(output, "合成汽车20次"));
        Assert.Contains("\"0/6\"", Row(output, "观看6次视频"));
        Assert.DoesNotContain("可领取", output);
        Assert.DoesNotContain("已经领取", output);
        Assert.DoesNotContain("RedPoint", output);
    }

    // Below player level 4 the tasks stay shut and the red dot stays off.
    [Fact]
    public void TasksOpenFromPlayerLevelFour()
    {
        string output = Today("\"Lv\":3,\"UnlockCarLv\":10,\"TodayMergeCar\":20").Start(
            "print Canvas/GameView/UI/Anchor_Bottom/taskBtn\n" + TaskBtn + "print Canvas/UIPanelCavas\nprint SecPageCanvas");
        Assert.DoesNotContain("RedPoint", output);
        Assert.DoesNotContain("TaskView(Clone)", output);
        Assert.Contains("四级解锁", output);
    }

    // Level, ads, merges and car levels each show their current step; a claim pays once and the
    // next step of that chain shows, also after reopening.
    [Fact]
    public void AchievementStepPaysOnceAndTheNextStepShows()
    {
        GameRun run = Today("\"Lv\":5,\"UnlockCarLv\":10,\"CountAds\":5,\"CountMergeCar\":10,\"UnlockCar_10\":1");
        string achieve = "click " + View + "/AchieveBtn\nwait 1\n";
        string output = run.Start(TaskBtn + "print " + View + "/AchieveBtn\n" + achieve + List + ClaimFirstRow +
            "print " + CoinPanel + "/BG/RewadBg/RedPack/Num\n" + TakeCoins + List +
            "click " + View + "/Close\nwait 1\n" + TaskBtn + achieve + List);
        Assert.Contains("AchieveBtn\n  Text \"成就\"\n  Point", output);
        Assert.Contains("\"5/5\"", Row(output, "玩家达到5级"));
        Assert.Contains("\"5/5\"", Row(output, "累计观看5次视频"));
        Assert.Contains("\"10/10\"", Row(output, "累计合成10次"));
        Assert.Contains("\"1/1\"", Row(output, "合成10级车"));
        Assert.Contains("Num \"50\"", output);
        foreach (int n in new[] { 2, 3 })
        {
            string after = From(output, List, n);
            Assert.Contains("\"5/10\"", Row(after, "玩家达到10级"));
            Assert.DoesNotContain("玩家达到5级", after);
        }
        Assert.Equal(50, (double)Saved(run)["ConverCoin"]);
    }

    // The tier-100 car step reads its own counter, not the tier-10 one.
    [Fact]
    public void TierHundredCarStepReadsItsOwnCounter()
    {
        string output = Today("\"Lv\":4,\"UnlockCarLv\":10,\"UnlockCar_10\":1").Save("ACHIEVETASK_GETREWARDDATA", "{\"UnlockCarInfo_index\":9}")
            .Start(TaskBtn + "click " + View + "/AchieveBtn\nwait 1\n" + List);
        Assert.Contains("\"0/1\"", Row(output, "合成100级车"));
    }

    // After a claim redraws the rows, claiming another row sets up its reward panel once.
    [Fact]
    public void SecondAchievementClaimSetsUpOnePanel()
    {
        GameRun run = Today("\"Lv\":5,\"UnlockCarLv\":10,\"CountAds\":5");
        string output = run.Start(TaskBtn + "click " + View + "/AchieveBtn\nwait 1\n" + ClaimFirstRow + TakeCoins + ClaimFirstRow + TakeCoins);
        string second = From(output, ClaimFirstRow.Split('\n')[0], 2);
        Assert.Equal(1, second.Substring(0, second.IndexOf("> wait")).Split("测试_赋值委托").Length - 1);
        Assert.Equal(150, (double)Saved(run)["ConverCoin"]);
    }

    // Closing the reward panel without taking it leaves the achievement to claim again.
    [Fact]
    public void ClosedAchievementRewardCanBeClaimedAgain()
    {
        GameRun run = Today("\"Lv\":5,\"UnlockCarLv\":10");
        run.Start(TaskBtn + "click " + View + "/AchieveBtn\nwait 1\n" + ClaimFirstRow + "click " + CoinPanel + "/Close\nwait 2\n" +
            ClaimFirstRow + TakeCoins);
        Assert.Equal(50, (double)Saved(run)["ConverCoin"]);
    }

    // The last step of a chain shows and pays like the others.
    [Fact]
    public void LastAchievementStepCanBeClaimed()
    {
        GameRun run = Today("\"Lv\":4,\"UnlockCarLv\":10,\"CountAds\":500").Save("ACHIEVETASK_GETREWARDDATA", "{\"ADS_index\":6}");
        string output = run.Start(TaskBtn + "click " + View + "/AchieveBtn\nwait 1\n" + List + ClaimFirstRow + TakeCoins);
        Assert.Contains("\"500/500\"", Row(output, "累计观看500次视频"));
        Assert.Equal(300, (double)Saved(run)["ConverCoin"]);
    }

    // Once every level step is claimed, the level row is hidden and the other rows still show.
    [Fact]
    public void FinishedLevelChainLeavesTheTabWorking()
    {
        string output = Today("\"Lv\":5,\"UnlockCarLv\":10,\"CountMergeCar\":10").Save("ACHIEVETASK_GETREWARDDATA", "{\"LvInfo_index\":11}")
            .Start(TaskBtn + "click " + View + "/AchieveBtn\nwait 1\n" + List);
        Assert.DoesNotContain("NullReferenceException", output);
        Assert.Contains("\"10/10\"", Row(output, "累计合成10次"));
        Assert.DoesNotContain("Title \"\"", output);
    }

    // Each reached car level pays its exchange coins once: 90 → 1 000 000, 50 → 100 000,
    // 20 → 10 000, 10 → 1 000; the red dot goes once the current level is paid.
    [Fact]
    public void MergeTargetsPayEachReachedLevelOnce()
    {
        GameRun run = Today("\"Lv\":4,\"UnlockCarLv\":90");
        string claims = "";
        foreach (int lv in new[] { 90, 50, 20, 10 })
            claims += $"click {Target}/BG/Show/Lv{lv}/Btn\nwait 1\nprint {CoinPanel}/BG/RewadBg/RedPack/Num\n" + TakeCoins;
        string output = run.Start("print Canvas/GameView/UI/Anchor_Bottom/mergeTargetBtn\nclick Canvas/GameView/UI/Anchor_Bottom/mergeTargetBtn\nwait 1\n" +
            claims + $"click {Target}/BG/Show/Lv90/Btn\nwait 1\nprint {Target}/BG/Show\nprint Canvas/GameView/UI/Anchor_Bottom/mergeTargetBtn");
        Assert.Contains("mergeTargetBtn\n  Points", output);
        int at = 0;
        foreach (string num in new[] { "1000000", "100000", "10000", "1000" })
        {
            at = output.IndexOf("Num \"" + num + "\"", at);
            Assert.True(at >= 0, num + " not paid in order: " + output);
        }
        Assert.Equal(4, output.Split("Menban").Length - 1);
        Assert.DoesNotContain("Points", From(output, "print Canvas/GameView/UI/Anchor_Bottom/mergeTargetBtn", 2));
        Assert.Equal(1111000, (double)Saved(run)["ConverCoin"]);
    }

    // Levels not reached yet cannot be claimed.
    [Fact]
    public void MergeTargetsNotReachedCannotBeClaimed()
    {
        GameRun run = Today("\"Lv\":4,\"UnlockCarLv\":20");
        string output = run.Start("click Canvas/GameView/UI/Anchor_Bottom/mergeTargetBtn\nwait 1\nprint " + Target + "/BG/Lv_Show\n" +
            $"click {Target}/BG/Show/Lv50/Btn\nclick {Target}/BG/Show/Lv90/Btn\nwait 1\nprint Canvas/UIPanelCavas");
        Assert.Contains("Lv_Show \"当前等级20级\"", output);
        Assert.DoesNotContain("ConvertCoinGetPanel(Clone)", output);
    }
}
