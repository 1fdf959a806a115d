/*
 * Loads the online reward table from the "OnLineReward" config into mDic, keyed by ID. It then
 * overlays today's claim flags from a PlayerPrefs string keyed by today's date text plus
 * "ONLINEREWARD". SaveData writes the flags back in the same dash-joined form; for example, three
 * entries with only the first claimed give "1-0-0".
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class OnLineFCT
{
    public Dictionary<int, OnLineData> mDic;
    [Serializable]
    public class OnLineData
    {
        public int ID;
        public int TargetTime;
        public int RewardNumber;
        public int TodayAchieve;//今日是否领取
    }

    public OnLineFCT()
    {
        GetRewardData();
    }

    public int GetTime()
    {
        // Just returns ReckonTime.GetRunTime; nothing here changes it.
        return ReckonTime.GetRunTime;
    }

    void GetRewardData()
    {
        mDic = new Dictionary<int, OnLineData>();
        List<OnLineData> tmpDataList = Util.Singleton<ConfigDataManager>.Instance.LoadJson<OnLineData>("OnLineReward");
        foreach (OnLineData value in tmpDataList)
        {
            mDic.AddData(value.ID, value);
        }

        // The key includes today's date, so a new day finds no stored flags and keeps the config
        // values.
        string str = PlayerPrefsExtension.GetPlayerPrefsString(TimeExtension.GetToday() + "ONLINEREWARD", null);
        if (!string.IsNullOrEmpty(str))
        {
            string[] array = str.Split('-');
            for (int i = 0; i < array.Length; i++)
            {
                // Part i maps to ID i+1, so the stored parts assume IDs 1 to n. A part with no
                // matching ID throws KeyNotFoundException.
                int index = i + 1;
                mDic[index].TodayAchieve = array[i].TryParseInt();
            }
        }
    }

    public void SaveData()
    {
        string str = null;
        foreach (var kvPair in mDic)
        {
            if (string.IsNullOrEmpty(str))
            {
                // str starts as null; appending the first flag gives just that number's text, and
                // later flags get a leading dash.
                str += kvPair.Value.TodayAchieve;
            }
            else
            {
                str += "-" + kvPair.Value.TodayAchieve;
            }
        }
        PlayerPrefsExtension.SetPlayerPrefsString(TimeExtension.GetToday() + "ONLINEREWARD", str);
    }
}
