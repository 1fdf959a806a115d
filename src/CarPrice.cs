/*
 * Lazily created singleton that holds the car level table and how many times each level has been
 * bought. The constructor parses the CarLvAttribute text asset into a level-to-CarPriceInfo table.
 * It then loads purchase counts from PlayerPrefs JSON, or sets a count of 1 for levels 1 to 90.
 * GetCarPrice passes the count and level to ParseTable. UpdateBuyCarTime raises the count and
 * saves the whole table.
 */
using UnityEngine;
using System.Collections.Generic;
using Random = UnityEngine.Random;

//汽车的价格
public class CarPrice
{
    private static CarPrice mInstance;

    public static CarPrice Instacen
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new CarPrice();
            }

            return mInstance;
        }
    }

    private string mFileName = "CarLvAttribute";

    Dictionary<int, CarPriceInfo> mDic_carInfo;


    private CarPrice()
    {
        InitData();
        InitCarTable();
    }

    public void Init()
    {
    }

    void InitData()
    {
        if (mFileName.IsNullOrEmpty())
        {
            return;
        }

        var content = Resources.Load<TextAsset>("FileData/" + mFileName).text;
        if (content.IsNullOrEmpty())
        {
            Debug.LogError("数据为空");
            return;
        }

        // Square brackets and braces are removed, and each "}," becomes an '@' record separator.
        // Each record is split on ',' and every field keeps the text after its first ':'. Fields
        // are read by position: level, coins per second, coins per lap, speed, unlock reward. For
        // example, a:3,b:1.5,c:20,d:2,e:10 gives level 3 and 1.5 coins per second.
        content = content.Replace("[", "").Replace("]", "").Replace("{", "").Replace("},", "@").Replace("}", "");
        var content2 = content.Split('@');
        mDic_carInfo = new Dictionary<int, CarPriceInfo>(content2.Length);
        for (int i = 0; i < content2.Length; i++)
        {
            var carInfo = new CarPriceInfo();
            string[] content3 = content2[i].Split(',');
            carInfo.CarLv = content3[0].Split(':')[1].TryParseInt();
            carInfo.CoinBySeconds = content3[1].Split(':')[1].TryParseDouble();
            carInfo.CoinByCircle = content3[2].Split(':')[1].TryParseDouble();
            carInfo.Speed = content3[3].Split(':')[1].TryParseDouble();
            carInfo.UnlockReward = content3[4].Split(':')[1].TryParseInt();
            mDic_carInfo.AddData(carInfo.CarLv, carInfo);
        }

        System.GC.Collect();
    }

    public CarPriceInfo GetCarInfo(int carLv)
    {
        // The Dictionary indexer throws KeyNotFoundException for a level missing from the table.
        return mDic_carInfo[carLv];
    }


    private ParseTable mparseTable;

    private string GAME_BUYCARTIME_KEY = "GAME_BUYCARTIME";
    private Dictionary<int, int> mDic_CarBuyTime;

    private void InitCarTable()
    {
        mparseTable = new ParseTable();
        string msg = PlayerPrefsExtension.GetPlayerPrefsString(GAME_BUYCARTIME_KEY, null);
        if (msg.IsNullOrEmpty())
        {
            // With nothing saved, every level from 1 to 90 starts at a count of 1.
            mDic_CarBuyTime = new Dictionary<int, int>(90);
            for (int i = 1; i <= 90; i++)
            {
                mDic_CarBuyTime.AddData(i, 1);
            }
        }
        else
        {
            // Saved JSON replaces the whole table, so only levels present in it can be priced or
            // updated.
            mDic_CarBuyTime = JsonUtility.FromJson<Serialization<int, int>>(msg).ToDictionary();
        }
    }


    public double GetCarPrice(int carLv)
    {
        var buyTime = GetBuyCarTime(carLv);
        return mparseTable.GetCarPrise(buyTime, carLv);
    }

    /// <summary>
    /// For example, level 5 going from 1 to 2 makes the next GetCarPrice(5) use 2. The whole table
    /// is written back to PlayerPrefs on every purchase.
    /// </summary>
    public void UpdateBuyCarTime(int carLv)
    {
        var buyTimes = mDic_CarBuyTime[carLv];
        mDic_CarBuyTime[carLv] = buyTimes + 1;
        var msg = JsonUtility.ToJson(new Serialization<int, int>(mDic_CarBuyTime));
        PlayerPrefsExtension.SetPlayerPrefsString(GAME_BUYCARTIME_KEY, msg);
    }

    int GetBuyCarTime(int carlv)
    {
        return mDic_CarBuyTime[carlv];
    }
}

//汽车属性
[System.Serializable]
public class CarPriceInfo
{
    //汽车等级
    public int CarLv;

    //每秒金币
    public double CoinBySeconds;

    //每圈金币
    public double CoinByCircle;

    //速度
    public double Speed;

    //解锁奖励
    public int UnlockReward;
}
