/*
 * Loads a per-level table of reward and cost values from a text resource and keys each row by its
 * level. The table is parsed once, when the shared instance is first requested. Most getters read
 * the row for the player's current level, fetched from UserBaseInfoControl on every call; the
 * upgrade getter takes the level as an argument.
 */
using System.Collections.Generic;
using UnityEngine;

public class LvInfo
{
    public class Attribute
    {
        public int Lv;
        public double CashTruckCoin;
        public double CashTruckCountCoins;
        public double BoxCoin;
        public double UpGradeCoin;
        public double TaskCoin;
        public double InvestFruit;
        public double InvestSmall;
        public double InverstFootballTream;
        public double HelperCoin;
    }

    private static LvInfo mInstance;
    public static LvInfo Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new LvInfo();
            return mInstance;
        }
    }

    Dictionary<int, Attribute> mDic_LvInfo;

    public LvInfo()
    {
        ParseData();
    }

    public void Init()
    {
    }

    public void ParseData()
    {
        // Removes the brackets and braces and turns each "}," row boundary into "@", so the text
        // splits into one string per row. For example, "[{x:1,y:2},{x:3,y:4}]" becomes
        // "x:1,y:2@x:3,y:4".
        string[] datas = Resources.Load<TextAsset>("FileData/LvInfo").text.Replace("[", "").Replace("]", "").Replace("},", "@").Replace("{", "").Replace("}", "").Split('@');
        mDic_LvInfo = new Dictionary<int, Attribute>(datas.Length);
        for (int i = 0; i < datas.Length; i++)
        {
            string[] values = datas[i].Split(',');
            // Fields are read by position, not by key. The text after the first colon of the nth
            // comma-separated field goes to the nth member, so each row needs at least ten fields
            // in this order.
            Attribute data = new Attribute()
            {
                Lv = values[0].Split(':')[1].TryParseInt(),
                CashTruckCoin = values[1].Split(':')[1].TryParseDouble(),
                CashTruckCountCoins =values[2].Split(':')[1].TryParseDouble(),
                BoxCoin = values[3].Split(':')[1].TryParseDouble(),
                UpGradeCoin = values[4].Split(':')[1].TryParseDouble(),
                TaskCoin = values[5].Split(':')[1].TryParseDouble(),
                InvestFruit = values[6].Split(':')[1].TryParseDouble(),
                InvestSmall = values[7].Split(':')[1].TryParseDouble(),
                InverstFootballTream = values[8].Split(':')[1].TryParseDouble(),
                HelperCoin = values[9].Split(':')[1].TryParseDouble()
            };
            mDic_LvInfo.AddData(data.Lv, data);
        }
    }

    public double Get_CashTruckCoin()
    {
       // The Dictionary indexer throws KeyNotFoundException when the current level has no row in
       // the table.
       return mDic_LvInfo[GetLv].CashTruckCoin;
    }

    public double GetCashTruckCountCoins()
    {
        return mDic_LvInfo[GetLv].CashTruckCountCoins;

    }

    public double GetBoxCoin()
    {
        return mDic_LvInfo[GetLv].BoxCoin;
    }

    /// <summary>
    /// Unlike the other getters, this one uses the caller's level, so it can look up a level other
    /// than the current one.
    /// </summary>
    public  double GetUpGradeCoin(int lv)
    {
        return mDic_LvInfo[lv].UpGradeCoin;
    }

    public  double GetTaskCoin()
    {
        return mDic_LvInfo[GetLv].TaskCoin;

    }

    public double GetInvestFruit()
    {
        return mDic_LvInfo[GetLv].InvestFruit;

    }

    public double GetInvestSmall()
    {
        return mDic_LvInfo[GetLv].InvestSmall;

    }

    public  double GetInverstFootballTream()
    {
        return mDic_LvInfo[GetLv].InverstFootballTream;

    }

    public  double GetHelpCoin()
    {
        return mDic_LvInfo[GetLv].HelperCoin;

    }
    /// <summary>
    /// Not cached, so level changes show up in the next lookup.
    /// </summary>
    int GetLv
    {
        get
        {
            return UserBaseInfoControl.Instance.getLv();
        }
    }
}
