/*
 * Holds today's daily-task state: a lazily built table of task definitions from the "DayTask"
 * config, today's progress record, and a claimed flag for each task. Progress and flags live in
 * player prefs under keys built from the current day, so a new day finds no data and starts fresh.
 * GetSchedule reads live counters from the user info control rather than the stored record.
 * ReceiveReward marks a task claimed and then saves the record.
 */
using OfflineGame;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 日常任务及奖励
/// </summary>
public class DayTask
{
	public class TaskInfo
	{
		public int ID;
		public string Title;
		public int TaskType;
		public int TaskNumber;
		public int RewardType;
		public string RewardNumber;
		public int RewardType2;
		public string Rewardnumber2;
	}


	#region 单例
	/// <summary>
	/// Created on first access of Instance; the constructor loads today's saved record.
	/// </summary>
	private static DayTask mInstance;
	public static DayTask Instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new DayTask();
			}
			return mInstance;
		}
	}
	#endregion

	/// <summary>
	/// 获取每日任务列表
	/// </summary>
	public DayTaskList GetDayTaskList { get { return mdata.mTaskList; } }

	/// <summary>
	/// Built on the first read of GetmDic_taskInof, not in the constructor.
	/// </summary>
	private Dictionary<int, TaskInfo> mDic_taskInfo;
	/// <summary>
	/// 获取内的任务数据
	/// </summary>
	public Dictionary<int, TaskInfo> GetmDic_taskInof
	{
		get
		{
			if (mDic_taskInfo == null)
			{
				GetFileData();
			}
			return mDic_taskInfo;
		}
	}


	private DayTaskData mdata;

    /// <summary>
    /// Cached on first use, so for the life of this instance the key keeps the day on which it was
    /// first read.
    /// </summary>
    private string mToday;
	/// <summary>
	/// 获取今日字段
	/// </summary>
	private string GetToday_key
	{
		get
		{
			if (mToday.IsNullOrEmpty())
			{
				mToday = "TASK_" + TimeExtension.GetToday();
			}
			return mToday;
		}
	}

	public DayTask()
	{
		GetData();
	}

	private void GetFileData()
	{
		List<TaskInfo> mList = Util.Singleton<ConfigDataManager>.Instance.LoadJson<TaskInfo>("DayTask");
		mDic_taskInfo = new Dictionary<int, TaskInfo>(mList.Count);
		foreach (var info in mList)
		{
			mDic_taskInfo.AddData(info.ID, info);
		}
	}

	private void GetData()
	{
		mdata = new DayTaskData();
		string data = PlayerPrefsExtension.GetPlayerPrefsString(GetToday_key);
		// No stored data for today, so start with a zeroed DayTaskList.
		if (data.IsNullOrEmpty())
		{
			mdata.mTaskList = new DayTaskList();
			return;
		}
		// Replaces the placeholder record with the stored one.
		mdata = JsonUtility.FromJson<DayTaskData>(data);

	}

	/// <summary>
	/// 是否领取指定id的奖励
	/// </summary>
	/// <param name="id"></param>
	/// <returns></returns>
	public bool IsReceiveReward(int id)
	{
		// Claimed flags are separate ints keyed by today's key, "_" and the id. A missing or 0
		// value means not claimed.
		if (PlayerPrefsExtension.GetPlayerPrefsInt($"{GetToday_key}_{id}") == 0)
		{
			return false;
		}
		return true;
	}


	/// <summary>
	/// 获取进度
	/// </summary>
	/// <param name="id"></param>
	/// <returns></returns>
	public int GetSchedule(int id)
	{
		int schedul = 0;
        // Ids 1 to 8 map to today's counters, and ids 3 and 4 both read TodayWatchAd. Any other id
        // yields 0.
        switch (id)
        {
            case 1:
                schedul = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayUnlockNewCar;
                break;
            case 2:
                schedul = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayFreeLottery;
                break;
            case 3:
                schedul = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayWatchAd;
                break;
            case 4:
                schedul = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayWatchAd;
                break;
            case 5:
                schedul = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayShopBuyCar;
                break;
            case 6:
                schedul = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayBallom;
                break;
            case 7:
                schedul = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayCoinCar;
                break;
            case 8:
                schedul = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayMergeCar;
                break;
        }
        return schedul;
	}
	/// <summary>
	/// 领取奖励,会保存数据
	/// </summary>
	/// <param name="id"></param>
	public void ReceiveReward(int id)
	{
		// The flag is stored as its own prefs entry because mdata does not hold claimed state.
		PlayerPrefsExtension.SetPlayerPrefsInt($"{GetToday_key}_{id}", 1);
		SaveData();
	}
	/// <summary>
	/// 保存数据
	/// </summary>
	public void SaveData()
	{
		if (mdata != null)
		{
			string data = JsonUtility.ToJson(mdata);
			PlayerPrefsExtension.SetPlayerPrefsString(GetToday_key, data);
		}
	}

}


/// <summary>
/// 每日任务数据
/// </summary>
[System.Serializable]
public class DayTaskData
{
	public DayTaskList mTaskList;
}



/// <summary>
/// 每日任务的列表数据
/// </summary>
[System.Serializable]
public class DayTaskList
{
	public int Lottory;
	public int VideAds;
	public int ShopBuyCar;
	public int GetBalloon;
	public int GetCoinCar;
	public int MergeCarNumber;
	public int UnlockNewCar;
}
