/*
 * Loads a named JSON task table through ConfigDataManager and indexes its entries by ID. The
 * constructor does the load, so mDic_info is filled once construction ends.
 */
using OfflineGame;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 任务类数据
/// </summary>
public class TaskData
{
    private string mFileName;
    /// <param name="fileName">对应的游戏json的文件名</param>
    public TaskData(string fileName)
    {
        mFileName = fileName;
        GetBaseData();
    }
    /// <summary>
    /// One row of a task table; the reward amounts here are ints.
    /// </summary>
    public class TaskInfo
    {
        public int ID;
        public string Title;
        public int TaskType;
        public int TaskNumber;
        public int RewardType;
        public int RewardNumber;
        public int RewardType2;
        public int Rewardnumber2;
    }

    /// <summary>
    /// 列表的以ID为标准的数据
    /// </summary>
    public Dictionary<int, TaskInfo> mDic_info { get; private set; }


    private void GetBaseData()
    {
        List<TaskInfo> mList = Util.Singleton<ConfigDataManager>.Instance.LoadJson<TaskInfo>(mFileName);
        // Sized to the row count so the dictionary does not have to grow while filling.
        mDic_info = new Dictionary<int, TaskInfo>(mList.Count);
        foreach(var info in mList)
        {
            mDic_info.AddData(info.ID, info);
        }
    }
}
