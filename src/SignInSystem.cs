/*
 * Loads a seven-day sign-in reward table from a JSON config and tracks the player's daily sign-in
 * progress in PlayerPrefs. The constructor fills a dictionary of reward rows. GetTodaySignIn reads
 * the stored day index and last sign-in time to decide which day is today and whether it is
 * already claimed. SaveSignInData advances and stores both after a successful claim. A separate
 * JSON blob under its own key holds ServerSignInData and is read or written on request.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

/// <summary>
/// 签到数据生成器.存到本地数据库
/// </summary>
public class SignInSystem
{
    /// <summary>
    /// 签到数据集
    /// </summary>
    public Dictionary<int, SignInData> mDic_SignIn;


    /// <summary>
    /// 签到数据库路径
    /// </summary>
    private string DataPah = "SignInData";

    //连续签到日志数据
    private ServerSignInData mSignInData = new ServerSignInData();

    public SignInSystem()
    {
        // Loading here fills mDic_SignIn as soon as the object exists, unless the path check in
        // GetData returns early and leaves it null.
        GetData();
    }

    /// <summary>
    /// 获取签到表数据并加到数组
    /// </summary>
    public void GetData()
    {
        if (DataPah.IsNullOrEmpty())
        {
            Debug.LogError("路径为空");
            return;
        }

        var mList = Util.Singleton<ConfigDataManager>.Instance.LoadJson<SignInData>(DataPah);

        // The dictionary is recreated on every call, so calling GetData again replaces the rows
        // rather than merging them.
        mDic_SignIn = new Dictionary<int, SignInData>(mList.Count);

        foreach (var item in mList)
        {
            // Rows are keyed by ID, and WealPanel compares these IDs with the day index, which
            // runs from 1 to 7.
            mDic_SignIn.AddData(item.ID, item);
        }

    }

    /// <summary>
    /// 获取今日签到信息
    /// </summary>
    public SignInInfo GetTodaySignIn()
    {
        //得到连接玩家今天第几天
        int mCheckInDay = PlayerPrefsExtension.GetPlayerPrefsInt("SIGNIN_LASTDAY", 0);

        //得到最后一次签到的时间
        string mLastTime = PlayerPrefsExtension.GetPlayerPrefsString("SIGNIN_LASTTime", null);

        // Today is unclaimed when no time is stored or when today's calendar date is later than
        // the stored one; the same date counts as claimed. A clock set back before the stored time
        // gives a negative day count and an earlier date, so that also counts as claimed.
        bool isHad = false;
        if (mLastTime.IsNullOrEmpty())
        {
            isHad = false;
        }
        else
        {
            DateTime mlasttime = mLastTime.StringToDateTime();

            DateTime today = DateTime.Now;

            //time1-time2 time1比time2大多少
            int days = (today - mlasttime).Days;
            if (days > 0 || today.Date > mlasttime.Date)
            {
                isHad = false;
            }
            else
            {
                isHad = true;
            }

        }
        // When unclaimed, the day shown is one past the stored day, wrapping 7 to 1: stored 7
        // gives 8 and then 1, and stored 0 on first use gives 1. It advances by one however many
        // days have passed. When already claimed, Index stays on the stored day, which is the slot
        // just claimed.
        if (!isHad)
        {
            mCheckInDay++;
            mCheckInDay = mCheckInDay == 8 ? 1 : mCheckInDay;
        }



        return new SignInInfo() { Index = mCheckInDay, HadSignIn = isHad };

    }

    /// <summary>
    /// 保存签到数据
    /// </summary>
    public void SaveSignInData()
    {
        string mDayKey = "SIGNIN_LASTDAY";
        // Uses the same increment and wrap as GetTodaySignIn, so after saving, GetTodaySignIn on
        // the same date returns this index with HadSignIn true.
        int index = PlayerPrefsExtension.GetPlayerPrefsInt(mDayKey, 0) + 1;
        index = index == 8 ? 1 : index;

        string mLastTimeKey = "SIGNIN_LASTTime";
        PlayerPrefsExtension.SetPlayerPrefsInt(mDayKey, index);
        // Written with DateTime.ToString in the current culture; GetTodaySignIn parses it back
        // with StringToDateTime, so both must agree on the format.
        PlayerPrefsExtension.SetPlayerPrefsString(mLastTimeKey, DateTime.Now.ToString());
    }

    /// <summary>
    /// 认真玩家签到记录
    /// </summary>
    void GetSignInLog()
    {
        
    }
    /// <summary>
    /// 获取连续签到日志数据
    /// </summary>
    public void GetSignInServerData()
    {
        string signInData = PlayerPrefsExtension.GetPlayerPrefsString("SERVERSIGNINDATA", null);
        // Replaces the in-memory log with whatever JSON is stored under SERVERSIGNINDATA.
        mSignInData = JsonUtility.FromJson<ServerSignInData>(signInData);
    }

    /// <summary>
    /// 设置连续签到日志数据
    /// </summary>
    public void SetSignInServerData()
    {
        // Serialises the current log with JsonUtility, which relies on the Serializable attribute
        // on ServerSignInData.
        string strTemp = JsonUtility.ToJson(mSignInData);
        PlayerPrefsExtension.SetPlayerPrefsString("SERVERSIGNINDATA", strTemp);
    }

    [Serializable]
    public class SignInData
    {
        public int ID;
        /// <summary>
        /// RewadType 2 is the only type WealPanel pays out, as red-packet coins. RewardNumber is a
        /// string that WealPanel parses as a double and also shows as label text.
        /// </summary>
        public int RewadType;
        public string RewardNumber;
    }

    public class SignInInfo
    {
        public int Index;
        public bool HadSignIn;
    }
    /// <summary>
    /// 连续签到日志数据
    /// </summary>
    [Serializable]
    public class ServerSignInData
    {
        public string LastSignInDay;
        public string NowTime;
        public string FristSignInDay;
    }


}
