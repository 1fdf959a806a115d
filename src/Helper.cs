/*
 * Base class for a helper character. It holds the attributes passed to its constructor, a
 * PlayerPrefs key prefix set by subclasses, the helper's secretary tasks with their claim flags,
 * and a skin table. SecretaryRewardInfoInit builds mDic_Secretary from this helper's
 * HelperSystemData rows, then loads the stored claim flags and skins, or defaults. It copies those
 * flags onto tasks with the same key. GetReward marks a task claimed in both dictionaries and
 * writes both stored tables back. mPlayerfabKey must be set before SecretaryRewardInfoInit or
 * UsingSkipID is used, because every stored key is built from it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using DG.Tweening;
using System;

public class Helper
{
    public int ID;
    /// <summary>
    /// The prefix for the keys "_DATA", "_SKIP" and "USINGSKIP"; subclasses also store the
    /// secretary value under the bare prefix.
    /// </summary>
    protected string mPlayerfabKey;

    public Dictionary<int, Secretary> mDic_Secretary;
    protected Dictionary<int, GetSecretaryRewardInfo> mDic_GetSecretaryRewardInfo;
    public string Name { get; private set; }

    public int UnlockLV { get; private set; }

    public string Work { get; private set; }

    public bool IsUnlock { get; private set; }

    public int MakeMoneyNumber { get; private set; }

    public int CountMakeMoney { get; private set; }

    public int MaxNumber { get; private set; }


    public int UsingSkipID
    {
        get
        {
            // Defaults to 1, the id of the one skin that GetSkipData unlocks by default.
            return PlayerPrefsExtension.GetPlayerPrefsInt(mPlayerfabKey + "USINGSKIP", 1);
        }
        set
        {
            PlayerPrefsExtension.SetPlayerPrefsInt(mPlayerfabKey + "USINGSKIP", value);
        }
    }

    /// <summary>
    /// The base UpdateSecretary changes this only in memory; subclasses also save it and publish
    /// it.
    /// </summary>
    public int MSecretary { get; protected set; }


    /// <summary>
    /// Sets no key and loads nothing, and CountMakeMoney starts at 0, so subclasses set the key and
    /// then load data.
    /// </summary>
    public Helper(string name, int id, int lv, string work, int moneyNumber, int maxNumber)
    {
        Name = name;
        ID = id;
        UnlockLV = lv;
        Work = work;
        MakeMoneyNumber = moneyNumber;
        MaxNumber = maxNumber;
    }

    public virtual void InitSecretary()
    {

    }

    public virtual void UpdateSecretary(int value)
    {
        MSecretary += value;
    }

    public void CheckUnlock(int lv)//让助手根据lv去判断是否有解锁
    {
        // Unlocked when lv >= UnlockLV. With UnlockLV 5, lv 4 stays locked and lv 5 unlocks; every
        // call that finds the helper unlocked calls StartMakeMoney again.
        IsUnlock = lv < UnlockLV ? false : true;
        if (IsUnlock)
        {
            StartMakeMoney();
        }
    }

    public virtual void StartMakeMoney()
    {
        
    }

    void MakeMoney(int value)
    {
        // Capped at MaxNumber. For example, with a maximum of 100 and a count of 90, adding 20
        // gives 100.
        CountMakeMoney += value;
        if (CountMakeMoney > MaxNumber)
        {
            CountMakeMoney = MaxNumber;
        }
    }

    public int GetWorkReward()
    {
        // Hands out the accumulated amount once and resets it to 0, so a second call returns 0.
        int tmp = CountMakeMoney;
        CountMakeMoney = 0;
        return tmp;
    }

    public Dictionary<int, HelperPanel.PeopleSkip> mDic_SkipInfo { get; protected set; }

    public virtual void SecretaryRewardInfoInit()
    {
        Override_SecretaryRewardInfoInit();
    }

    void Override_SecretaryRewardInfoInit()
    {
        List<HelperSystemData.Attribute> helperData = HelperSystemData.Instance.GetData(ID);
        // The row count only sets the initial capacity.
        mDic_Secretary = new Dictionary<int, Secretary>(helperData.Count);

        foreach (HelperSystemData.Attribute value in helperData)
        {
            Secretary secretary = new Secretary();
            secretary.ID = value.ID;
            secretary.TargetValue = value.TargetValue;
            secretary.Type = value.Type;
            secretary.rewardNmber = value.rewardNmber;
            // Dictionary.Add throws on a repeated key, so row IDs must be unique within one
            // helper.
            mDic_Secretary.Add(secretary.ID, secretary);
        }

        mDic_GetSecretaryRewardInfo = GetSecretaryData();
        mDic_SkipInfo = GetSkipData();

        // Only stored entries whose key matches a task ID change its flag; other tasks keep the
        // value Secretary starts with.
        foreach (var kvPair in mDic_GetSecretaryRewardInfo)
        {
            if (mDic_Secretary.ContainsKey(kvPair.Key))
            {
                mDic_Secretary[kvPair.Key].IsGetReward = kvPair.Value.IsGetReward;
            }
        }
    }

    public void GetReward(int id)
    {
        // An unknown id is skipped in each dictionary, but both tables are still saved.
        if (mDic_GetSecretaryRewardInfo.ContainsKey(id))
            mDic_GetSecretaryRewardInfo[id].IsGetReward = true;
        if (mDic_Secretary.ContainsKey(id))
            mDic_Secretary[id].IsGetReward = true;
        SaveData();
    }

    protected Dictionary<int, GetSecretaryRewardInfo> GetSecretaryData()
    {
        string key = mPlayerfabKey + "_DATA";
        // A missing or empty stored string yields defaults that are not written until SaveData
        // runs.
        if (string.IsNullOrEmpty(PlayerPrefsExtension.GetPlayerPrefsString(key, null)))
        {
            Dictionary<int, GetSecretaryRewardInfo> dic = new Dictionary<int, GetSecretaryRewardInfo>();
            List<HelperSystemData.Attribute> helperData = HelperSystemData.Instance.GetData(ID);
            for (int i = 0; i < helperData.Count; i++)
            {
                // Default entries are keyed by position from 0 to n-1, not by the row's ID.
                dic.Add(i, new GetSecretaryRewardInfo()
                {
                    ID = i,
                    IsGetReward = false
                });
            }
            return dic;
        }
        Debug.Log(key + ":" + PlayerPrefsExtension.GetPlayerPrefsString(key, null));
        // Dictionaries go through the Serialization wrapper because JsonUtility cannot serialize a
        // Dictionary directly.
        return JsonUtility.FromJson<Serialization<int, GetSecretaryRewardInfo>>(PlayerPrefsExtension.GetPlayerPrefsString(key, null)).ToDictionary();
    }

    protected Dictionary<int, HelperPanel.PeopleSkip> GetSkipData()
    {
        string key = mPlayerfabKey + "_SKIP";
        if (string.IsNullOrEmpty(PlayerPrefsExtension.GetPlayerPrefsString(key, null)))
        {
            Dictionary<int, HelperPanel.PeopleSkip> dic = new Dictionary<int, HelperPanel.PeopleSkip>();
            // 默认皮肤 id:1
            dic.Add(1, new HelperPanel.PeopleSkip()
            {
                Sercretary = 0,
                IsUnlock = true,
                IsUsing = false
            });
            //2 → 100 皮肤ID
            dic.Add(2, new HelperPanel.PeopleSkip()
            {
                Sercretary = 100,
                IsUnlock = false,
                IsUsing = false
            });
            // 10000
            dic.Add(3, new HelperPanel.PeopleSkip()
            {
                Sercretary = 10000,
                IsUnlock = false,
                IsUsing = false
            });
            // Only skin 1 starts unlocked, and no default skin is marked as in use.
            return dic;
        }
        Debug.Log(key + ":" + PlayerPrefsExtension.GetPlayerPrefsString(key, null));
        return JsonUtility.FromJson<Serialization<int, HelperPanel.PeopleSkip>>(PlayerPrefsExtension.GetPlayerPrefsString(key, null)).ToDictionary();
    }

    void SaveData()
    {
        string key = mPlayerfabKey + "_DATA";

        if (string.IsNullOrEmpty(key)) return;
        // Without a loaded reward table nothing is written, not even the skin table.
        if (mDic_GetSecretaryRewardInfo == null) return;
        var result = JsonUtility.ToJson(new Serialization<int, GetSecretaryRewardInfo>(mDic_GetSecretaryRewardInfo));
        Debug.Log(key + ":" + result);
        PlayerPrefsExtension.SetPlayerPrefsString(key, result);

        // The skin table is written again with every reward save.
        var result1 = JsonUtility.ToJson(new Serialization<int, HelperPanel.PeopleSkip>(mDic_SkipInfo));
        string key1 = mPlayerfabKey + "_SKIP";
        Debug.Log("存储:" + key1 + ":" + result1);
        PlayerPrefsExtension.SetPlayerPrefsString(key1, result1);
    }
}
