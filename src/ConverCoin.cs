/*
 * Tracks the exchange-coin balance and a saved log of coin grants, and opens the coin reward panel
 * that decides how much to credit. The balance is kept in the user info record through GetCoin's
 * setter. Each grant is stored under its Data string, and the whole log is written to PlayerPrefs
 * after every credit. The reward overloads give ConvertCoinGetPanel a callback and then push the
 * panel; the balance only changes once the panel reports a code. Reward tiers loaded at
 * construction set the random range for ad rewards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConverCoin
{
    private static ConverCoin mInstace;
    public static ConverCoin Instace
    {
        get
        {
            if (mInstace == null)
            {
                mInstace = new ConverCoin();
            }
            return mInstace;
        }
    }

    public Dictionary<string, ConverCoinInfo> mDic = new Dictionary<string, ConverCoinInfo>();
    private double Coin;

    private Dictionary<int, RedTotal> mDic_RedTotal;
    private List<RedTotal> mList_RedTotal;

    /// <summary>
    /// GetData must run first so the saved log and reward tiers exist. The balance is then read
    /// from user info and published to Sender.ConverCoin.
    /// </summary>
    public ConverCoin()
    {
        GetData();
        Coin = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.ConverCoin;
        Sender.ConverCoin.Value = GetCoin;
    }

    public void Init()
    { }

    #region//金币获取显示处理
    
    /// <summary>
    /// 金币处理
    /// </summary>
    /// <param name="info"></param>
    public void UpdateCoins(ConverCoinInfo info)
    {
        // Goes through the GetCoin setter, so the user info record changes together with the
        // field.
        GetCoin += info.number;
        mDic.AddData(info.Data, info);
        SaveData();
    }

    public double GetCoin
    {
        get
        {
            return Coin;
        }
        // Private, so every change passes through here and the user info balance stays equal to
        // Coin.
        private set
        {
            Coin = value;
            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.ConverCoin = Coin;
        }
    }
    public float GetCoin_true
    {
        get
        {
            // Divides by 10000 for display: a stored 25000 gives 2.5.
            return (float)(GetCoin / 10000d);
        }
    }

    /// <summary>
    /// 民工假涨处理
    /// </summary>
    [Obsolete("放弃", true)]
    public void UpdateCoins(ConvertCoinGetPanel.ButtonType buttonType, ConvertCoinGetPanel.ShowType showType, ConverCoinInfo info, bool isBanClose = false)
    {
        ConvertCoinGetPanel.SetInfo(showType, buttonType, info, (n) =>
        {
            if (n == 0)//没领取
            {
                return;
            }
            if (n == 1)
            {
                GetCoin += info.number;
                mDic.AddData(info.Data, info);
                SaveData();
                ControlsBase<PopDialogControl>.Instance.popTipsView(string.Format("奖励兑换币:{0}", info.number));
                return;
            }
            if (n == 2) //领取
            {
                GetCoin += info.number * 2;
                mDic.AddData(info.Data, info);
                SaveData();
                ControlsBase<PopDialogControl>.Instance.popTipsView(string.Format("奖励兑换币:{0}", info.number*2));
            }
        }, isBanClose);
        UIPanelManager.Instance.PushPanel(PanelType.ConvertCoinGetPanel);
    }

    /// <summary>
    /// 广告假涨
    /// </summary>
    [Obsolete("放弃", true)]
    public void UpdateCoins(ConvertCoinGetPanel.ButtonType buttonType, ConvertCoinGetPanel.ShowType showType, int ADAddCoins, ConverCoinInfo info, Action<bool> callback, bool isBanClose = false)
    {
        ConvertCoinGetPanel.SetInfo(showType, buttonType, info, ADAddCoins, (n) =>
           {
               if (n == 0)//没领取
                {
                   callback(false);
                   return;
               }
               if (n == 1)//直接领取
                {
                   GetCoin += info.number;
                   mDic.AddData(info.Data, info);
                   SaveData();
                   ControlsBase<PopDialogControl>.Instance.popTipsView(string.Format("奖励兑换币:{0}", info.number));
                   callback(true);
                   return;
               }
               if (n == 2)//翻倍领取
                {
                   GetCoin += info.number * 2;
                   mDic.AddData(info.Data, info);
                   SaveData();
                   ControlsBase<PopDialogControl>.Instance.popTipsView(string.Format("奖励兑换币:{0}", info.number * 2));
                   callback(true);
                   return;
               }

               if (n == 4)//广告领取
                {
                   info.number += ADAddCoins;
                   GetCoin += info.number;
                   mDic.AddData(info.Data, info);
                   SaveData();
                   ControlsBase<PopDialogControl>.Instance.popTipsView(string.Format("奖励兑换币:{0}", info.number));
                   callback(true);
               }
           }, isBanClose);
        UIPanelManager.Instance.PushPanel(PanelType.ConvertCoinGetPanel);
    }

    //广告随机红包雨
    public void UpdateCoins(ConvertCoinGetPanel.ButtonType buttontype,ConvertCoinGetPanel.ShowType showType,PanelType type, ConverCoinInfo info, Action<bool> callback, bool isBanClise = false)
    {
        // With no argument, the tier is chosen from the current balance.
        Range range = GetRedValue();
        // The int overload of Random.Range excludes Max, so value lies from Min to Max minus 1.
        int value = UnityEngine.Random.Range(range.Min, range.Max);
        // For ButtonType.Two the drawn amount replaces info.number before the panel shows it.
        if (buttontype == ConvertCoinGetPanel.ButtonType.Two)
        {
            info.number = value;
        }

        ConvertCoinGetPanel.SetInfo(showType,buttontype,type, info, value, (n) =>
         {
             switch (n)
             {
                 case 0:
                     {
                         callback(false);
                         break;
                     }
                 case 1:
                     {
                         // The callback runs before the credit, so a callback that reads GetCoin
                         // sees the old balance.
                         callback(true); 
                         GetCoin += info.number;
                         mDic.AddData(info.Data, info);
                         SaveData();
                         ControlsBase<PopDialogControl>.Instance.popTipsView(string.Format("奖励兑换币:{0}", info.number));
                         break;
                     }
                 case 4:
                     {
                         callback(true); 
                         // Code 4 credits the drawn value, whatever info.number held before.
                         info.number = value;
                         GetCoin += info.number;
                         mDic.AddData(info.Data, info);
                         SaveData();
                         ControlsBase<PopDialogControl>.Instance.popTipsView(string.Format("奖励兑换币:{0}", info.number));
                         break;
                     }
             }
         }, isBanClise);
        UIPanelManager.Instance.PushPanel(PanelType.ConvertCoinGetPanel);
    }

    /// <summary>
    /// 普通真涨处理
    /// </summary>
    public void UpdateCoins(ConvertCoinGetPanel.ButtonType buttonType, ConvertCoinGetPanel.ShowType showType, ConverCoinInfo info, Action<bool> callback,bool isBanClose = false)
    {
        ConvertCoinGetPanel.SetInfo(showType,buttonType, info, (n) =>
        {
            // The caller gets true for every code except 0, before any balance change.
            callback(n == 0 ? false : true);
            if (n == 0)//没领取
            {
                return;
            }
            if (n == 1)
            {
                GetCoin += info.number;
                mDic.AddData(info.Data, info);
                SaveData();
                ControlsBase<PopDialogControl>.Instance.popTipsView(string.Format("奖励兑换币:{0}", info.number));
                return;
            }
            if (n == 2) //领取
            {
                GetCoin += info.number * 2;
                mDic.AddData(info.Data, info);
                SaveData();
                ControlsBase<PopDialogControl>.Instance.popTipsView(string.Format("奖励兑换币:{0}", info.number * 2));
            }
        }, isBanClose);
        UIPanelManager.Instance.PushPanel(PanelType.ConvertCoinGetPanel);
    }
    #endregion

    /// <summary>
    /// 其他
    /// </summary>
    private void GetData()
    {
        string data = PlayerPrefsExtension.GetPlayerPrefsString("CONVERCOIN");
        if (data.IsNullOrEmpty())
        {
            mDic = new Dictionary<string, ConverCoinInfo>(10);
        }
        else
        {
            // JsonUtility cannot serialize a Dictionary directly, so the Serialization wrapper
            // carries it both ways.
            mDic = JsonUtility.FromJson<Serialization<string, ConverCoinInfo>>(data).ToDictionary();
        }
        InitRedTotal();
    }

    private void SaveData()
    {
        // Runs on every credit: it plays the coin animation, then rewrites the whole log under the
        // same key.
        Coins_Flower.Instance.PlayConvertCoinAni();
        var data = JsonUtility.ToJson(new Serialization<string, ConverCoinInfo>(mDic));
        PlayerPrefsExtension.SetPlayerPrefsString("CONVERCOIN", data);
    }

    private void InitRedTotal()
    {
        mList_RedTotal = Util.Singleton<ConfigDataManager>.Instance.LoadJson<RedTotal>("RedTotal");
        mDic_RedTotal = new Dictionary<int, RedTotal>(mList_RedTotal.Count);
        foreach (var item in mList_RedTotal)
        {
            // Dictionary.Add throws on a repeated redTotal, so tier thresholds must be unique.
            mDic_RedTotal.Add(item.redTotal, item);
        }
    }

    public Range GetRedValue(int coins = -1)
    {
        double coin = ConverCoin.Instace.GetCoin;

        // Only a positive coins argument replaces the balance; the default of -1, or 0, keeps
        // GetCoin.
        if (coins > 0)
        {
            coin = coins;
        }

        int value = mList_RedTotal.Count - 1;
        // Picks the first tier whose threshold is above coin, so list order matters. Example: with
        // thresholds 1000, 5000 and 20000, a coin of 3000 gives index 1. If no threshold is above
        // coin, the last tier is used, so the list must hold at least one tier.
        for (int i = 0; i < mList_RedTotal.Count; i++)
        {
            if (coin < mList_RedTotal[i].redTotal)
            {
                value = i;
                break;
            }
        }
        
        RedTotal red = mList_RedTotal[value];


        return new Range() { Max = red.max, Min = red.min };

    }

    [Serializable]
    public class ConverCoinInfo
    {
        /// <summary>
        /// Set when the object is created and used as the log key, so two grants whose timestamps
        /// format to the same text share one key.
        /// </summary>
        public string Data = DateTime.Now.ToString();
        public string Describe;
        public double number;
    }

    [SerializeField]
    public class RedTotal
    {
        public int redTotal { get; set; }
        public int min { get; set; }
        public int max { get; set; }
    }

    public class Range
    {
        /// <summary>
        /// Bounds for the int overload of UnityEngine.Random.Range, where Max is exclusive.
        /// </summary>
        public int Max;
        public int Min;
    }
}
