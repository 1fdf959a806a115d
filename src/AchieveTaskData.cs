/*
 * Loads the "AchieveTask" task table and groups its entries by TaskType, one list per type. It
 * also keeps four saved counters, one for each achievement category. The constructor builds the
 * per-type lists first, then CountList, and last reads the counters from player prefs. Each Add_
 * method increments one counter and writes all four back together as JSON under a single key. The
 * GetIndex_ methods only read the in-memory values.
 */
using OfflineGame;
using System.Collections.Generic;
using UnityEngine;

public class AchieveTaskData
{
    private Dictionary<int, TaskData.TaskInfo> mDic_info;
    /// <summary>
    /// Filled by mAddData during construction. The key is TaskType and the value holds that type's
    /// entries in the table's enumeration order.
    /// </summary>
    private Dictionary<int, List<TaskData.TaskInfo>> mDic_InfoOnType = new Dictionary<int, List<TaskData.TaskInfo>>();
    /// <summary>
    /// Holds one entry per distinct TaskType, in the order the grouping dictionary enumerates them,
    /// so a position is not tied to a category.
    /// </summary>
    public List<List<TaskData.TaskInfo>> CountList;
    public List<TaskData.TaskInfo> mList_UnlockCarInfo;
	public List<TaskData.TaskInfo> mList_MergeCarInfo;
	public List<TaskData.TaskInfo> mList_LvInfo;
	public List<TaskData.TaskInfo> mList_ads;

    private GetRewardData mRewardData;
    /// <summary>
    /// A single prefs key that holds all four counters as one JSON object.
    /// </summary>
    private string GetRewardData_key = "ACHIEVETASK_GETREWARDDATA";



    /// <summary>
    /// Increments and saves at once, so the counter persists without any other save call.
    /// </summary>
    public void AddUnlockCar()
	{
        mRewardData.UnlockCarInfo_index++;
        SaveLocakData();
    }
	public int GetIndex_unlockCar()
    {
        return mRewardData.UnlockCarInfo_index;
    }
    public void Add_MergeCar()
    {
        mRewardData.MergeCarInfo_index++;
        SaveLocakData();
    }
    public int GetIndex_MergeCar()
    {
        return mRewardData.MergeCarInfo_index;
    }
    public void Add_LvInfo()
    {
        mRewardData.LvInfo_index++;
        SaveLocakData();
    }
    public int GetIndex_Lv()
    {
        return mRewardData.LvInfo_index;
    }
    public void Add_Ads()
    {
        mRewardData.ADS_index++;
        SaveLocakData();
    }
    public int GetIndex_Ads()
    {
        return mRewardData.ADS_index;
    }
   


    public AchieveTaskData()
	{
		TaskData data = new TaskData("AchieveTask");
        mDic_info = data.mDic_info;

        foreach(var item in mDic_info)
        {
            int type = item.Value.TaskType;
            mAddData(type, item.Value);
        }
        CountList = new List<List<TaskData.TaskInfo>>();
        foreach(var item in mDic_InfoOnType)
        {
            // Any TaskType other than Ads, MergeCar and LockCar takes the default branch. Each
            // such list is added to CountList, but mList_LvInfo keeps only the last one
            // enumerated.
            switch (item.Key)
            {
                case (int)AchieveTask.TaskType.Ads:
                    mList_ads = item.Value;
                    CountList.Add(mList_ads);
                    break;
                case (int)AchieveTask.TaskType.MergeCar:
					mList_MergeCarInfo = item.Value;
                    CountList.Add(mList_MergeCarInfo);
                    break;
				case (int)AchieveTask.TaskType.LockCar:
					mList_UnlockCarInfo = item.Value;
                    CountList.Add(mList_UnlockCarInfo);
                    break;
                default:
                    mList_LvInfo = item.Value;
                    CountList.Add(mList_LvInfo);
                    break;
            }
        }
		// Runs last, so the counters are loaded before any caller can reach the Add_ or GetIndex_
		// methods.
		LocalGetData();
    }
	#region 数据处理
    /// <summary>
    /// Appends info to the list for key, creating and registering that list the first time the key
    /// appears.
    /// </summary>
    private void mAddData(int key, TaskData.TaskInfo info)
    {
        List<TaskData.TaskInfo> mList;
        if (!mDic_InfoOnType.ContainsKey(key))
        {
            mList = new List<TaskData.TaskInfo>();
            mList.Add(info);
            mDic_InfoOnType.Add(key, mList);
            return;
        }
        mList = mDic_InfoOnType[key];
        mList.Add(info);
        mDic_InfoOnType[key] = mList;
    }

    #endregion
    /// <summary>
    /// Four counters serialized together with JsonUtility; each field is 0 in a new record.
    /// </summary>
    private class GetRewardData
    {
        public int UnlockCarInfo_index;
        public int MergeCarInfo_index;
        public int LvInfo_index;
        public int ADS_index;
    }



    private void LocalGetData()
    {
        string datastring = PlayerPrefsExtension.GetPlayerPrefsString(GetRewardData_key);
        GetRewardData rewarddata = JsonUtility.FromJson<GetRewardData>(datastring);
        // When nothing usable is stored, start from a fresh record, so all four counters read 0.
        if (rewarddata == null)
        {
            rewarddata = new GetRewardData();
        }
        mRewardData = rewarddata;

    }

    /// <summary>
    /// 每个等级的数据要自己保存对应的进度
    /// </summary>
    public void SaveLocakData()
    {
        // Nothing is written before LocalGetData has set the record.
        if (mRewardData != null)
        {
            var savedata = JsonUtility.ToJson(mRewardData);
            Debug.Log($"成就进度保存:{savedata}");
            PlayerPrefsExtension.SetPlayerPrefsString(GetRewardData_key, savedata);
        }
    }



}
