/*
 * Manages surprise gift boxes on the car-park spots. Reward methods queue pending gifts, and a
 * one-second timer in AutoCreatGift drops them as boxes onto free spots. An opened box turns into
 * a car, a coin pickup or an exchange-coin pickup. Each placed box or pickup has a record in
 * mDic_GiftInfo keyed by its spot name. Save writes that dictionary, the main pending queue and
 * the claimed reward levels to PlayerPrefs after changes, so Init can rebuild them. Init must run
 * first: it loads the data, finds the spots that CreatGift and CreatItem use, and starts the level
 * listener.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using UnityEngine.Events;

public class GiftContral : IGiftLogic
{

    private static GiftContral mInstance;
    public static GiftContral Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new GiftContral();
            }
            return mInstance;
        }
    }

    /// <summary>
    /// Seconds that AutoCreatGift counts between timed gifts taken from mWillGiftList.
    /// </summary>
    private int CreatGiftDisTime = 15;
    private int GiftOpenLv = 3;
    [Serializable]
    protected class GiftInfo
    {
        public string ParkName;
        public string ItemName;
        public double Number;
        public bool IsBox;
    }
    [Serializable]
    protected class GiftData
    {
        public string mList;
        public string mDIc;
        public string mRewardLvList;
    }
    int mWillCreatGiftNumber;
    /// <summary>
    /// Pending gifts from level and offline rewards, served from the front; Save persists this
    /// list.
    /// </summary>
    List<GiftInfo> mWillGiftList=new List<GiftInfo>(30);
    /// <summary>
    /// Pending gifts from Reward_4_Car and Reward_n_Car. They are served before mWillGiftList, and
    /// Save does not write them, so they last only for the current run.
    /// </summary>
    List<GiftInfo> mWillGiftList2 = new List<GiftInfo>(5);
    void AddWillGift(GiftInfo info)
    {
        mWillGiftList.Add(info);
    }
    GiftInfo GetWillGiftInfo()
    {
        GiftInfo info;
        // Serves the second queue first. If both queues are empty, mWillGiftList[0] throws, so
        // callers must check a count first; AutoCreatGift does so before every CreatGift call.
        if (mWillGiftList2.Count > 0)
        {
            info=mWillGiftList2[0];
            // Remove matches by reference, and info is the front entry, so this drops exactly the
            // item just read.
            mWillGiftList2.Remove(info);
        }
        else
        {
            info = mWillGiftList[0];
            mWillGiftList.Remove(info);
        }
       
        return info;
    }

    /// <summary>
    /// Counts toward the next timed gift; it only advances while mWillGiftList has items and no
    /// retry is pending.
    /// </summary>
    int CountTime = 0;

    /// <summary>
    /// 游戏打开时候初始化
    /// </summary>
    public void Init()
    {
        InitData();
        //计算离线产生多少个
        DateTime predata = LastCreatGiftTime;
        DateTime current = DateTime.Now;
        // Offline time is measured from the last saved creation time; over 24 hours adds a full
        // level reward, and over 20 minutes adds 10 car gifts.
        int seconds = (current - predata).GetCountSeconds();
        if (seconds > 24 * 60 * 60)
        {
            Reward_OffLine_24Hour();
        }
        else if (seconds > 20 * 60)
        {
            Reward_OffLine_20Minute();
        }
        // The setter ignores the assigned value and stores the current time, so this marks now as
        // the last creation time; the next launch measures offline time from here.
        LastCreatGiftTime = default;
        Debug.Log("离线礼包多少个:" + mWillCreatGiftNumber);

        // Spot lookup runs once per instance, and later Init calls reuse the list. Each child of
        // CarPark is one spot, and its name is the key for gift records.
        if ( mCarParkList == null)
        {
            mCarPark = GameObject.Find("Canvas").transform.Find("GameView/GameView/CarPark");
            mCarParkList = new List<Transform>(mCarPark.childCount);
            for (int i = 0; i < mCarPark.childCount; i++)
                mCarParkList.Add(mCarPark.GetChild(i));
            mGiftPrefab = ResourcesLoad.Load<GameObject>("Prefab/Gift/Gift");
        }
        // Rebuilds every saved box or opened pickup on its spot before new gifts start arriving.
        foreach (KeyValuePair<string,GiftInfo> temp in mDic_GiftInfo)
        {
            CreatItem(temp.Value);
        }


        AutoCreatGift();
        ListenerThreeLv();
    }

    void AutoCreatGift()
    {
        // Each tick does one of three things. With items in mWillGiftList2 it places one right
        // away and skips the timed path, so these arrive one per second. With DelayCreat set it
        // retries every second. Otherwise it counts to CreatGiftDisTime and tries once. Example:
        // with ten queued items and free spots, a box appears every 15 seconds; if the lot is full
        // at second 15, DelayCreat turns on and the next spot to free up gets a box within a
        // second.
        Observable.Interval(TimeSpan.FromSeconds(1))
            .Subscribe(_ =>
            {
                //产生离线的
                if (mWillGiftList2.Count > 0)
                {

                    // The full-or-not result is ignored here; a full lot simply tries again on the
                    // next tick, since the queue is still non-empty.
                    CreatGift((bool callback) => { });
                    return;
                }

                //产生定时的
                if (mWillGiftList.Count > 0)
                {
                    //如果上一个没产生出来，就一直产生
                    if (DelayCreat)
                    {
                        CreatGift((bool callback) =>
                        {
                            // False means a box was placed, so normal counting resumes.
                            if (!callback)
                            {
                                DelayCreat = false;
                            }
                        });
                    }
                    else
                    {

                        CountTime++;
                        if (CountTime >= CreatGiftDisTime)
                        {
                            CountTime = 0;
                            CreatGift((bool callback) =>
                            {
                                if (callback)
                                {
                                    DelayCreat = true;

                                }
                            });
                        }

                    }
                }
            });

        // Names that CheckParkIsHaveObject treats as occupying a spot; until these are added, that
        // check finds nothing.
        CheckStr.Add(GiftStr);
        CheckStr.Add(CoinStr);
        CheckStr.Add(ConvertCoinStr);
    }

    /// <summary>
    /// 每运行一次产生一次
    /// </summary>
    protected void CreatGift(Action<bool> callback)
    {
        // Stays true unless a free spot is found. The callback receives it, so true means the lot
        // is full and no pending item was taken.
        bool IsFull = true;

        //寻找空余停车位置
        foreach (Transform item in mCarParkList)
        {
            // A spot holding a car is skipped. The first spot with no car, box or pickup gets the
            // box, and the loop stops there.
            if (item.Find(CarStr) != null)
            {
                continue;
            }
            else
            {
                if (!CheckParkIsHaveObject(item))
                {
                    GiftInfo info;
                    // The item is dequeued only after a spot is known, so a full lot leaves both
                    // queues unchanged.
                    info = GetWillGiftInfo();
                    LastCreatGiftTime = default;
                    GameObject obj = GameObject.Instantiate(mGiftPrefab, new Vector3(0, 100), Quaternion.identity, item);
                    // Zero-duration tweens place the box at x 0, y 1000 above the spot; it then
                    // drops to y 30 over half a second.
                    obj.transform.DOLocalMoveY(1000, 0);
                    obj.transform.DOLocalMoveX(0, 0);
                    obj.transform.DOLocalMoveY(30, 0.5f);
                    obj.transform.GetImage().raycastTarget = true;
                    Transform mtra = item;
                    // Stored with IsBox true, so a restart rebuilds the closed box on this spot.
                    AddGift(mtra.name, info.ItemName, info.Number, true);
                    // On opening, the spot becomes the queued item. CreatCar removes the spot's
                    // record, while the coin methods turn it into a pickup record.
                    obj.GetComponent<Gift>().SetDelete(() =>
                    {
                        if (info.ItemName == CarStr)
                        {
                            CreatCar(mtra);
                        }
                        else if (info.ItemName == CoinStr)
                        {
                            CreatCoin(mtra);
                        }
                        else if (info.ItemName == ConvertCoinStr)
                        {
                            CreatConvertCoin(mtra);
                        }
                    });

                    IsFull = false;
                    break;
                }
            }
        }
        callback(IsFull);
    }

    void CreatItem(GiftInfo info)
    {
        // Rebuilds one saved record during Init. A closed box is placed at y 20 at once, with no
        // drop, and opens into its item just like a new one.
        if (info.IsBox)
        {
            Transform trans = mCarPark.transform.Find(info.ParkName);
            GameObject obj = GameObject.Instantiate(mGiftPrefab, trans, false);
            obj.transform.DOLocalMoveY(20, 0);
            obj.transform.GetImage().raycastTarget = true;
            obj.GetComponent<Gift>().SetDelete(() =>
            {
                if (info.ItemName == CoinStr)
                {
                    CreatCoin(trans);
                }
                else if (info.ItemName == ConvertCoinStr)
                {
                    CreatConvertCoin(trans);
                }
                else if (info.ItemName == CarStr)
                    CreatCar(trans);
            });
        }
        else
        {
            // Cars are not rebuilt here; CreatCar removes the record once the car is placed. An
            // item still on its spot (Init runs again on a theme switch) is not built twice.
            Transform trans = mCarPark.transform.Find(info.ParkName);
            if (trans.Find(info.ItemName)) return;
            if (info.ItemName == CoinStr)
            {
                CreatCoin(trans);
            }
            else if (info.ItemName == ConvertCoinStr)
            {
                CreatConvertCoin(trans, info.Number);
            }
        }
    }

    void CreatCar(Transform mTrans, int carLv = 0)
    {
        int lv;

        // A carLv of 0 picks a random level; any other value is used as given.
        if (carLv == 0)
        {
            int mMinCarLv = UserBaseInfoControl.Instance.getUnlockCarLv() / 3;
            int mMaxCarLv = UserBaseInfoControl.Instance.getUnlockCarLv() / 2;
            // Both branches replace the values computed just above. The ThemeObject.新手主题 theme
            // uses getUnlockCarLv, and any other theme uses the beach unlock level.
            if (UserBaseInfoControl.Instance.getThemeId() == (int)ThemeObject.新手主题)
            {
                mMinCarLv = UserBaseInfoControl.Instance.getUnlockCarLv() / 3;
                mMaxCarLv = UserBaseInfoControl.Instance.getUnlockCarLv() / 2;
            }
            else
            {
                mMinCarLv = UserBaseInfoControl.Instance.getBeachUnlockCarLv() / 3;
                mMaxCarLv = UserBaseInfoControl.Instance.getBeachUnlockCarLv() / 2;
            }
            // The bounds are a third and a half of the unlocked car level, clamped to at least 1
            // and 2; Range with ints excludes the top. Example: unlocked level 12 gives Range(4,
            // 6), so level 4 or 5; unlocked level 3 gives Range(1, 2), so always 1.
            if (mMinCarLv < 1)
                mMinCarLv = 1;
            if (mMaxCarLv < 2)
                mMaxCarLv = 2;
            lv = UnityEngine.Random.Range(mMinCarLv, mMaxCarLv);
        }
        else
        {
            lv = carLv;
        }


        //产车
        foreach (var item in ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj)
        {
            // Only the parking-space entry whose transform is this spot and that holds no car is
            // used.
            if (item.Value.m_CarId == 0) //判断停车位是否空着
            {
                if (item.Value.transform == mTrans)
                {
                    int mCarId = 0;
                    // Takes the lowest car id from 1 to 15 not yet in the current theme's car
                    // dictionary; if all 15 are used, mCarId stays 0.
                    for (var i = 1; i <= 15; i++)
                    {
                        if (UserBaseInfoControl.Instance.getThemeId() == (int)ThemeObject.新手主题)
                        {
                            if (ControlsBase<CarControl>.Instance.m_dictCarObj.ContainsKey(i)) continue;
                            mCarId = i;
                            break;
                        }
                        else
                        {
                            if (ControlsBase<CarControl>.Instance.m_dictBeachCarObj.ContainsKey(i)) continue;
                            mCarId = i;
                            break;
                        }
                    }

                    if (UserBaseInfoControl.Instance.getThemeId() == (int)ThemeObject.新手主题)
                    {
                        // The per-level counters are indexed by lv - 1, so level 1 goes to index
                        // 0.
                        UserBaseInfoControl.Instance.m_UserInfo.GetCarCount[lv - 1]++;
                    }
                    else
                    {
                        UserBaseInfoControl.Instance.m_UserInfo.BeachGetCarCount[lv - 1]++;
                    }
                    GameObject obj = GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Car/Car"));
                    obj.transform.SetParent(item.Value.transform, false);
                    obj.transform.localPosition = new Vector3(0, 20);
                    obj.GetComponent<Car>().m_CarId = mCarId;
                    obj.GetComponent<Car>().m_ParkSpaceId = item.Key;
                    obj.GetComponent<Car>().m_CarLv = lv;
                    obj.GetComponent<Car>().InitCar();
                    if (UserBaseInfoControl.Instance.getThemeId() == (int)ThemeObject.新手主题)
                    {
                        ControlsBase<CarControl>.Instance.AddCar(mCarId, obj.GetComponent<Car>());
                    }
                    else
                    {
                        ControlsBase<CarControl>.Instance.AddBeachCar(mCarId, obj.GetComponent<Car>());
                    }
                    // Marks the space as taken, so this loop and later calls treat it as occupied.
                    item.Value.m_CarId = mCarId;
                    break;
                }
            }
        }
        // The spot's record is removed and the data saved whether or not the loop placed a car.
        RemoveKey(mTrans.name);
        SaveDataManager.Instance.SaveDate();
    }

    void CreatCoin(Transform mTrans, double number = 0)
    {
        GameObject obj = GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Gift/Gift_Coin"), mTrans, false);
        // Renamed to CoinStr so that CheckParkIsHaveObject and CreatItem's Find recognise it.
        obj.name = CoinStr;
        // The amount is always recalculated from the current level here; a passed or saved number
        // is not used.
        number = LvInfo.Instance.GetBoxCoin();
        obj.transform.Find("Text").GetText().text = GameView.Instance.GoldConversion(number);
        // Turns the spot's record into an opened coin pickup (IsBox false). A record for this spot
        // must already exist, or the dictionary lookup throws.
        UpdateGiftDic(mTrans.name, CoinStr, number);
        obj.GetButton().onClick.AddListener(() =>
        {
            Debug.Log("点击金币");
            AddCoinPanel.SettingPanel(number, 2, PanelType.None, (bool callback) =>
            {
                // The record and the pickup stay until the panel reports success; only then are
                // both removed.
                if (callback)
                {
                    RemoveKey(mTrans.name);
                    obj.transform.DestroyTrans();
                }
            });
        });
    }
    
    void CreatConvertCoin(Transform mTrans, double number = 0)
    {
        GameObject obj = GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Gift/Gift_ConvertCoin"), mTrans, false);
        obj.name = ConvertCoinStr;
        // A rebuilt item keeps its saved amount; a new one draws 25 to 34 (Range with ints
        // excludes the top).
        int mrandom = number > 0 ? (int)number : UnityEngine.Random.Range(25, 35);
        obj.transform.Find("Text").GetText().text = mrandom.ToString();
        UpdateGiftDic(mTrans.name, ConvertCoinStr, mrandom);

        obj.GetButton().onClick.AddListener(() =>
        {

            ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four, ConvertCoinGetPanel.ShowType.RedPack, PanelType.None, new ConverCoin.ConverCoinInfo { Describe = "礼包奖励", number = mrandom }, (bool callback) =>
            {

                // Here the record and the pickup are removed whatever the callback reports.
                RemoveKey(mTrans.name);
                obj.transform.DestroyTrans();
            }
             );

        });
    }

    #region Init

    /// <summary>
    /// Stored as a date string under GAME_CREATGIFT. With nothing stored, the getter returns the
    /// current time, so the measured offline time is zero.
    /// </summary>
    DateTime LastCreatGiftTime
    {
        get
        {
            return PlayerPrefsExtension.GetPlayerPrefsString("GAME_CREATGIFT", DateTime.Now.ToString()).StringToDateTime();

        }

        set
        {
            PlayerPrefsExtension.SetPlayerPrefsString("GAME_CREATGIFT", DateTime.Now.ToString());
        }
    }
    Transform mCarPark;//停车位置
    List<Transform> mCarParkList;//停车位置集合
    GameObject mGiftPrefab;//礼包预制体
    /// <summary>
    /// Set when a timed attempt found every spot full; AutoCreatGift then retries each second
    /// instead of waiting out the interval again.
    /// </summary>
    bool DelayCreat = false;

    #endregion
    #region ToolFun
    /// <summary>
    /// Children are matched by name: instantiated prefabs get Unity's (Clone) suffix, and coin
    /// pickups are renamed to these values when created.
    /// </summary>
    string CarStr = "Car(Clone)";
    string GiftStr = "Gift(Clone)";
    string CoinStr = "CoinPark(Clone)";
    string ConvertCoinStr = "ConvertCoinPard(Clone)";
    List<string> CheckStr = new List<string>(5);
    /// <summary>
    /// True if the spot has a child named like a box or a pickup; cars are checked separately in
    /// CreatGift.
    /// </summary>
    public bool CheckParkIsHaveObject(Transform mtran)
    {
        bool isHave = false;
        foreach (string temp in CheckStr)
        {
            if (mtran.Find(temp))
            {
                isHave = true;
                break;
            }

        }

        return isHave;
    }
    #endregion
    #region controller

    /// <summary>
    /// 添加礼包
    /// </summary>
    /// <param name="parkName"></param>
    /// <param name="itemName"></param>
    void AddGift(string parkName, string itemName, double number, bool isbox)
    {
        GiftInfo data = new GiftInfo()
        {
            ParkName = parkName,
            ItemName = itemName,
            Number = number,
            IsBox = isbox
        };
        // Keyed by spot name, so each spot holds at most one record.
        mDic_GiftInfo.AddData<string, GiftInfo>(data.ParkName, data);

        Save();

    }

    /// <summary>
    /// 修改值
    /// </summary>
    /// <param name="parkName"></param>
    /// <param name="number"></param>
    void UpdateGiftDic(string parkName, string itemName, double number, bool isBox = false)
    {
        // The indexer throws if the spot has no record. Number is kept when the new value is 0 or
        // less, and isBox defaults to false, so a call without it marks the record as an opened
        // pickup.
        GiftInfo data = mDic_GiftInfo[parkName];
        data.ItemName = itemName;
        if (number > 0)
        {
            data.Number = number;
        }
        data.IsBox = isBox;
        Save();
    }



    /// <summary>
    /// 用户点击礼包，删除该记录
    /// </summary>
    /// <param name="key"></param>
    void RemoveKey(string key)
    {
        // Dictionary.Remove ignores a missing key, but Save still runs.
        mDic_GiftInfo.Remove(key);

        Save();

    }


    /// <summary>
    /// 没有区分主题
    /// </summary>
    Dictionary<string, GiftInfo> mDic_GiftInfo;
    
    #endregion

    void InitData()
    {
        string mdata = PlayerPrefsExtension.GetPlayerPrefsString("GAME_GIFTINFO", null);
        // With nothing saved, all three collections start empty. JsonUtility does not handle a
        // dictionary or a top-level list, so each collection goes through a Serialization object
        // with its own JSON string inside GiftData.
        if (mdata.IsNullOrEmpty())
        {
            mDic_GiftInfo = new Dictionary<string, GiftInfo>();
            mWillGiftList = new List<GiftInfo>();
            mGetRewardLv = new List<int>(10);
        }
        else
        {
            GiftData json = JsonUtility.FromJson<GiftData>(mdata);
            mDic_GiftInfo = JsonUtility.FromJson<Serialization<string, GiftInfo>>(json.mDIc).ToDictionary();
            mWillGiftList = JsonUtility.FromJson<Serialization<GiftInfo>>(json.mList).ToList();
            mGetRewardLv = JsonUtility.FromJson<Serialization<int>>(json.mRewardLvList).ToList();
        }
        
    }

    void Save()
    {
        // Writes the whole state after every change: the dictionary, the main pending queue and
        // the claimed levels each become a JSON string, wrapped in one GiftData under
        // GAME_GIFTINFO. mWillGiftList2 is not included.
        string data = JsonUtility.ToJson(new Serialization<string, GiftInfo>(mDic_GiftInfo));

        string data1 = JsonUtility.ToJson(new Serialization<GiftInfo>(mWillGiftList));

        string data2 = JsonUtility.ToJson(new Serialization<int>(mGetRewardLv));

        GiftData json = new GiftData
        {
            mList = data1,
            mDIc = data,
            mRewardLvList = data2,
        };

        string key = "GAME_GIFTINFO";
        string value = JsonUtility.ToJson(json);
        PlayerPrefsExtension.SetPlayerPrefsString(key, value);
    }

    //监听第三等级
    void ListenerThreeLv()
    {
        // Subscribed one second after Init; lv 3 gives the first reward, and lv 9, 15 and every
        // sixth level after call Reward_AddSixLv, which grants that step.
        Observable.Timer(TimeSpan.FromSeconds(1))
           .Subscribe(_ =>
           {
               Sender.PlayerLv.Subscribe(lv =>
               {
                   if (lv == 3) Reward_LvToThree();
                   else if (lv > 0 && (lv - 3) % 6 == 0)
                   {
                       // Each call adds another PlayerLv subscription, and that subscription
                       // checks the level itself.
                       Reward_AddSixLv();
                   }
               });
           });
    }
    /// <summary>
    /// Levels whose reward bundle has been granted: 3, then 9, 15 and so on. Offline rewards add
    /// nothing here.
    /// </summary>
    List<int> mGetRewardLv;

    /// <summary>
    /// 领取达到三级的奖励
    /// </summary>
    public void Reward_LvToThree(int rewardLv = 3)
    {
        // The claimed marker rewardLv (3, then 9, 15, ...) stops this bundle (3 cars, 6 coins,
        // 1 exchange coin) from being granted twice for one level; 0 (offline) stores none.
        if (mGetRewardLv.Contains(rewardLv)) return;
        if (rewardLv > 0) mGetRewardLv.Add(rewardLv);
        for (int i = 0; i < 3; i++) AddWillGift(new GiftInfo { ItemName = CarStr, Number = 1 });
        for (int i = 0; i < 6; i++) AddWillGift(new GiftInfo { ItemName = CoinStr, Number = 10 });
        // The exchange amount drawn here travels with the box record, but opening a box still
        // draws a fresh amount in CreatConvertCoin.
        for (int i = 0; i < 1; i++) AddWillGift(new GiftInfo { ItemName = ConvertCoinStr, Number = UnityEngine.Random.Range(25, 35) });
    }

    /// <summary>
    /// 达到等级 每隔6级
    /// </summary>
    public void Reward_AddSixLv()
    {
        Sender.PlayerLv.Where(lv => lv > 0)
            .Subscribe(lv =>
            {
                // Only levels a multiple of six above 3 pass. needIndex > 0 below also skips 3,
                // which ListenerThreeLv handles directly.
                if ((lv - 3) % 6 == 0)
                {
                    // needIndex counts reward steps: lv 9 gives 1, lv 15 gives 2, and so on. Each
                    // step is stored by its level, apart from the level-three marker 3.
                    int needIndex = (lv - 3) / 6;
                    if (needIndex > 0 && !mGetRewardLv.Contains(lv))
                    {
                        Reward_LvToThree(lv);
                    }
                }
            });
    }

    #region 离线购物

    public void Reward_OffLine_24Hour()
    {
        // Passing 0 grants the level bundle without storing a claimed level, so it can be granted
        // again after each long absence.
        Reward_LvToThree(0);
        ControlsBase<PopDialogControl>.Instance.popTipsView("获取离线奖励");
    }

    public void Reward_OffLine_20Minute()
    {
        // These ten cars go to the main queue, so they arrive at the timed pace.
        for (int i = 0; i < 10; i++) AddWillGift(new GiftInfo { ItemName = CarStr, Number = 1 });
        ControlsBase<PopDialogControl>.Instance.popTipsView("获取离线奖励");
    }


    /// <summary>
    /// 领取4个随机车辆
    /// </summary>
    public void Reward_4_Car(int n=4)
    {
        
        for (int i = 0; i < n; i++)
        {
            // These go to the second queue, which AutoCreatGift serves one per second, ahead of
            // timed gifts.
            mWillGiftList2.Add(new GiftInfo { ItemName = CarStr, Number = 1 });
          
        }
        ControlsBase<PopDialogControl>.Instance.popTipsView("获取" + n + "个惊喜礼盒");

    }

    /// <summary>
    /// Same as Reward_4_Car, but with no default count.
    /// </summary>
    public void Reward_n_Car(int n)
    {
        for (int i = 0; i < n; i++) mWillGiftList2.Add(new GiftInfo { ItemName = CarStr, Number = 1 });
        ControlsBase<PopDialogControl>.Instance.popTipsView("获取" + n + "个惊喜礼盒");
    }


    #endregion
}
