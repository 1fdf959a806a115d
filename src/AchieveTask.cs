/*
 * Keeps one lazily created AchieveTask that reports the current target entry for four achievement
 * lines and counts car merges at milestone levels. Each getter pairs a list from mAchievedata with
 * that line's progress index, also taken from mAchievedata, and returns the entry at that index.
 * It returns null once the index reaches the list's end. MergeCar writes only to the user info
 * counters in UserBaseInfoControl and leaves mAchievedata unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchieveTask : IAchieveTask
{
    /// <summary>
    /// TaskType of the "AchieveTask" table rows (same numbers as TaskView's switch).
    /// </summary>
    public enum TaskType
    {
        Ads = 2,        //看广告次数
        MergeCar = 6,   //合成车次数
        LockCar = 7,    //解锁某级车次数
        Lv = 8,         //玩家等级
    }

    private static AchieveTask mInstance;
    public static AchieveTask Instance
    {
        get
        {
            // Created on the first read of Instance, with no lock, and reused after that.
            if (mInstance == null)
            {
                mInstance = new AchieveTask();
            }
            return mInstance;
        }
    }
    /// <summary>
    /// The single store that every getter below reads its list and its index from.
    /// </summary>
    public AchieveTaskData mAchievedata = new AchieveTaskData();

    public void Init()
    {

    }

    public List<List<TaskData.TaskInfo>> GetCountList()
    {
        return mAchievedata.CountList;
    }

    public TaskData.TaskInfo AchieveLv_GetTargetLv()
    {
        List<TaskData.TaskInfo> tmpList = mAchievedata.mList_LvInfo;
        // The index counts entries already passed, so it selects the next target to reach.
        int tmpIndex = mAchievedata.GetIndex_Lv();

        // Null once every entry has been claimed, for example index 5 in a list of 5.
        if (tmpIndex >= tmpList.Count)
        {
            return null;
        }
        return tmpList[tmpIndex];
    }

    public TaskData.TaskInfo Ads_GetTargetLv()
    {
        List<TaskData.TaskInfo> tmpList = mAchievedata.mList_ads;
        int tmpIndex = mAchievedata.GetIndex_Ads();

        // Same end-of-list rule as the level line: when the index is past the last entry, callers
        // get null.
        if (tmpIndex >= tmpList.Count)
        {
            return null;
        }
        return tmpList[tmpIndex];
    }
    public TaskData.TaskInfo MergeCar_GetTargetLv()
    {
        List<TaskData.TaskInfo> tmpList = mAchievedata.mList_MergeCarInfo;
        int tmpIndex = mAchievedata.GetIndex_MergeCar();

        if (tmpIndex >= tmpList.Count)
        {
            return null;
        }
        return tmpList[tmpIndex];
    }
    public TaskData.TaskInfo UnlockCar_GetTargetLV()
    {
        List<TaskData.TaskInfo> tmpList = mAchievedata.mList_UnlockCarInfo;
        int tmpIndex = mAchievedata.GetIndex_unlockCar();

        if (tmpIndex >= tmpList.Count)
        {
            return null;
        }
        return tmpList[tmpIndex];
    }

    /// <summary>
    /// Only exact multiples of ten from 10 to 90 change a counter. For example, Mergelv 30
    /// increments UnlockCar_30, while 35 or 100 falls to default and changes nothing.
    /// </summary>
    public void MergeCar(int Mergelv)
    {
        //合成当前的车，解锁轮子次数的要求决定着成就完成的数量
        switch (Mergelv)
        {
            case 10:
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.UnlockCar_10++;           
                break;
            case 20:
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.UnlockCar_20++;
                break;
            case 30:
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.UnlockCar_30++;
                break;
            case 40:
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.UnlockCar_40++;
                break;
            case 50:
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.UnlockCar_50++;
                break;
            case 60:
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.UnlockCar_60++;
                break;
            case 70:
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.UnlockCar_70++;
                break;
            case 80:
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.UnlockCar_80++;
                break;
            case 90:
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.UnlockCar_90++;
                break;
            default:
                break;
        }
    }
}
