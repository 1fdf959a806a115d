/*
 * The 7-day sign-in and online-time rewards (welfare panel, wealBtn), timed red envelopes with the
 * envelope rain (RedPack button), the lucky wheel (wheelBtn). Clock-gated states are saved as a player who
 * played earlier would have left them.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;
using static GameRun;

public class WelfareTests
{
    /// <summary>
    /// Level 8 clears the level-5 wheel lock. The 50 diamonds pay for DiamondBtn spins: one spin
    /// leaves 45, so a spin costs 5.
    /// </summary>
    const string Player = "\"Lv\":8,\"UnlockCarLv\":6,\"Diamond\":50";
    const string WealBtn = "click Canvas/GameView/UI/Anchor_Bottom/wealBtn\nwait 1\n";
    const string Weal = "Canvas/UIPanelCavas/WealPanel(Clone)";
    const string Coin = "Canvas/UIPanelCavas/ConvertCoinGetPanel(Clone)";
    /// <summary>
    /// Mid comes from the static import of GameRun.
    /// </summary>
    const string RedPack = Mid + "RedPack";
    const string Rain = "Canvas/UIPanelCavas/RedpackRain(Clone)";
    const string WheelBtn = "click Canvas/GameView/UI/Anchor_Bottom/wheelBtn\nwait 1\n";
    const string Wheel = "Canvas/UIPanelCavas/LuckyWheelView(Clone)/background";
    // The single claim on the exchange-coin panel, and its tip.
    const string Claim = "click " + Coin + "/Btn1\nprint SecPageCanvas\n";

    // The amount in the last "奖励兑换币:<n>" tip.
    static int Paid(string output)
    {
        // Paid takes the last match, so a script with several claims reports the latest one; tips
        // 50 then 100 give 100. Having no tip at all fails with the whole output as the message.
        MatchCollection tips = Regex.Matches(output, "奖励兑换币:(\\d+)");
        Assert.True(tips.Count > 0, output);
        return int.Parse(tips[tips.Count - 1].Groups[1].Value);
    }

    [Fact]
    public void SignInPaysTodaysDayOnceThenShowsItTaken()
    {
        // wealBtn is printed before the claim and again at the end. Day1 is dumped before and
        // after, and GetBtn is pressed a second time after the single claim to try a repeat.
        string output = new GameRun().Player(Player).Start("print Canvas/GameView/UI/Anchor_Bottom/wealBtn\n" + WealBtn + "print " + Weal + "/BG/SignIn/Six/Day1\n"
            + "click " + Weal + "/BG/SignIn/Six/Day1\nwait 1\n" + Claim + "wait 1\n"
            + "print " + Weal + "/BG/SignIn/Six/Day1\nclick " + Weal + "/BG/SignIn/GetBtn\nwait 3\nprint Canvas/GameView/UI/Anchor_Top\nprint Canvas/GameView/UI/Anchor_Bottom/wealBtn");
        // after starts at the first wait following the single-claim button text, so it holds only
        // what happens after paying.
        string after = output.Substring(output.IndexOf("> wait 1", output.IndexOf("单倍领取")));
        Assert.Contains("Day1\n  index \"Today\"\n  number \"100\"", output);
        // The red dot shows only in output before the claim; after holds none.
        Assert.Contains("wealBtn\n  RedPoint", output.Substring(0, output.IndexOf("单倍领取")));
        Assert.DoesNotContain("wealBtn\n  RedPoint", after);
        Assert.Equal(100, Paid(output));
        // Once paid, Day1 gains the had child reading 已领取 but keeps its Today index.
        Assert.Contains("Day1\n  had\n    Text \"已领取\"\n  index \"Today\"", after);
        Assert.Contains("今天已经签到", after);
        // Only text after the refusal tip is searched, proving the second GetBtn press paid
        // nothing.
        Assert.DoesNotContain("奖励兑换币", after.Substring(after.IndexOf("今天已经签到")));
        // Image (1) on the top bar now shows the 100 just paid.
        Assert.Contains("Image (1)\n      num \"100\"", after);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void SignInOffersTheNextDayOnALaterDayAndWrapsAfterSeven()
    {
        string yesterday = GameRun.Time(DateTime.Now.AddDays(-1));
        string show = WealBtn + "print " + Weal + "/BG/SignIn\n";
        // SIGNIN_LASTDAY 1 with a time of yesterday means day 1 is taken and day 2 is today's,
        // which pays 150.
        string day2 = new GameRun().Player(Player).Save("SIGNIN_LASTDAY", 1).Save("SIGNIN_LASTTime", yesterday)
            .Start(show + "click " + Weal + "/BG/SignIn/GetBtn\nwait 1\n" + Claim);
        // Deeper indentation than in the first test: Day1 is nested under Six inside the SignIn
        // dump.
        Assert.Contains("Day1\n      had\n        Text \"已领取\"\n      index \"已签到\"", day2);
        Assert.Contains("Day2\n      index \"Today\"", day2);
        Assert.Equal(150, Paid(day2));

        // After six days taken, the seventh node ("seven", outside Six) is today's and pays 800.
        string day7 = new GameRun().Player(Player).Save("SIGNIN_LASTDAY", 6).Save("SIGNIN_LASTTime", yesterday)
            .Start(show + "click " + Weal + "/BG/SignIn/GetBtn\nwait 1\n" + Claim);
        Assert.Contains("seven\n    index \"Today\"", day7);
        Assert.Equal(800, Paid(day7));

        // With all seven taken by yesterday, the cycle wraps: Day1 is Today again and seven goes
        // back to showing its label.
        string wrapped = new GameRun().Player(Player).Save("SIGNIN_LASTDAY", 7).Save("SIGNIN_LASTTime", yesterday).Start(show);
        Assert.Contains("Day1\n      index \"Today\"", wrapped);
        Assert.Contains("seven\n    index \"第7天\"", wrapped);
    }

    // After the seventh day is claimed (SignInDays 1), the welfare button leaves on a later day.
    [Fact]
    public void WelfareButtonLeavesOnTheDayAfterTheSeventhSignIn()
    {
        // SignInDays 1 together with a GAME_SIGNINTIME of yesterday hides the button; the same
        // time of today keeps it.
        string player = Player + ",\"SignInDays\":1";
        string look = "wait 2\nprint Canvas/GameView/UI/Anchor_Bottom";
        string later = new GameRun().Player(player).Save("GAME_SIGNINTIME", GameRun.Time(DateTime.Now.AddDays(-1))).Start(look);
        string sameDay = new GameRun().Player(player).Save("GAME_SIGNINTIME", GameRun.Time(DateTime.Now)).Start(look);
        // Searching only from the echoed print keeps earlier log lines out of the check.
        Assert.DoesNotContain("wealBtn", later.Substring(later.IndexOf("> print")));
        Assert.Contains("wealBtn", sameDay.Substring(sameDay.IndexOf("> print")));
    }

    [Fact]
    public void OnlineRewardsOpenWithTimePlayedTodayAndPayOncePerDay()
    {
        // Play time is kept per day under the day string plus ReckonTime_Seconds. 601 seconds is
        // enough for two claims, 50 then 100.
        GameRun run = new GameRun().Player(Player).Save(GameRun.Day(DateTime.Now) + "ReckonTime_Seconds", 601);
        string output = run.Start(WealBtn + "print " + Weal + "/BG/OnLine\n"
            + "click " + Weal + "/BG/OnLine/Button\nwait 1\n" + Claim + "wait 1\n"
            + "click " + Weal + "/BG/OnLine/Button\nwait 1\n" + Claim + "wait 1\nprint " + Weal + "/BG/OnLine");
        Assert.Contains("OnLine\n  Button\n    Text \"领取\"", output);
        // [^$] matches any character except $, newlines included, so the pattern demands the 50
        // tip before the 100 tip.
        Assert.Matches("奖励兑换币:50\"[^$]*奖励兑换币:100\"", output);
        string after = output.Substring(output.LastIndexOf("> print"));
        // After two claims the next reward is still ten or more minutes away, and no claim Button
        // is left.
        Assert.Matches("time \"1\\d:\\d\\d可领取\"", after);
        Assert.DoesNotContain("Button", after);
        Assert.DoesNotContain("Exception", output);

        // A second Start on the same run checks the two claims stay spent within the day.
        string again = run.Start(WealBtn + "print " + Weal + "/BG/OnLine");
        Assert.Matches("time \"1\\d:\\d\\d可领取\"", again);
        Assert.DoesNotContain("Button", again.Substring(again.LastIndexOf("> print")));
    }

    [Fact]
    public void OnlineRewardsCountDownBeforeTheirTimeAndStartOverEachDay()
    {
        string fresh = new GameRun().Player(Player).Start(WealBtn + "print " + Weal + "/BG/OnLine");
        // A fresh player waits out a 04:xx countdown, so the first reward comes at five minutes.
        Assert.Matches("time \"04:\\d\\d可领取\"", fresh);

        // ONLINEREWARD "1-1-1-1" marks all four claimed for today, giving 已完成 and all four lights
        // lit.
        string done = new GameRun().Player(Player).Save(GameRun.Day(DateTime.Now) + "ONLINEREWARD", "1-1-1-1")
            .Save(GameRun.Day(DateTime.Now) + "ReckonTime_Seconds", 4000).Start(WealBtn + "print " + Weal + "/BG/OnLine");
        Assert.Contains("time \"已完成\"", done);
        Assert.Contains("Points2\n      Light1\n      Light2\n      Light3\n      Light4", done);

        // Claims recorded under yesterday's key do not count today, and 301 seconds already
        // reaches the first reward.
        string newDay = new GameRun().Player(Player).Save(GameRun.Day(DateTime.Now.AddDays(-1)) + "ONLINEREWARD", "1-1-1-1")
            .Save(GameRun.Day(DateTime.Now) + "ReckonTime_Seconds", 301).Start(WealBtn + "print " + Weal + "/BG/OnLine");
        Assert.Contains("Button\n    Text \"领取\"", newDay);
    }

    [Fact]
    public void RedEnvelopeRainThenEnvelopePaysAndNextStageWaits()
    {
        // GAME_REDPACK_TIME of today, with stage 2's extension time three minutes back, makes
        // stage 2 due. Two envelopes are tapped 0.7 s apart, then the panel is opened and claimed
        // once.
        string output = new GameRun().Player(Player).Save("GAME_REDPACK_TIME", GameRun.Time(DateTime.Now))
            .Save("TimeExtension.GAME_REDPACK_2", GameRun.Time(DateTime.Now.AddMinutes(-3)))
            .Start("click " + RedPack + "\nwait 1\nclick " + Rain + "/Redpack(Clone)\nwait 0.7\nclick " + Rain + "/Redpack(Clone)\n"
                + "print " + Rain + "\nwait 4.5\nclick Canvas/UIPanelCavas/RedPackPanel(Clone)/BG/Open\nwait 0.5\n"
                + Claim + "wait 1\nprint " + RedPack + "\nclick " + RedPack + "\nprint SecPageCanvas");
        Assert.Contains("当前收集了<color=orange>2</color>个红包", output);
        Assert.Contains("红包领取成功", output);
        // Only a range is checked, 50 to 199, so the exact payout may vary.
        Assert.InRange(Paid(output), 50, 199);
        // Right after the claim, RedPack counts down 02:5x to the next stage, and tapping it early
        // gives 还未到领取时间.
        Assert.Matches("RedPack\n  Text \"02:5\\d\"", output);
        Assert.Contains("content \"还未到领取时间\"", output);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void RedEnvelopeChainStartsOverOnANewDay()
    {
        // A first time from yesterday makes the saved stage flags void. The chain restarts with a
        // 01:xx countdown and refuses an early tap.
        string output = new GameRun().Player(Player).Save("GAME_REDPACK_TIME", GameRun.Time(DateTime.Now.AddDays(-1)))
            .Save("GAME_REDPACK_2", 1).Save("GAME_REDPACK_3", 1).Save("GAME_REDPACK_5", 1)
            .Start("print " + RedPack + "\nclick " + RedPack + "\nprint SecPageCanvas");
        Assert.Matches("RedPack\n  Text \"01:\\d\\d\"", output);
        Assert.Contains("content \"还未到领取时间\"", output);
    }

    [Fact]
    public void RedEnvelopeRainWithNothingTappedMovesOnWithoutPaying()
    {
        // The rain with no taps ends on its own by 6.5 s: no RedPackPanel, no payout, and the next
        // stage's 04:5x countdown starts.
        string output = new GameRun().Player(Player).Save("GAME_REDPACK_TIME", GameRun.Time(DateTime.Now)).Save("GAME_REDPACK_2", 1)
            .Save("TimeExtension.GAME_REDPACK_3", GameRun.Time(DateTime.Now.AddMinutes(-4)))
            .Start("click " + RedPack + "\nwait 6.5\nprint Canvas/UIPanelCavas\nprint " + RedPack);
        Assert.DoesNotContain("RedPackPanel(Clone)", output);
        Assert.DoesNotContain("奖励兑换币", output);
        Assert.Matches("RedPack\n  Text \"04:5\\d\"", output);
    }

    // Stage 5 (and 10) pays only after an ad: skipped, nothing is paid and the envelope stays.
    [Fact]
    public void RedEnvelopeOfStageFivePaysNothingWhenTheAdIsSkipped()
    {
        // Btn3 is the ad claim on the coin panel. With WatchAds false, nothing is paid and RedPack
        // still shows its Image instead of a countdown Text.
        string skipped = new GameRun { WatchAds = false }.Player(Player).Save("GAME_REDPACK_TIME", GameRun.Time(DateTime.Now))
            .Save("GAME_REDPACK_2", 1).Save("GAME_REDPACK_3", 1).Save("TimeExtension.GAME_REDPACK_5", GameRun.Time(DateTime.Now.AddMinutes(-6)))
            .Start("click " + RedPack + "\nwait 1\nclick " + Rain + "/Redpack(Clone)\nwait 5\n"
                + "click Canvas/UIPanelCavas/RedPackPanel(Clone)/BG/Open\nwait 0.5\nclick " + Coin + "/Btn3\nwait 0.1\nprint SecPageCanvas\nwait 1\nprint " + RedPack);
        Assert.DoesNotContain("奖励兑换币", skipped);
        Assert.Contains("RedPack\n  Image", skipped);
    }

    [Fact]
    public void WheelFromLevelFiveSpinsAndPaysOneOfItsRewards()
    {
        // Level 4 is one below the wheel's threshold.
        string locked = new GameRun().Player("\"Lv\":4,\"UnlockCarLv\":6").Start(WheelBtn + "print SecPageCanvas");
        Assert.Contains("content \"五级解锁\"", locked);

        // 10 free spins are shown and the first needs no ad. wait 6 lets the spin finish, and the
        // prize may be gold in AddCoinPanel, Num 100 or 500, or Boxs x 3.
        string output = new GameRun().Player(Player).Start(WheelBtn + "print " + Wheel + "\nclick " + Wheel + "/FreeBtn\nwait 6\nprint Canvas/UIPanelCavas");
        Assert.Contains("schedule \"10\"", output);
        Assert.DoesNotContain("rewarded ad", output);
        string prize = output.Substring(output.LastIndexOf("> print"));
        Assert.True(Regex.IsMatch(prize, "AddCoinPanel\\(Clone\\)\n    Top\n      Number \"\\+")
            || Regex.IsMatch(prize, "Num \"(100|500)\"") || prize.Contains("Boxs \"x 3\""), prize);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void WheelSpinAfterThreeSixOrNineFreeSpinsNeedsAWatchedAd()
    {
        // Three free spins used today, with LastTaskTime today so the count is not reset. FreeBtn
        // turns into 看视频 and plays cj_video.
        string player = Player + ",\"TodayFreeLottery\":3,\"LastTaskTime\":\"" + GameRun.Day(DateTime.Now) + "\"";
        string play = WheelBtn + "print " + Wheel + "/FreeBtn\nclick " + Wheel + "/FreeBtn\nwait 1\nprint " + Wheel + "/schedule\nprint SecPageCanvas";
        string watched = new GameRun().Player(player).Save("LOTTERY_TIME", GameRun.Time(DateTime.Now)).Start(play);
        Assert.Contains("FreeBtn\n  Image\n    Text \"看视频\"", watched);
        Assert.Contains("rewarded ad 'cj_video' watched", watched);
        // schedule counts spins left: 10 minus 3 is 7, and a watched spin brings it to 6. A
        // skipped ad leaves it at 7.
        Assert.Contains("schedule \"6\"", watched);

        string skipped = new GameRun { WatchAds = false }.Player(player).Save("LOTTERY_TIME", GameRun.Time(DateTime.Now)).Start(play);
        Assert.Contains("content \"广告未展示或跳过\"", skipped);
        Assert.Contains("schedule \"7\"", skipped);
    }

    // Over three hours after LAST_10KEY's time, one free spin skips the used-up slot, but not while another spin turns.
    [Fact]
    public void WheelBonusSpinIsGivenOnceAndNotDuringASpin()
    {
        // All ten spins are used, but LAST_10KEY is four hours old, past three. The script spins
        // with diamonds, clicks FreeBtn during that spin, closes, gets the bonus spin, closes, and
        // clicks again.
        string player = Player + ",\"TodayFreeLottery\":10,\"LastTaskTime\":\"" + GameRun.Day(DateTime.Now) + "\"";
        string free = "click " + Wheel + "/FreeBtn\n", close = "wait 6\nkey Escape\nwait 1\n";
        string output = new GameRun().Player(player).Save("LOTTERY_TIME", GameRun.Time(DateTime.Now)).Save("LAST_10KEY", GameRun.Time(DateTime.Now.AddHours(-4)))
            .Start(WheelBtn + "click " + Wheel + "/DiamondBtn\nwait 1\n" + free + close + free + close + free + "print SecPageCanvas");
        // Only the diamond spin's lvup comes before the first Escape, so the free click during it
        // did nothing. Two lvups in total means the bonus was used once and the last click was
        // refused.
        Assert.Single(Regex.Matches(output.Substring(0, output.IndexOf("> key Escape")), "effect lvup"));
        Assert.Equal(2, Regex.Matches(output, "effect lvup").Count);
        Assert.Contains("content \"该时段免费次数已用尽\"", output);
    }

    // The beach theme counts its own free spins: its limit, its ad cadence and the wheel button's red dot.
    [Fact]
    public void WheelOnTheBeachCountsTheBeachsOwnFreeSpins()
    {
        // UnlockCarLv 20 lets beachBtn open the beach. The script waits 7 s for the switch and
        // leaves the main TodayFreeLottery unset.
        string player = "\"Lv\":8,\"UnlockCarLv\":20,\"LastTaskTime\":\"" + GameRun.Day(DateTime.Now) + "\",\"BeachLastTaskTime\":\"" + GameRun.Day(DateTime.Now) + "\"";
        string play = "click " + Mid + "beachBtn\nwait 7\n" + WheelBtn + "click " + Wheel + "/FreeBtn\nprint SecPageCanvas\nwait 6\nprint Canvas/GameView/UI/Anchor_Bottom/wheelBtn";
        string used = new GameRun().Player(player + ",\"BeachTodayFreeLottery\":10").Save("LOTTERY_TIME", GameRun.Time(DateTime.Now)).Start(play);
        Assert.Contains("content \"该时段免费次数已用尽\"", used);
        // Only the last print is searched: with the beach's ten spins used, no red dot shows.
        Assert.DoesNotContain("wheelBtn\n  RedPoint", used.Substring(used.LastIndexOf("> print")));

        string third = new GameRun().Player(player + ",\"BeachTodayFreeLottery\":3").Save("LOTTERY_TIME", GameRun.Time(DateTime.Now)).Start(play);
        // Three beach spins trigger the ad cadence even though the main count is untouched.
        Assert.Contains("rewarded ad 'cj_video' watched", third);
    }

    [Fact]
    public void WheelSlotUsedUpRefusesFreeSpinsButTakesDiamondsAndRefillsNextSlot()
    {
        string player = Player + ",\"TodayFreeLottery\":10,\"LastTaskTime\":\"" + GameRun.Day(DateTime.Now) + "\"";
        string used = new GameRun().Player(player).Save("LOTTERY_TIME", GameRun.Time(DateTime.Now)).Start(WheelBtn
            + "click " + Wheel + "/FreeBtn\nprint SecPageCanvas\nclick " + Wheel + "/DiamondBtn\nwait 6\nprint Canvas/GameView/UI/Anchor_Top/diamond\n"
            + "print Canvas/GameView/UI/Anchor_Bottom/wheelBtn");
        Assert.Contains("content \"该时段免费次数已用尽\"", used);
        // A diamond spin still works when free spins are used up: 50 becomes 45, and its lvup
        // sound plays.
        Assert.Contains("diamond\n  num \"45\"", used);
        Assert.Contains("[Audio] effect lvup", used);
        Assert.DoesNotContain("wheelBtn\n  RedPoint", used);

        // The latest spin in the slot before this one (0-12, 12-18, 18-24), or yesterday's last slot.
        DateTime now = DateTime.Now;
        // A time in the previous slot refills the count. For example, at 14:00 this gives 11:00
        // today, at 20:00 17:00, and at 09:00 23:00 yesterday.
        DateTime earlier = now.Hour >= 18 ? now.Date.AddHours(17) : now.Hour >= 12 ? now.Date.AddHours(11) : now.Date.AddHours(-1);
        string refilled = new GameRun().Player(player).Save("LOTTERY_TIME", GameRun.Time(earlier)).Start(WheelBtn + "print " + Wheel + "/schedule\nwait 3\nprint Canvas/GameView/UI/Anchor_Bottom/wheelBtn");
        Assert.Contains("schedule \"10\"", refilled);
        // The new slot shows all ten spins again and the red dot returns.
        Assert.Contains("wheelBtn\n  RedPoint", refilled);
    }
}
