/*
 * Serializable record of one player's saved state: identity, theme, and two parallel sets of
 * economy data, one for bus and one for beach. Each set holds currency, level, per-second gold,
 * speed-up time, timestamp, unlock level, vehicle counts, daily counters, task state, track and
 * discount levels. Then come settings, helper and map choice. Defaults give bus 100000 gold and
 * beach 1000, with levels and unlock levels at 1. BuyCarCount and GetCarCount, and their beach
 * twins, are sized by UserBaseInfoControl.GetMaxGrade when an object is created. TaskState holds
 * 15 slots and DailyTask 2.
 */
using System;
//玩家登陆的信息

[Serializable]
public class UserInfo {

    /// <summary>
    /// Has no default, so it stays null until set.
    /// </summary>
    public string UserId;
    public string UserName;

    /// <summary>
    /// Selects which set of data is in play. FreeUpgrade treats 0 as bus and any other value as
    /// beach.
    /// </summary>
    public int ThemeId;

    #region//bus_data

    //用户金币
    public double Gold = 100000;
    //用户钻石
    public int Diamond;
    //车场魔法值
    public double CarGold;
    //等级
    public int Lv = 1;
    //经验值
    public int Exp;
    //用户秒产金币
    public double SecondGold;
    //加速时间
    public int SpeedUpTime;
    //实际时间戳
    public long RealTimeStamp;

    //100辆保底
    public int UnlockCar_10;
    /// <summary>
    /// Together with UnlockCar_10 these give one counter per tier of ten, up to 100.
    /// </summary>
    public int UnlockCar_20;
    public int UnlockCar_30;
    public int UnlockCar_40;
    public int UnlockCar_50;
    public int UnlockCar_60;
    public int UnlockCar_70;
    public int UnlockCar_80;
    public int UnlockCar_90;
    public int UnlockCar_100;

    //用户签到时间
    public int SignInDays;
    //看广告次数
    public int CountAds;
    //合并车辆次数
    public int CountMergeCar;

    //今日看广告
    public int TodayWatchAd;
    //今日合并车辆
    public int TodayMergeCar;
    //今日的免费抽卡次数
    public int TodayFreeLottery;
    //今日解锁新车
    public int TodayUnlockNewCar;
    //今日商店购买汽车
    public int TodayShopBuyCar;
    //今日获取汽车
    public int TodayCoinCar;
    //今日气球
    public int TodayBallom;
    //今日助手
    public int TodayAdHelperProp;

    #endregion


    //科技润滑油
    public double ConverCoin;

    //解锁车辆的等级    判断解锁的车辆具体是跟玩家当前的车辆等级的关系
    public int UnlockCarLv = 1;

    //不同等级对应产生的车辆类型，分别是1,9,15
    public int[] GainLv = new int[3];

    //是否显示获取钻石的弹窗
    public bool TodayAdCoinsIsShowPanel = true;

    //获取奖励的时候 获取的是哪一波  默认第一波 = 1
    public int GetLvRewardIndex = 1;

    //血氧等级
    public int TrackLv;
    //折扣等级
    public int DiscountLv;

    //每日任务
    //购买车辆对应的次数
    public int[] BuyCarCount = new int[UserBaseInfoControl.GetMaxGrade];
    //产生车辆对应的次数
    public int[] GetCarCount = new int[UserBaseInfoControl.GetMaxGrade];
    //任务状态:0常规任务状态和任务完成进度,1已领取2未领取3进行中
    public int[] TaskState = new int[15];
    //每日任务信息    一个是每日任务是否完成  一个是上次领取任务的时间
    public int[] DailyTask = new int[2];

    //任务的最后一次刷新时间
    public string LastTaskTime;

    // 引导步
    public int GuideStep;
    //助手类型：1金币，2钻石，3合成，4速度
    public int Secretary;
    //幸运助手加一钻石
    public int AddSecretaryProp;

    //跳过金币广告推荐1
    public int UsingSkip1;
    //跳过金币广告推荐2
    public int UsingSkip2;
    //跳过金币广告推荐3
    public int UsingSkip3;


    //领取进同奖励的波数
    public int GetUnlockRewardLv_10;
    /// <summary>
    /// With GetUnlockRewardLv_10 these cover the tiers 10, 20, 50 and 90 only.
    /// </summary>
    public int GetUnlockRewardLv_20;
    public int GetUnlockRewardLv_50;
    public int GetUnlockRewardLv_90;

    #region//beast_data
    //beast是沙滩的
    //用户金币
    public double BeachGold = 1000;
    //用户钻石
    public int BeachDiamond;
    //车场魔法值
    public double BeachCarGold;
    //等级
    public int BeachLv = 1;
    //经验值
    public int BeachExp;
    //用户秒产金币
    public double BeachSecondGold;
    //加速时间
    public int BeachSpeedUpTime;
    //实际时间戳
    public long BeachRealTimeStamp;
    //解锁车辆的等级
    public int BeachUnlockCarLv = 1;

    //不同等级对应产生的车辆类型，分别是1,9,15
    public int[] BeachGainLv = new int[3];
    //购买车辆对应的次数
    public int[] BeachBuyCarCount = new int[UserBaseInfoControl.GetMaxGrade];
    //产生车辆对应的次数
    public int[] BeachGetCarCount = new int[UserBaseInfoControl.GetMaxGrade];


    //今日看广告
    public int BeachTodayWatchAd;
    //今日合并车辆
    public int BeachTodayMergeCar;

    //今日的免费抽卡次数
    public int BeachTodayFreeLottery;

    //任务状态:0常规任务状态和任务完成进度,1已领取2未领取3进行中
    public int[] BeachTaskState = new int[15];
    //每日任务信息    一个是每日任务是否完成  一个是上次领取任务的时间
    public int[] BeachDailyTask = new int[2];

    //血氧等级
    public int BeachTrackLv;
    //折扣等级
    public int BeachDiscountLv;

    //任务的最后一次刷新时间
    public string BeachLastTaskTime;
    #endregion

    #region //setting

    //广告设置
    public bool AdsState = true;
    //声音设置
    public bool SoundState = true;
    //震动设置
    public bool VibrationState = true;

    #endregion

    #region//出租车

    /// <summary>
    /// Starts at 1 rather than zero.
    /// </summary>
    public int UsingHelperID = 1;

    #endregion

    #region//切换地图
    //当前地图id
    public int MapID = 1;
    #endregion

    //马车id
    public int HourseLv = 1;
}
