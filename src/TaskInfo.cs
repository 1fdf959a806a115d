/*
 * Drives a red-dot icon that appears when any daily task or achievement has a reward ready to
 * claim. After a one-second delay, a poll runs once per second and recomputes both flags through
 * the static checks. Below player level 4 it hides the icon; otherwise it shows the icon if either
 * flag is set. The daily check reads task definitions and progress from DayTask. The achievement
 * check takes the current target of each of four categories from AchieveTask and compares it with
 * the matching counter on the user info.
 */
using OfflineGame;
using System;
using UniRx;
using UnityEngine;

public class TaskInfo : MonoBehaviour
{
	/// <summary>
	/// Refreshed by every poll, including polls where the level gate keeps the icon hidden.
	/// </summary>
	public bool AcheiveBool { get; private set; }
	public bool DayBool { get; private set; }
	public Transform mIcon;
	private void Start()
	{
		// The first poll is delayed by one second; both the timer and the interval end when this
		// object is destroyed.
		Observable
			.Timer(TimeSpan.FromSeconds(1))
			.Subscribe(_ =>
			{
				Observable
				.Interval(TimeSpan.FromSeconds(1))
				.Subscribe(_1 =>
				{
					AcheiveBool = AchieveTaskView();
					DayBool = CheckDayTask();

					// The flags are computed before this gate, so they stay current even while the
					// icon is hidden.
					if (ControlsBase<UserBaseInfoControl>.Instance.getLv() < 4)
					{
						mIcon.HideCanvasGroup();
                        return;
					}

					if (AcheiveBool || DayBool)
					{
						mIcon.ShowCanvasGroup();
					}
					else
					{
						mIcon.HideCanvasGroup();
					}
				}).AddTo(this);

			}).AddTo(this);
	}


	/// <summary>
	/// 检测是否已经有奖励可以领取
	/// </summary>
	/// <returns></returns>
    public static bool CheckDayTask()
    {
        bool show = false;
        // Stops at the first claimable task, so later entries are not visited.
        foreach (var item in DayTask.Instance.GetmDic_taskInof)
        {
            var info = item.Value;
            double countCoin = LvInfo.Instance.GetTaskCoin();
            // Rewrites RewardNumber on the TaskInfo objects held by DayTask, so the displayed
            // amount follows the current task coin. Ids 3 and 8 get that coin, and ids 1 and 5 get
            // twice that coin.
            if (info.RewardType == 1)
            {
                if (info.ID == 3 || info.ID == 8)
                {

                    info.RewardNumber =ViewBase<GameView>.Instance.GoldConversion(countCoin);

                }
                else if (info.ID == 1 || info.ID == 5)
                {
                    countCoin *= 2;
                    info.RewardNumber = ViewBase<GameView>.Instance.GoldConversion(countCoin);

                }
            }




            int schedule = DayTask.Instance.GetSchedule(info.ID);
            int targetNumber = info.TaskNumber; 
            // Example: TaskNumber 3 and a schedule of 3 with no claimed flag make the method
            // return true.
            if (schedule >= targetNumber)
            {
                bool receiveReward = DayTask.Instance.IsReceiveReward(info.ID);
                if (!receiveReward)//没有领取过
                {
                    show = true;
                }
            }
            if (show)
            {
                break;
            }
        }
        return show;

    }
    /// <summary>
    /// 检测是否有成就可以领取
    /// </summary>
    /// <returns></returns>
    public static bool AchieveTaskView()
    {
        bool show = false;
        // Checks the unlock-car, merge-car, ads and level targets in that order. A null target
        // means that category has nothing to check.
        for (int i = 0; i < 4; i++)
        {
            TaskData.TaskInfo info;

            if (i == 0)
            {
                info = AchieveTask.Instance.UnlockCar_GetTargetLV();

            }
            else if (i == 1)
            {
                info = AchieveTask.Instance.MergeCar_GetTargetLv();

            }
            else if (i == 2)
            {
                info = AchieveTask.Instance.Ads_GetTargetLv();
            }
            else
            {
                info = AchieveTask.Instance.AchieveLv_GetTargetLv();
            }
            if (info == null)
            {
                continue;
            }
            //传递数值回来
            int number = 0;
            switch (info.TaskType)
            {
                case (int)AchieveTask.TaskType.Ads:
                    number = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CountAds;
                    break;
                case (int)AchieveTask.TaskType.MergeCar:
                    number = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CountMergeCar;
                    break;
                case (int)AchieveTask.TaskType.Lv:
                    number = ControlsBase<UserBaseInfoControl>.Instance.getLv();
                    break;
                case (int)AchieveTask.TaskType.LockCar:
                    UserInfo userInfo = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo;
                    // The "10" case excludes titles containing "100", which would otherwise match
                    // it. A "100" title skips every earlier branch and reads UnlockCar_100. A
                    // title that matches none leaves number at 0.
                    if (info.Title.Contains("10") && !info.Title.Contains("100"))
                    {
                        number = userInfo.UnlockCar_10;
                    }
                    else if (info.Title.Contains("20"))
                    {
                        number = userInfo.UnlockCar_20;
                    }
                    else if (info.Title.Contains("30"))
                    {
                        number = userInfo.UnlockCar_30;
                    }
                    else if (info.Title.Contains("40"))
                    {
                        number = userInfo.UnlockCar_40;
                    }
                    else if (info.Title.Contains("50"))
                    {
                        number = userInfo.UnlockCar_50;
                    }
                    else if (info.Title.Contains("60"))
                    {
                        number = userInfo.UnlockCar_60;
                    }
                    else if (info.Title.Contains("70"))
                    {
                        number = userInfo.UnlockCar_70;
                    }
                    else if (info.Title.Contains("80"))
                    {
                        number = userInfo.UnlockCar_80;
                    }
                    else if (info.Title.Contains("90"))
                    {
                        number = userInfo.UnlockCar_90;
                    }
                    else if (info.Title.Contains("100"))
                    {
                        number = userInfo.UnlockCar_100;
                    }
                    break;
            }
            // show is recomputed for each category, and the loop stops at the first category whose
            // counter has reached its target.
            if (number >= info.TaskNumber)
            {
                show = true;
            }
            else
            {
                show = false;
            }


            if (show)
            {
                break;
            }
        }
        return show;
    }
}
