/*
 * Runs the main merge-and-race screen. It builds parking spaces, saved cars, cars on the road and
 * start markers from the player's data for whichever of two themes is active, and keeps gold,
 * level, diamonds and the speed and income multipliers on screen. Start runs InitGame once, and
 * ClickTheme clears the scene and runs InitGame again. Buying, merging, scoring a lap and the
 * speed-up and reward boosts update the shared controllers (UserBaseInfoControl, CarControl,
 * CarParkControl, RoadControl), then call RefreshView and SaveDataManager.SaveDate. Speed-up
 * raises Time.timeScale, so tween durations are multiplied, and countdowns divided, by
 * Time.timeScale to keep them in real seconds.
 */
using JsonFx.Json;
using LitJson;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using static AndroidControl;

/// <summary>
/// Reached from other code as ViewBase&lt;GameView&gt;.Instance, as ShowRecycle does itself. Public
/// Unity object fields are serialized scene references. The remaining fields are runtime state
/// shared by Update, InitGame and the click handlers. Nearly every method branches on getThemeId()
/// == ThemeObject.新手主题 and reads either the plain or the Beach-prefixed user data.
/// </summary>
public class GameView : ViewBase<GameView>
{

    public Canvas m_Canvas;
    /// <summary>
    /// Recycle bar shown by ShowRecycle. Its "Text" child receives the sale value of the picked
    /// car.
    /// </summary>
    public Image m_Recycl;
    /// <summary>
    /// Target that CarGoal pulses and attaches the coin burst effect to. Gold popups are placed 50
    /// units above it, in its parent's space.
    /// </summary>
    public Image m_Goal;
    /// <summary>
    /// Gold counter icon group. CarGoal pulses its scale between 1.3 and 1.5, and the beach theme
    /// swaps the sprite of its "gold" child.
    /// </summary>
    public GameObject m_Gold;
    public Text m_TotalGold;
    public Text m_SecondGold;
    /// <summary>
    /// Shown while fewer cars are on the road than there are start markers, together with the
    /// "count/total" text in m_BrandTxt.
    /// </summary>
    public GameObject m_Brand_1;
    /// <summary>
    /// Shown once the road cars fill every start marker. RefreshView swaps its sprite per theme.
    /// </summary>
    public GameObject m_Brand_2;
    public Text m_BrandTxt;
    public Text m_Lv;
    public Image m_ExpFill;
    /// <summary>
    /// Its parent hosts the purchase effect spawned by ClickBuyCar. In the beach theme, RefreshView
    /// replaces the sprite of its "gold" child.
    /// </summary>
    public Text m_BuyCarNeedGold;
    /// <summary>
    /// Start point of the flying car icon in BuyCar and BuyCar2. Hidden while the recycle bar is
    /// shown.
    /// </summary>
    public GameObject m_BuyCarBtn;
    public GameObject m_ShopBtn;
    /// <summary>
    /// m_SpeedUp is reset to scale 1 when a speed-up starts while m_SpeedUpTween exists.
    /// m_SpeedUpVideo is hidden for the length of a speed-up and shown again by SpeedUpEnd.
    /// </summary>
    public GameObject m_SpeedUp, m_SpeedUpVideo;
    public GameObject m_SpeedUpTimePanle;
    public Text m_SpeedUpTimeTxt;
    public GameObject m_SpeedUpEffect;
    public GameObject m_BeachSpeedUpEffect;
    /// <summary>
    /// Parent of the start marker objects created in InitGame.
    /// </summary>
    public GameObject m_StartArea;
    /// <summary>
    /// Park space objects in scene order. Element i is registered as park id i + 1, so saved parkId
    /// values must lie in 1..Length. ClickTheme searches the parent of element 0 for leftover gift
    /// objects.
    /// </summary>
    public GameObject[] m_CarPark;
    /// <summary>
    /// Parent of road cars and pig cars. Its Image sprite shows theme and speed-up state.
    /// ClickTheme destroys every descendant except the ones named CarRoad, goal, StartAreaLayout
    /// and StartArea.
    /// </summary>
    public GameObject m_CarRoad;
    public GameObject m_Shrink;
    public GameObject m_NormalBtn;
    public GameObject m_BeachBtn;
    public Image m_Background;
    public GameObject m_BeachTheme;
    public Button m_MenuBtn;
    public Text m_CarGold;
    public Text m_Diamond;
    public Text m_IncomeMultiple;
    public Text m_SpeedMultiple;
    /// <summary>
    /// Car id used as a key into the active theme's car dictionary by ShowRecycle. It must name an
    /// existing car, or the dictionary lookup throws.
    /// </summary>
    public int m_PickCarId;
    public int m_OpenShopCount;
    public int m_PigCount;
    /// <summary>
    /// Cached income per second, set with the saved value in CalculationSecondGold. The value used
    /// for offline rewards is the one saved through setSecondGold.
    /// </summary>
    public double m_SecGold = 0d;
    private bool mIsTouchCar;
    /// <summary>
    /// Every assignment is written to the Unity log.
    /// </summary>
    public bool m_IsTouchCar
    {
        get
        {
            return mIsTouchCar;
        }
        set
        {
            mIsTouchCar = value;
            Debug.Log(value);
        }
    }
    public bool m_IsDrag;
    /// <summary>
    /// Remaining speed-up in real seconds. SpeedUpStart adds to it, so boosts stack. Update counts
    /// it down, and SpeedUpEnd zeroes it.
    /// </summary>
    public float m_SpeedUpTime;
    /// <summary>
    /// Remaining reward-multiplier time in real seconds. RewardMulStart sets it to 60, and Update
    /// ends the boost when it reaches 0.
    /// </summary>
    public float m_RewardMulTime;
    public bool m_IsSpeedUp;
    public bool m_IsRewardMul;
    /// <summary>
    /// Gold income multiplier shown as "X" + value. It is 1 normally and 5 while the reward boost
    /// runs, plus the effect of the matching type-1 equipment when the track level is above zero.
    /// </summary>
    public double m_IncomeMul = 1;
    public bool m_IsCollect;
    /// <summary>
    /// True only while ClickTheme runs InitGame. It makes InitGame open the SwitchTheme dialog
    /// instead of the Loading prefab.
    /// </summary>
    public bool m_IsSwitchTheme;
    public bool m_IsChange = true;
    /// <summary>
    /// One entry per start marker, at most 10. Its Count is the road capacity compared with the
    /// number of road cars for the brand display and for RefreshStartArea.
    /// </summary>
    public List<GameObject> m_StartList = new List<GameObject>();
    /// <summary>
    /// Set only through SetBonusState: true when the road cars fill the start markers.
    /// </summary>
    private bool m_IsBonus;
    private float m_PigBonusTime;
    private float m_PigBonusInterval = 15;
    private float m_GifCarTime;
    /// <summary>
    /// Replaced in InitGame by 80 - 2 × unlocked car level, with a floor of 15.
    /// </summary>
    private float m_GiftCarInterval = 60;
    private Tween m_SpeedUpTween;
    /// <summary>
    /// Counts purchases since the last forced ad. BuyCar and BuyCar2 reset it at 37.
    /// </summary>
    private int m_BuyCarCount = 0;
    /// <summary>
    /// Counts merges since the last forced ad. CarMerger resets it at 11.
    /// </summary>
    private int m_MergerCarCount = 0;
    /// <summary>
    /// Counts gift cars since the last forced ad. CarGift resets it at 10.
    /// </summary>
    private int m_GiftCarCount = 0;
    // Start is called before the first frame update
    void Start()
    {
        // Runs before InitGame, so the JSON handling is set up before any controller in InitGame
        // initialises.
        JsonExtension.Extension();
        InitGame();
        ShowGuide();
        CoinCar.Instance.Init();
        AudioManager.PlayBGM("BGM");
        AudioManager.SetBGMVolume(0.7f);
        // After a one-second delay, the total gold label starts following Sender.Gold. Each
        // emitted value is formatted with GoldConversion and replaces the text that RefreshView
        // wrote.
        Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe((_) => {
            Sender.Gold.Subscribe(value => {
                m_TotalGold.text = GoldConversion(value);
            });
        });
    }

    // Update is called once per frame
    void Update()
    {
        // Countdowns divide Time.deltaTime by Time.timeScale to get unscaled seconds, because
        // speed-up raises timeScale. Example: at timeScale 2, a 0.032 scaled frame removes 0.016
        // s, so a 180 s boost lasts 180 real seconds.
        if(m_IsSpeedUp)
        {
            if(m_SpeedUpTime > 0)
            {
                m_SpeedUpTime -= Time.deltaTime/Time.timeScale;
                // The label shows the whole seconds left. The float is truncated toward zero by
                // the long cast.
                m_SpeedUpTimeTxt.text = TimeUtil.GetSecondStrings((long)m_SpeedUpTime);
            }
            else
            {
                // Runs once when the time runs out, because SpeedUpEnd clears m_IsSpeedUp.
                SpeedUpEnd();
            }
        }
        if(m_IsRewardMul)
        {
            if(m_RewardMulTime > 0)
            {
                m_RewardMulTime -= Time.deltaTime / Time.timeScale;
            }
            else
            {
                // Ends the reward boost on the first frame at or below zero. RewardMulEnd clears
                // m_IsRewardMul, so this call is not repeated.
                RewardMulEnd();
            }
        }
        // Wraps the gift-car timer back to zero once it reaches the current interval.
        if(m_GifCarTime >= m_GiftCarInterval)
        {
            m_GifCarTime = 0;
        }
    }

    /// <summary>
    /// 游戏初始化
    /// </summary>
    private void InitGame()
    {
        // Later steps read theme, levels, saved cars and counters from UserBaseInfoControl, so it
        // is initialised before the other controllers and before any of those reads.
        ControlsBase<UserBaseInfoControl>.Instance.Init();
        ControlsBase<RoadControl>.Instance.LoadCarRgbDefine();
        ControlsBase<TaskControl>.Instance.LoadTaskDefine();
        ControlsBase<CarControl>.Instance.LoadCarGainDefine();
        ControlsBase<EquipControl>.Instance.LoadEquipDefine();
        ConverCoin.Instace.Init();
        AchieveTask.Instance.Init();//成就
        GiftContral.Instance.Init();
        LvInfo.Instance.Init();
        HelperSystemData.Instance.Init();
        Coins_Flower.Instance.Init();
        // A theme switch shows the SwitchTheme dialog; a normal start instantiates the Loading
        // prefab under Canvas/UIPanelCavas.
        if(m_IsSwitchTheme)
        {
            ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/Load/SwitchTheme");
        }
        else
        {
            Instantiate(Resources.Load<GameObject>("Prefab/Load/Loading"), GameObject.Find("Canvas/UIPanelCavas").transform, false);
        }
        // Runs before the board exists, so it only sets labels, Time.timeScale and m_IncomeMul
        // from saved data. m_IsSpeedUp is still false here on first start, and after ClickTheme
        // because it calls SpeedUpEnd first.
        RefreshView();
        // Day key made of year, month and day with no zero padding. The daily resets below compare
        // it as a plain string.
        string strNow = DateTime.Now.Year + "/" + DateTime.Now.Month + "/" + DateTime.Now.Day;
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
        {
            // Example: unlocked car level 10 gives 80 - 20 = 60 seconds; level 33 gives 14, which
            // the next check raises to 15.
            m_GiftCarInterval = 80 - 2 * ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv();
            if (m_GiftCarInterval < 15)
            {
                m_GiftCarInterval = 15;
            }
            // First launch of a new day in this theme: daily task progress and every daily counter
            // are reset, then saved at once so the reset is not repeated on the next start that
            // day.
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.LastTaskTime != strNow)
            {
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.LastTaskTime = strNow;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.DailyTask = new int[2];
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayWatchAd = 0;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayMergeCar = 0;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayFreeLottery = 0;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayUnlockNewCar = 0;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayShopBuyCar = 0;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayCoinCar = 0;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayBallom = 0;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayAdHelperProp = 0;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayAdCoinsIsShowPanel = true;
                SaveDataManager.Instance.SaveDate();
            }
        }
        else
        {
            // Same rule as the plain theme, but driven by the beach unlock level.
            m_GiftCarInterval = 80 - 2 * ControlsBase<UserBaseInfoControl>.Instance.getBeachUnlockCarLv();
            if(m_GiftCarInterval < 15)
            {
                m_GiftCarInterval = 15;
            }
            // The beach daily reset covers only its task array, ad, merge and free lottery
            // counters.
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachLastTaskTime != strNow)
            {
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachLastTaskTime = strNow;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDailyTask = new int[2];
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTodayWatchAd = 0;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTodayMergeCar = 0;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTodayFreeLottery = 0;
                SaveDataManager.Instance.SaveDate();
            }
        }
        /******停车位生成******/
        for (int i = 0; i < m_CarPark.Length; i++)
        {
            // Each park space is activated, given id i + 1, has its shadow hidden and is
            // registered with CarParkControl. Saved cars are attached to these registrations
            // below, so this loop must run first.
            GameObject parkSpace = m_CarPark[i];
            parkSpace.SetActive(true);
            parkSpace.GetComponent<ParkSpace>().m_ParkSpaceId = i + 1;
            parkSpace.transform.Find("CarShadow").gameObject.SetActive(false);
            ControlsBase<CarParkControl>.Instance.AddParkSpace(i + 1, parkSpace.GetComponent<ParkSpace>());//存储停车位
        }
        /******生成起点******/
        int marker = 0;
        // Number of start markers follows the player level of the active theme.
        if(ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
        {
            marker = ControlsBase<UserBaseInfoControl>.Instance.getLv();
        }
        else
        {
            marker = ControlsBase<UserBaseInfoControl>.Instance.getBeachLv();
        }
        // Example: level 7 gives 7 markers; level 15 is capped to 10.
        if(marker >= 10)
        {
            marker = 10;
        }
        for (int i = 0; i < marker; i++)
        {
            GameObject go = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Start/start"));
            go.transform.SetParent(m_StartArea.transform, false);
            m_StartList.Add(go);
        }
        /******汽车初始化******/
        int j = 0;
        // The car registry is cleared before refilling, so a theme switch does not keep the
        // previous theme's car objects.
        ControlsBase<CarControl>.Instance.Clear();
        Dictionary<int, CarInfo> dictCarInfo = ControlsBase<CarControl>.Instance.m_dictCarInfo;
        if(ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
        {
            dictCarInfo = ControlsBase<CarControl>.Instance.m_dictCarInfo;
        }
        else
        {
            dictCarInfo = ControlsBase<CarControl>.Instance.m_dictBeachCarInfo;
        }
        // j counts every saved car, not only cars on the road, so the launch delay below grows
        // with the car's position in the dictionary.
        foreach (var item in dictCarInfo)
        {
            GameObject go = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Car/Car"));
            // The saved parkId must be a key registered by the park loop above; otherwise the
            // indexer throws.
            go.transform.SetParent(ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[item.Value.parkId].transform, false);
            // The (0, 20) offset matches the one used for newly bought cars.
            go.transform.localPosition = new Vector3(0, 20);
            go.GetComponent<Car>().m_CarId = item.Value.Id;
            go.GetComponent<Car>().m_ParkSpaceId = item.Value.parkId;
            go.GetComponent<Car>().m_CarLv = item.Value.Lv;
            go.GetComponent<Car>().m_CarPrice = item.Value.price;
            Debug.Log("设置购买单价:" + item.Value.price);
            // InitCar runs after id, park, level and price are set, so it sees the saved values.
            go.GetComponent<Car>().InitCar(); 
            if(ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
            {
                ControlsBase<CarControl>.Instance.AddCar(item.Value.Id, go.GetComponent<Car>());
            }
            else
            {
                ControlsBase<CarControl>.Instance.AddBeachCar(item.Value.Id, go.GetComponent<Car>());
            }
            // Marks the park space as occupied. BuyCar looks for spaces whose m_CarId is 0.
            ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[item.Value.parkId].m_CarId = item.Value.Id;
            // A car saved as running gets a matching road car. Its parked copy is flagged as
            // running and drawn at half alpha.
            if (item.Value.isRun)
            {

                ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[item.Value.parkId].m_IsRun = true;
                if(ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                {
                    ControlsBase<CarControl>.Instance.m_dictCarObj[item.Value.Id].m_IsRun = true;
                    ControlsBase<CarControl>.Instance.m_dictCarObj[item.Value.Id].GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
                }
                else
                {
                    ControlsBase<CarControl>.Instance.m_dictBeachCarObj[item.Value.Id].m_IsRun = true;
                    ControlsBase<CarControl>.Instance.m_dictBeachCarObj[item.Value.Id].GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
                }
                GameObject ro = null;
                if(ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                {
                    // The road car prefab is chosen by level, e.g. level 4 loads
                    // Prefab/RoadCar/RoadCar_4 in the plain theme.
                    ro = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/RoadCar/RoadCar_" + item.Value.Lv.ToString()));
                }
                else
                {
                    ro = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/BeachRoadCar/RoadCar_" + item.Value.Lv.ToString()));
                }
                ro.transform.SetParent(m_CarRoad.transform, false);
                // Road cars start at (-270, -200), the point where PigBonus cars finish their
                // entry move.
                ro.transform.localPosition = new Vector3(-270, -200);
                ro.transform.localScale = Vector3.one;
                if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                {
                    // The road car copies id, level and park id from the parked car just
                    // registered, so the two stay linked by car id.
                    ro.GetComponent<RoadCar>().m_CarId = ControlsBase<CarControl>.Instance.m_dictCarObj[item.Value.Id].m_CarId;
                    ro.GetComponent<RoadCar>().m_CarLv = ControlsBase<CarControl>.Instance.m_dictCarObj[item.Value.Id].m_CarLv;
                    ro.GetComponent<RoadCar>().m_ParkSpaceId = ControlsBase<CarControl>.Instance.m_dictCarObj[item.Value.Id].m_ParkSpaceId;
                }
                else
                {
                    ro.GetComponent<RoadCar>().m_CarId = ControlsBase<CarControl>.Instance.m_dictBeachCarObj[item.Value.Id].m_CarId;
                    ro.GetComponent<RoadCar>().m_CarLv = ControlsBase<CarControl>.Instance.m_dictBeachCarObj[item.Value.Id].m_CarLv;
                    ro.GetComponent<RoadCar>().m_ParkSpaceId = ControlsBase<CarControl>.Instance.m_dictBeachCarObj[item.Value.Id].m_ParkSpaceId;
                }
                // Staggered start. Example: j = 2 and v = 0.4 give a 0.8 s real delay, because the
                // interval is multiplied by Time.timeScale. DOPlay then plays the tweens that
                // target the road car's transform.
                float v = UnityEngine.Random.Range(0.3f, 0.5f);
                DOTween.Sequence().AppendInterval(j * v*Time.timeScale).AppendCallback(()=> {
                    ro.transform.DOPlay();
                });
                // Dictionary.Add throws on a duplicate id. ClickTheme clears RoadControl before
                // calling InitGame again, which keeps the ids unique.
                ControlsBase<RoadControl>.Instance.m_dictRoadCarObj.Add(item.Value.Id, ro.GetComponent<RoadCar>());
            }
            j++;
        }
        // Needs the road cars registered above, because income is summed over RoadControl's road
        // cars.
        CalculationSecondGold();
        /******智慧牌******/
        List<RoadCar> roadCarList = ControlsBase<RoadControl>.Instance.GetAllRoadCarObj();
        // Example: 3 road cars and 7 markers show brand 1 with "3/7" and bonus off. 7 or more road
        // cars show brand 2 and turn the bonus on.
        if (roadCarList.Count >= m_StartList.Count)
        {
            m_Brand_1.SetActive(false);
            m_Brand_2.SetActive(true);
            SetBonusState(true);
        }
        else
        {
            m_Brand_1.SetActive(true);
            m_Brand_2.SetActive(false);
            SetBonusState(false);
            m_BrandTxt.text = roadCarList.Count + "/" + m_StartList.Count;
        }
        // Colours the markers to match the road car count computed above.
        RefreshStartArea();
        long nowStamp = TimeUtil.GetTimeStamp(true);
        // Elapsed time since the saved timestamp, in the same units as
        // TimeUtil.GetTimeStamp(true). Each theme recomputes it against its own stamp.
        long offlineTime = nowStamp - ControlsBase<UserBaseInfoControl>.Instance.getRealTimeStamp();
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
        {
            offlineTime = nowStamp - ControlsBase<UserBaseInfoControl>.Instance.getRealTimeStamp();
            // A zero stamp means none was saved, so no offline time is counted.
            if(ControlsBase<UserBaseInfoControl>.Instance.getRealTimeStamp() == 0)
            {
                offlineTime = 0;
            }
            // A boost still running when the game closed resumes with its remainder. Example: 300
            // saved minus 120 elapsed restarts the speed-up with 180.
            if (ControlsBase<UserBaseInfoControl>.Instance.getSpeedUpTime() - offlineTime > 0)
            {
                SpeedUpStart((int)(ControlsBase<UserBaseInfoControl>.Instance.getSpeedUpTime() - offlineTime));
            }
        }
        else
        {
            offlineTime = nowStamp - ControlsBase<UserBaseInfoControl>.Instance.getBeachRealTimeStamp();
            if (ControlsBase<UserBaseInfoControl>.Instance.getBeachRealTimeStamp() == 0)
            {
                offlineTime = 0;
            }
            if (ControlsBase<UserBaseInfoControl>.Instance.getBeachSpeedUpTime() - offlineTime > 0)
            {
                SpeedUpStart((int)(ControlsBase<UserBaseInfoControl>.Instance.getBeachSpeedUpTime() - offlineTime));
            }
        }
        // Theme visuals are applied after SpeedUpStart may have run, so the plain theme's road
        // sprite reflects the resumed boost. The theme buttons swap positions per theme.
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
        {
            if (m_IsSpeedUp)
            {
                m_CarRoad.GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/game/Car_Road_02");
            }
            else
            {
                m_CarRoad.GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/game/Car_Road_01");
            }
            m_NormalBtn.transform.localPosition = new Vector3(300f, 580f);
            m_BeachBtn.transform.localPosition = new Vector3(340f, 505f);
            m_Background.sprite = ResourcesLoad.Load<Sprite>("Texture/UI/game/crm_bg");
            m_BeachTheme.SetActive(false);
            m_MenuBtn.transform.localPosition = new Vector3(-320, 480);
        }
        else
        {
            // The beach road always uses its single road sprite; SpeedUpStart changes the sprite
            // only in the plain theme.
            m_CarRoad.GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Beach_Game/beach_car_road_01");
            m_NormalBtn.transform.localPosition = new Vector3(340f, 580f);
            m_BeachBtn.transform.localPosition = new Vector3(300f, 505f);
            m_Gold.transform.Find("gold").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Beach_Game/beach_bill_01");
            m_Gold.transform.Find("gold").GetComponent<Image>().SetNativeSize();
            m_Background.sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Beach_Game/beach_bg_01");
            m_BeachTheme.SetActive(true);
            m_MenuBtn.transform.localPosition = new Vector3(-320, 480);
        }
    }

    public void SetBonusState(bool state)
    {
        // Only stores the flag. InitGame sets it from whether the road cars fill the start
        // markers.
        m_IsBonus = state;
    }

    /// <summary>
    /// 关卡轨道刷新
    /// </summary>
    public void RefreshStartArea()
    {
        // The last N markers, where N is the road car count, get the filled sprite. Example: 7
        // markers and 3 road cars fill indices 4, 5 and 6. If N is at least the marker count, all
        // are filled.
        List<RoadCar> roadCarList = ControlsBase<RoadControl>.Instance.GetAllRoadCarObj();
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
        {
            for (int i = 0; i < m_StartList.Count; i++)
            {
                if (i >= m_StartList.Count - roadCarList.Count)
                {
                    m_StartList[i].GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/game/crm_start_2");
                }
                else
                {
                    m_StartList[i].GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/game/crm_start_1");
                }
            }
        }
        else
        {
            for (int i = 0; i < m_StartList.Count; i++)
            {
                if (i >= m_StartList.Count - roadCarList.Count)
                {
                    m_StartList[i].GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Beach_Game/beach_start_02");
                }
                else
                {
                    m_StartList[i].GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Beach_Game/beach_start_01");
                }
            }
            // In the beach theme every park space also gets the beach parking sprite.
            foreach (var item in ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj)
            {
                item.Value.GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Beach_Game/beach_car_parking_01");
            }
        }
    }

    //刷新秒产出
    #region
    public void CalculationSecondGold()
    {
        // Income per second is the sum of CoinBySeconds for each road car's level. Parked cars
        // earn nothing here.
        List<RoadCar> roadCarList = ControlsBase<RoadControl>.Instance.GetAllRoadCarObj();
        double secondGold = 0;
        for (int i = 0; i < roadCarList.Count; i++)
        {
            secondGold += CarPrice.Instacen.GetCarInfo(roadCarList[i].m_CarLv).CoinBySeconds;
        }
        // The unscaled sum is saved; CountOffLineReward multiplies the saved value.
        ControlsBase<UserBaseInfoControl>.Instance.setSecondGold(secondGold);
        m_SecGold = secondGold;
        // Only the label reflects the speed-up. Example: cars earning 10 and 25 give 35 saved; at
        // timeScale 2 the label shows 70/秒.
        if(m_IsSpeedUp)
        {
            secondGold *= Time.timeScale;
        }
        m_SecondGold.text = GoldConversion(secondGold) + "/秒";
    }
    #endregion

    //数值转换
    #region
    public string GoldConversion(double gold)
    {
        // Values below 10^4 use the "N0" format, rounded with group separators (e.g. 9876.5 gives
        // "9,877" under a culture with comma separators). Above that, each tier divides by a power
        // of 1000 and truncates, so most tiers show 2 to 4 digits before the suffix.
        double num = gold;
        string str = num.ToString("N0");
        // Thresholds are checked from the largest down, so the first match wins. Mathf.Pow returns
        // float, which can still hold 10^37.
        if (num >= Mathf.Pow(10, 37))
        {
            num = num / Mathf.Pow(10, 36);
            str = (int)num + "hh";
        }
        else if (num >= Mathf.Pow(10, 34))
        {
            num = num / Mathf.Pow(10, 33);
            str = (int)num + "gg";
        }
        else if (num >= Mathf.Pow(10, 31))
        {
            num = num / Mathf.Pow(10, 30);
            str = (int)num + "ff";
        }
        else if (num >= Mathf.Pow(10, 28))
        {
            num = num / Mathf.Pow(10, 27);
            str = (int)num + "ee";
        }
        else if (num >= Mathf.Pow(10, 25))
        {
            num = num / Mathf.Pow(10, 24);
            str = (int)num + "dd";
        }
        else if (num >= Mathf.Pow(10, 22))
        {
            num = num / Mathf.Pow(10, 21);
            str = (int)num + "cc";
        }
        else if (num >= Mathf.Pow(10, 19))
        {
            num = num / Mathf.Pow(10, 18);
            str = (int)num + "bb";
        }
        else if (num >= Mathf.Pow(10, 16))
        {
            num = num / Mathf.Pow(10, 15);
            str = (int)num + "aa";
        }
        else if (num >= Mathf.Pow(10, 13))
        {
            num = num / Mathf.Pow(10, 12);
            str = (int)num + "T";
        }
        else if (num >= Mathf.Pow(10, 10))
        {
            // Example: 3.2 × 10^10 becomes 32 followed by B. Values from 10^6 up to just below
            // 10^10 stay in M, e.g. 9,999,999,999 gives 9999 followed by M.
            num = num / Mathf.Pow(10, 9);
            str = (int)num + "B";
        }
        else if (num >= Mathf.Pow(10, 6))
        {
            num = num / Mathf.Pow(10, 6);
            str = (int)num + "M";
        }
        else if (num >= Mathf.Pow(10, 4))
        {
            // Example: 12,999 becomes 12 followed by K; the int cast truncates rather than rounds.
            num = num / Mathf.Pow(10, 3);
            str = (int)num + "K";
        }
        return str;
    }
    #endregion

    //人物升级
    #region
    public void LvUp()
    {
        Debug.Log("人物升级...");
        // Only opens the level-up panel; the level change itself happens outside this method.
        UIPanelManager.Instance.PushPanel(PanelType.UpPeopleLvPanel);
    }
    #endregion

    //购买汽车
    #region
    public void ClickBuyCar()
    {
        // The purchase effect is parented beside the price label and destroyed after one real
        // second, since the delay is multiplied by Time.timeScale.
        GameObject effect = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Effect/Buy_Car_Effect_01"));
        effect.transform.SetParent(m_BuyCarNeedGold.transform.parent, false);
        DOTween.Sequence().AppendInterval(1f*Time.timeScale).AppendCallback(()=> { Destroy(effect); });
        int lv = 1;
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
        {
            // The shop button buys four levels below the highest unlocked car. Example: unlocked
            // level 9 buys level 5; unlocked level 3 gives -1, which the check below raises to 1.
            lv = ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv() - 4;
        }
        else
        {
            lv = ControlsBase<UserBaseInfoControl>.Instance.getBeachUnlockCarLv() - 4;
        }
        BuyCarLv();
        if(lv < 1)
        {
            lv = 1;
        }
        BuyCar(lv);
    }

    void BuyCarLv()
    {
        Debug.LogError("此处可更改购买车辆底线逻辑");
    }

    //购买汽车
    public void BuyCar(int lv,bool isFree = false, bool isDiscount = false)
    {
        //更新状态
        m_BuyCarCount++;
        // Every 37th purchase through this method plays a rewarded ad with no callbacks, then the
        // count starts over.
        if(m_BuyCarCount >= 37)
        {
            m_BuyCarCount = 0;
            Util.Singleton<AdControl>.Instance.ShowRwAd("xc_video");
        }
        bool isBuy = false;
        // Park spaces are scanned in dictionary order. The first one with no car and no gift
        // object takes the purchase, and every branch ends with break, so at most one car is
        // bought per call.
        foreach (var item in ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj)
        {
            if (item.Value.m_CarId == 0 && !GiftContral.Instance.CheckParkIsHaveObject(item.Value.transform))
            {
                int carId = 0;
                // isBuy turns true as soon as a free space is found, even if payment then fails,
                // so the "no space" tip appears only when every space is taken.
                isBuy = true;
                //先找到一个可购买的位置，给它一个Id
                for (int i = 1; i <= 15; i++)
                {
                    if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                    {
                        if (ControlsBase<CarControl>.Instance.m_dictCarObj.ContainsKey(i))
                        {
                            continue;
                        }
                        else
                        {
                            carId = i;
                            break;
                        }
                    }
                    if (!ControlsBase<CarControl>.Instance.m_dictBeachCarObj.ContainsKey(i))
                    {
                        carId = i;
                        break;
                    }
                }
                // Holds the per-level purchase counts for the active theme. This array is
                // incremented and written back after a successful purchase.
                int[] buyCarCount = ControlsBase<UserBaseInfoControl>.Instance.getBuyCarCount();
                if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                {
                    buyCarCount = ControlsBase<UserBaseInfoControl>.Instance.getBuyCarCount();
                }
                else
                {
                    buyCarCount = ControlsBase<UserBaseInfoControl>.Instance.getBeachBuyCarCount();
                }

                double price = 0;
                // isFree zeroes the gold price, and the diamond branch below charges nothing when
                // it is set.
                price = CarPrice.Instacen.GetCarPrice(lv);
                if (isFree)
                    price = 0;
                // UpdateBuyCarTime is called before any payment is attempted.
                CarPrice.Instacen.UpdateBuyCarTime(lv);
                if(ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                {
                    // Cars within two levels of the top unlocked level cost diamonds once level 6
                    // is unlocked. Example: unlocked level 10 makes levels 7 and up cost lv
                    // diamonds, so level 7 costs 7 diamonds, while level 6 (6 + 1 < 8) costs gold.
                    if (lv+1 >= ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv() - 2 && ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv() >= 6)
                    {
                        // A failed charge breaks out of the park scan: nothing is created and no
                        // counts change.
                        if (!ControlsBase<UserBaseInfoControl>.Instance.addDiamond(isFree ? 0 : -lv))
                        {
                            break;
                        }
                        else
                        {
                            GameObject go = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Car/Car"));
                            go.transform.SetParent(item.Value.transform, false);
                            go.transform.localPosition = new Vector3(0, 20);
                            go.GetComponent<Car>().m_CarId = carId;
                            go.GetComponent<Car>().m_ParkSpaceId = item.Key;
                            go.GetComponent<Car>().m_CarLv = lv;
                            go.GetComponent<Car>().m_CarPrice = price;
                            go.GetComponent<Car>().InitCar();
                            // The new car starts at half alpha and turns opaque when the flying
                            // icon lands, 0.4 real seconds later.
                            go.GetComponent<Image>().DOFade(0.5f, 0);
                            bool isFreeUpgrade = false;
                            // Only a car four levels below the top unlocked level can offer the
                            // upgrade, with a 1 in 5 chance because Random.Range(0, 5) returns 0
                            // to 4.
                            if (lv == ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv() - 4 && ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv() >= 6 && UnityEngine.Random.Range(0, 5) == 0)
                            {
                                UIPanelManager.Instance.PushPanel(PanelType.FreeUpgrade);
                                Transform trans = UIPanelManager.Instance.GetPeekPanel().transform;
                                trans.GetComponent<FreeUpgrade>().PlayAnimation(lv);
                                // The upgrade applies only after a rewarded ad completes: the car
                                // rises one level and is rebuilt, the panel closes, any open shop
                                // is destroyed and the car pulses. A skipped ad only shows a tip.
                                trans.transform.Find("background").Find("btn").GetComponent<Button>().onClick.AddListener(() => {
                                    Util.Singleton<AdControl>.Instance.ShowRwAd("xc_video",new Callback(()=>
                                    {
                                        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                                        {
                                            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayWatchAd++;
                                            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CountAds++;
                                        }
                                        else
                                        {
                                            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTodayWatchAd++;
                                        }
                                        // This flag is set inside the ad callback, which runs
                                        // later when the button is pressed.
                                        isFreeUpgrade = true;
                                        go.GetComponent<Car>().m_CarLv += 1;
                                        go.GetComponent<Car>().InitCar();
                                        UIPanelManager.Instance.PopPanel();
                                        Destroy(GameObject.Find("Shop(Clone)"));
                                        DOTween.Sequence().Append(go.transform.DOScale(new Vector3(0.5f, 0.5f), 0.15f*Time.timeScale)).Append(go.transform.DOScale(new Vector3(0.35f, 0.35f), 0.15f * Time.timeScale)).Append(go.transform.DOScale(new Vector3(0.5f, 0.5f), 0.15f * Time.timeScale)).Append(go.transform.DOScale(new Vector3(0.35f, 0.35f), 0.15f * Time.timeScale));
                                    }),new Callback(()=> { PopDialogControl.Instance.popTipsView("广告未展示或跳过"); }),null);
                                });
                            }
                            // The flying icon is first placed on the buy button, then reparented
                            // with worldPositionStays true so it keeps that on-screen spot. It
                            // then slides to the park space plus the (0, 20) car offset.
                            GameObject itemCar = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Car/itemCar"));
                            if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                            {
                                itemCar.GetComponent<Image>().sprite = ParkSpace.GetParkIcon(lv);
                            }
                            else
                            {
                                itemCar.GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Car_Parking_Beach/Car_Parking_Beach_" + lv);
                            }
                            itemCar.GetComponent<Image>().SetNativeSize();
                            itemCar.transform.SetParent(m_BuyCarBtn.transform, false);
                            itemCar.transform.SetParent(item.Value.transform.parent.transform, true);
                            itemCar.transform.localScale = new Vector3(0.35f, 0.35f);
                            itemCar.transform.DOLocalMove(item.Value.transform.localPosition + new Vector3(0, 20), 0.4f*Time.timeScale);
                            DOTween.Sequence().AppendInterval(0.4f * Time.timeScale).AppendCallback(()=> 
                            {
                                go.GetComponent<Image>().DOFade(1f, 0);
                            });
                            // At 0.45 s, just after landing, free or discounted cars pulse twice
                            // and the flying icon is destroyed.
                            DOTween.Sequence().AppendInterval(0.45f * Time.timeScale).AppendCallback(()=> 
                            {
                                if(isFree||isDiscount)
                                {
                                    DOTween.Sequence().Append(go.transform.DOScale(new Vector3(0.5f, 0.5f), 0.15f * Time.timeScale)).Append(go.transform.DOScale(new Vector3(0.35f, 0.35f), 0.15f * Time.timeScale)).Append(go.transform.DOScale(new Vector3(0.5f, 0.5f), 0.15f * Time.timeScale)).Append(go.transform.DOScale(new Vector3(0.35f, 0.35f), 0.15f * Time.timeScale));
                                }
                                Destroy(itemCar);
                            });
                            // The car is registered and the space marked occupied before the
                            // counts are updated.
                            ControlsBase<CarControl>.Instance.AddCar(carId, go.GetComponent<Car>());
                            item.Value.m_CarId = carId;
                            // A free car leaves the scan here, skipping the per-level purchase
                            // count and the shop refresh for that level.
                            if (isFree)
                            {
                                break;
                            }
                            if (isFreeUpgrade)
                            {
                                lv--;
                            }
                        }
                        // lv must be at least 1 and within the count array's length, or this index
                        // throws.
                        buyCarCount[lv - 1]++;
                        if (ShopView.Instance)
                        {
                            ShopView.Instance.RefreshView(lv - 1);
                        }
                        ControlsBase<UserBaseInfoControl>.Instance.setBuyCarCount(buyCarCount);
                        break;
                    }
                    else
                    {
                        // Gold branch: addGold with a negative amount is used as the payment
                        // check; false means the purchase does not happen.
                        if (!ControlsBase<UserBaseInfoControl>.Instance.addGold(-price))
                        {
                            break;
                        }
                        else
                        {
                            // Same build sequence as the diamond branch: create, initialise at
                            // half alpha, maybe offer the ad upgrade, fly the icon in, then
                            // register.
                            GameObject carObj = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Car/Car"));
                            carObj.transform.SetParent(item.Value.transform, false);
                            carObj.transform.localPosition = new Vector3(0, 20);
                            carObj.GetComponent<Car>().m_CarId = carId;
                            carObj.GetComponent<Car>().m_ParkSpaceId = item.Key;
                            carObj.GetComponent<Car>().m_CarLv = lv;
                            carObj.GetComponent<Car>().m_CarPrice = price;
                            carObj.GetComponent<Car>().InitCar();
                            carObj.GetComponent<Image>().DOFade(0.5f, 0);
                            bool isFreeUpgrade = false;
                            if (lv == ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv() - 4 && ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv() >= 6 && UnityEngine.Random.Range(0, 5) == 0)
                            {
                                UIPanelManager.Instance.PushPanel(PanelType.FreeUpgrade);
                                Transform trans = UIPanelManager.Instance.GetPeekPanel().transform;
                                trans.GetComponent<FreeUpgrade>().PlayAnimation(lv);
                                trans.transform.Find("background").Find("btn").GetComponent<Button>().onClick.AddListener(() => {
                                    Util.Singleton<AdControl>.Instance.ShowRwAd("xc_video",new Callback(()=> 
                                    {
                                        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                                        {
                                            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayWatchAd++;
                                            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CountAds++;
                                        }
                                        else
                                        {
                                            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTodayWatchAd++;
                                        }
                                        isFreeUpgrade = true;
                                        carObj.GetComponent<Car>().m_CarLv += 1;
                                        carObj.GetComponent<Car>().InitCar();
                                        UIPanelManager.Instance.PopPanel();
                                        Destroy(GameObject.Find("Shop(Clone)"));
                                        DOTween.Sequence().Append(carObj.transform.DOScale(new Vector3(0.5f, 0.5f), 0.15f * Time.timeScale)).Append(carObj.transform.DOScale(new Vector3(0.35f, 0.35f), 0.15f * Time.timeScale)).Append(carObj.transform.DOScale(new Vector3(0.5f, 0.5f), 0.15f * Time.timeScale)).Append(carObj.transform.DOScale(new Vector3(0.35f, 0.35f), 0.15f * Time.timeScale));
                                    }), new Callback(() => { PopDialogControl.Instance.popTipsView("广告未展示或跳过"); }), null);
                                });
                            }
                            GameObject itemCar = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Car/itemCar"));
                            if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                            {
                                itemCar.GetComponent<Image>().sprite = ParkSpace.GetParkIcon(lv);
                            }
                            else
                            {
                                itemCar.GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Car_Parking_Beach/Car_Parking_Beach_" + lv);
                            }
                            itemCar.GetComponent<Image>().SetNativeSize();
                            itemCar.transform.SetParent(m_BuyCarBtn.transform, false);
                            itemCar.transform.SetParent(item.Value.transform.parent.transform, true);
                            itemCar.transform.localScale = new Vector3(0.35f, 0.35f);
                            itemCar.transform.DOLocalMove(item.Value.transform.localPosition + new Vector3(0, 20), 0.4f * Time.timeScale);
                            DOTween.Sequence().AppendInterval(0.4f * Time.timeScale).AppendCallback(() =>
                            {
                                carObj.GetComponent<Image>().DOFade(1f, 0);
                            });
                            DOTween.Sequence().AppendInterval(0.45f * Time.timeScale).AppendCallback(() =>
                            {
                                if (isFree||isDiscount)
                                {
                                    DOTween.Sequence().Append(carObj.transform.DOScale(new Vector3(0.5f, 0.5f), 0.15f * Time.timeScale)).Append(carObj.transform.DOScale(new Vector3(0.35f, 0.35f), 0.15f * Time.timeScale)).Append(carObj.transform.DOScale(new Vector3(0.5f, 0.5f), 0.15f * Time.timeScale)).Append(carObj.transform.DOScale(new Vector3(0.35f, 0.35f), 0.15f * Time.timeScale));
                                }
                                Destroy(itemCar);
                            });
                            // In the plain theme both payment branches register the car with
                            // AddCar.
                            ControlsBase<CarControl>.Instance.AddCar(carId, carObj.GetComponent<Car>());
                            item.Value.m_CarId = carId;
                            if (isFree)
                            {
                                break;
                            }
                            if (isFreeUpgrade)
                            {
                                lv--;
                            }
                        }
                        buyCarCount[lv - 1]++;
                        if (ShopView.Instance)
                        {
                            ShopView.Instance.RefreshView(lv - 1);
                        }
                        ControlsBase<UserBaseInfoControl>.Instance.setBuyCarCount(buyCarCount);
                        break;
                    }
                }
                else
                {
                    // Beach theme: same diamond rule, measured against the beach unlock level.
                    if (lv + 1 >= ControlsBase<UserBaseInfoControl>.Instance.getBeachUnlockCarLv() - 2 && ControlsBase<UserBaseInfoControl>.Instance.getBeachUnlockCarLv() >= 6)
                    {
                        if (!ControlsBase<UserBaseInfoControl>.Instance.addDiamond(isFree ? 0 : -lv))
                        {
                            break;
                        }
                        else
                        {
                            // Same car creation as the plain theme, but registered with
                            // AddBeachCar further down.
                            GameObject go = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Car/Car"));
                            go.transform.SetParent(item.Value.transform, false);
                            go.transform.localPosition = new Vector3(0, 20);
                            go.GetComponent<Car>().m_CarId = carId;
                            go.GetComponent<Car>().m_ParkSpaceId = item.Key;
                            go.GetComponent<Car>().m_CarLv = lv;
                            go.GetComponent<Car>().m_CarPrice = price;
                            go.GetComponent<Car>().InitCar();
                            go.GetComponent<Image>().DOFade(0.5f, 0);
                            bool isFreeUpgrade = false;
                            if (lv == ControlsBase<UserBaseInfoControl>.Instance.getBeachUnlockCarLv() - 4 && ControlsBase<UserBaseInfoControl>.Instance.getBeachUnlockCarLv() >= 6 && UnityEngine.Random.Range(0, 5) == 0)
                            {
                                UIPanelManager.Instance.PushPanel(PanelType.FreeUpgrade);
                                Transform trans = UIPanelManager.Instance.GetPeekPanel().transform;
                                trans.GetComponent<FreeUpgrade>().PlayAnimation(lv);
                                trans.transform.Find("background").Find("btn").GetComponent<Button>().onClick.AddListener(() => {
                                    Util.Singleton<AdControl>.Instance.ShowRwAd("xc_video", new Callback(() =>
                                   {
                                        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                                        {
                                            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayWatchAd++;
                                            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CountAds++;
                                        }
                                        else
                                        {
                                            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTodayWatchAd++;
                                        }
                                        isFreeUpgrade = true;
                                        go.GetComponent<Car>().m_CarLv += 1;
                                        go.GetComponent<Car>().InitCar();
                                        UIPanelManager.Instance.PopPanel();
                                        Destroy(GameObject.Find("Shop(Clone)"));
                                       DOTween.Sequence().Append(go.transform.DOScale(new Vector3(0.5f, 0.5f), 0.15f * Time.timeScale)).Append(go.transform.DOScale(new Vector3(0.35f, 0.35f), 0.15f * Time.timeScale)).Append(go.transform.DOScale(new Vector3(0.5f, 0.5f), 0.15f * Time.timeScale)).Append(go.transform.DOScale(new Vector3(0.35f, 0.35f), 0.15f * Time.timeScale));
                                   }), new Callback(() => { PopDialogControl.Instance.popTipsView("广告未展示或跳过"); }),null);
                                });
                            }
                            GameObject itemCar = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Car/itemCar"));
                            if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                            {
                                itemCar.GetComponent<Image>().sprite = ParkSpace.GetParkIcon(lv);
                            }
                            else
                            {
                                itemCar.GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Car_Parking_Beach/Car_Parking_Beach_" + lv);
                            }
                            itemCar.GetComponent<Image>().SetNativeSize();
                            itemCar.transform.SetParent(m_BuyCarBtn.transform, false);
                            itemCar.transform.SetParent(item.Value.transform.parent.transform, true);
                            itemCar.transform.localScale = new Vector3(0.35f, 0.35f);
                            itemCar.transform.DOLocalMove(item.Value.transform.localPosition + new Vector3(0, 20), 0.4f * Time.timeScale);
                            DOTween.Sequence().AppendInterval(0.4f * Time.timeScale).AppendCallback(() =>
                            {
                                go.GetComponent<Image>().DOFade(1f, 0);
                            });
                            DOTween.Sequence().AppendInterval(0.45f * Time.timeScale).AppendCallback(() =>
                            {
                                if (isFree||isDiscount)
                                {
                                    DOTween.Sequence().Append(go.transform.DOScale(new Vector3(0.5f, 0.5f), 0.15f * Time.timeScale)).Append(go.transform.DOScale(new Vector3(0.35f, 0.35f), 0.15f * Time.timeScale)).Append(go.transform.DOScale(new Vector3(0.5f, 0.5f), 0.15f * Time.timeScale)).Append(go.transform.DOScale(new Vector3(0.35f, 0.35f), 0.15f * Time.timeScale));
                                }
                                Destroy(itemCar);
                            });
                            // The beach branch registers with AddBeachCar, the beach counterpart
                            // of the AddCar used in the plain branches.
                            ControlsBase<CarControl>.Instance.AddBeachCar(carId, go.GetComponent<Car>());
                            item.Value.m_CarId = carId;
                            // Unlike the plain theme, the beach branches also add to the per-level
                            // obtained-car counts (GetCarCount or BeachGetCarCount). A free car
                            // records this before leaving.
                            if (isFree)
                            {
                                if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                                {
                                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetCarCount[lv - 1]++;
                                }
                                else
                                {
                                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGetCarCount[lv - 1]++;
                                }
                                break;
                            }
                            // The obtained-car count is increased on both paths, before the
                            // upgrade flag's lv-- changes which purchase slot is counted below.
                            if (isFreeUpgrade)
                            {
                                if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                                {
                                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetCarCount[lv - 1]++;
                                }
                                else
                                {
                                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGetCarCount[lv - 1]++;
                                }
                                lv--;
                            }
                            else
                            {
                                if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                                {
                                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetCarCount[lv - 1]++;
                                }
                                else
                                {
                                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGetCarCount[lv - 1]++;
                                }
                            }
                        }
                        
                        // Beach purchase counts are written back with setBeachBuyCarCount.
                        buyCarCount[lv - 1]++;
                        if (ShopView.Instance)
                        {
                            ShopView.Instance.RefreshView(lv - 1);
                        }
                        ControlsBase<UserBaseInfoControl>.Instance.setBeachBuyCarCount(buyCarCount);
                        break;
                    }
                    else
                    {
                        // Beach gold branch: same payment check and build sequence as the plain
                        // gold branch.
                        if (!ControlsBase<UserBaseInfoControl>.Instance.addGold(-price))
                        {
                            break;
                        }
                        else
                        {
                            GameObject carObj = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Car/Car"));
                            carObj.transform.SetParent(item.Value.transform, false);
                            carObj.transform.localPosition = new Vector3(0, 20);
                            carObj.GetComponent<Car>().m_CarId = carId;
                            carObj.GetComponent<Car>().m_ParkSpaceId = item.Key;
                            carObj.GetComponent<Car>().m_CarLv = lv;
                            carObj.GetComponent<Car>().m_CarPrice = price;
                            carObj.GetComponent<Car>().InitCar();
                            carObj.GetComponent<Image>().DOFade(0.5f, 0);
                            bool isFreeUpgrade = false;
                            if (lv == ControlsBase<UserBaseInfoControl>.Instance.getBeachUnlockCarLv() - 4 && ControlsBase<UserBaseInfoControl>.Instance.getBeachUnlockCarLv() >= 6 && UnityEngine.Random.Range(0, 5) == 0)
                            {
                                UIPanelManager.Instance.PushPanel(PanelType.FreeUpgrade);
                                Transform trans = UIPanelManager.Instance.GetPeekPanel().transform;
                                trans.GetComponent<FreeUpgrade>().PlayAnimation(lv);
                                trans.transform.Find("background").Find("btn").GetComponent<Button>().onClick.AddListener(() => {
                                    Util.Singleton<AdControl>.Instance.ShowRwAd("xc_video", new Callback(() =>
                                   {
                                       if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                                       {
                                           ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayWatchAd++;
                                           ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CountAds++;
                                       }
                                       else
                                       {
                                           ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTodayWatchAd++;
                                       }
                                       isFreeUpgrade = true;
                                       carObj.GetComponent<Car>().m_CarLv += 1;
                                       carObj.GetComponent<Car>().InitCar();
                                       UIPanelManager.Instance.PopPanel();
                                       Destroy(GameObject.Find("Shop(Clone)"));
                                       DOTween.Sequence().Append(carObj.transform.DOScale(new Vector3(0.5f, 0.5f), 0.15f * Time.timeScale)).Append(carObj.transform.DOScale(new Vector3(0.35f, 0.35f), 0.15f * Time.timeScale)).Append(carObj.transform.DOScale(new Vector3(0.5f, 0.5f), 0.15f * Time.timeScale)).Append(carObj.transform.DOScale(new Vector3(0.35f, 0.35f), 0.15f * Time.timeScale));
                                   }), new Callback(() => { PopDialogControl.Instance.popTipsView("广告未展示或跳过"); }),null);
                                });
                            }
                            GameObject itemCar = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Car/itemCar"));
                            if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                            {
                                itemCar.GetComponent<Image>().sprite = ParkSpace.GetParkIcon(lv);
                            }
                            else
                            {
                                itemCar.GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Car_Parking_Beach/Car_Parking_Beach_" + lv);
                            }
                            itemCar.GetComponent<Image>().SetNativeSize();
                            itemCar.transform.SetParent(m_BuyCarBtn.transform, false);
                            itemCar.transform.SetParent(item.Value.transform.parent.transform, true);
                            itemCar.transform.localScale = new Vector3(0.35f, 0.35f);
                            itemCar.transform.DOLocalMove(item.Value.transform.localPosition + new Vector3(0, 20), 0.4f * Time.timeScale);
                            DOTween.Sequence().AppendInterval(0.4f * Time.timeScale).AppendCallback(() =>
                            {
                                carObj.GetComponent<Image>().DOFade(1f, 0);
                            });
                            DOTween.Sequence().AppendInterval(0.45f * Time.timeScale).AppendCallback(() =>
                            {
                                if (isFree||isDiscount)
                                {
                                    DOTween.Sequence().Append(carObj.transform.DOScale(new Vector3(0.5f, 0.5f), 0.15f * Time.timeScale)).Append(carObj.transform.DOScale(new Vector3(0.35f, 0.35f), 0.15f * Time.timeScale)).Append(carObj.transform.DOScale(new Vector3(0.5f, 0.5f), 0.15f * Time.timeScale)).Append(carObj.transform.DOScale(new Vector3(0.35f, 0.35f), 0.15f * Time.timeScale));
                                }
                                Destroy(itemCar);
                            });
                            // Registered with AddBeachCar, as in the beach diamond branch.
                            ControlsBase<CarControl>.Instance.AddBeachCar(carId, carObj.GetComponent<Car>());
                            item.Value.m_CarId = carId;
                            if (isFree)
                            {
                                if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                                {
                                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetCarCount[lv - 1]++;
                                }
                                else
                                {
                                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGetCarCount[lv - 1]++;
                                }
                                break;
                            }
                            if (isFreeUpgrade)
                            {
                                if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                                {
                                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetCarCount[lv - 1]++;
                                }
                                else
                                {
                                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGetCarCount[lv - 1]++;
                                }
                                lv--;
                            }
                            else
                            {
                                if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                                {
                                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetCarCount[lv - 1]++;
                                }
                                else
                                {
                                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGetCarCount[lv - 1]++;
                                }
                            }
                        }
                        
                        // lv must still be at least 1 here, as in the other branches.
                        buyCarCount[lv - 1]++;
                        if (ShopView.Instance)
                        {
                            ShopView.Instance.RefreshView(lv - 1);
                        }
                        ControlsBase<UserBaseInfoControl>.Instance.setBeachBuyCarCount(buyCarCount);
                        break;
                    }
                }
            }
        }
        // Reached only when no park space is free and has no gift on it.
        if (!isBuy)
        {
            ControlsBase<PopDialogControl>.Instance.popTipsView("没有更多空间");
        }
        //刷新车数量界面
        if (ShopView.Instance)
        {
            ShopView.Instance.RefreshView();
        }
        RefreshView();
        SaveDataManager.Instance.SaveDate();
    }


    public void BuyCar2(int lv, bool isFree = false)
    {
        //更新状态
        m_BuyCarCount++;
        // Same purchase counter as BuyCar, but the 37th purchase shows an interstitial ad instead
        // of a rewarded one.
        if (m_BuyCarCount >= 37)
        {
            m_BuyCarCount = 0;
            Util.Singleton<AdControl>.Instance.ShowIntAd("new_car_video");
        }
        bool isBuy = false;
        // Same space search and id choice as BuyCar, but the purchase always costs gold and the
        // car goes to the registry of the active theme.
        foreach (var item in ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj)
        {
            if (item.Value.m_CarId == 0 && !GiftContral.Instance.CheckParkIsHaveObject(item.Value.transform))
            {
                int carId = 0;
                isBuy = true;
                //先找到一个可购买的位置，给它一个Id
                for (int i = 1; i <= 15; i++)
                {
                    if(ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                    {
                        if (ControlsBase<CarControl>.Instance.m_dictCarObj.ContainsKey(i))
                        {
                            continue;
                        }
                        else
                        {
                            carId = i;
                            break;
                        }
                    }
                    if (!ControlsBase<CarControl>.Instance.m_dictBeachCarObj.ContainsKey(i))
                    {
                        carId = i;
                        break;
                    }
                }
                int[] buyCarCount = ControlsBase<UserBaseInfoControl>.Instance.getBuyCarCount();
                if(ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                {
                    buyCarCount = ControlsBase<UserBaseInfoControl>.Instance.getBuyCarCount();
                }
                else
                {
                    buyCarCount = ControlsBase<UserBaseInfoControl>.Instance.getBeachBuyCarCount();
                }
                double price = 0;
                price = CarPrice.Instacen.GetCarPrice(lv);
                // A free purchase also destroys any open shop before paying a price of zero.
                if (isFree)
                {
                    Destroy(GameObject.Find("Shop(Clone)"));
                    price = 0;
                }
                if (!ControlsBase<UserBaseInfoControl>.Instance.addGold(-price))
                {
                    break;
                }
                else
                {
                    // Here UpdateBuyCarTime runs only after the gold payment succeeds.
                    CarPrice.Instacen.UpdateBuyCarTime(lv);
                    GameObject go = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Car/Car"));
                    go.transform.SetParent(item.Value.transform,false);
                    go.transform.localPosition = new Vector3(0,20);
                    go.GetComponent<Car>().m_CarId = carId;
                    go.GetComponent<Car>().m_ParkSpaceId = item.Key;
                    go.GetComponent<Car>().m_CarLv = lv;
                    go.GetComponent<Car>().m_CarPrice = price;
                    go.GetComponent<Car>().InitCar();
                    go.GetComponent<Image>().DOFade(0.5f, 0);
                    bool isFreeUpgrade = false;
                    // The upgrade offer depends only on the plain unlock level being at least 6,
                    // with a 1 in 5 chance for any bought level.
                    if (ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv() >= 6)
                    {
                        int rdm = UnityEngine.Random.Range(0, 5);
                        Debug.Log("购买汽车随机概率:" + rdm);
                        if (rdm == 0)
                        {
                            UIPanelManager.Instance.PushPanel(PanelType.FreeUpgrade);
                            Transform trans = UIPanelManager.Instance.GetPeekPanel().transform;
                            trans.GetComponent<FreeUpgrade>().PlayAnimation(lv);
                            // Same rewarded-ad upgrade as BuyCar, except that the panel is popped
                            // after the pulse animation is queued.
                            trans.transform.Find("background").Find("btn").GetComponent<Button>().onClick.AddListener(() => {
                                Util.Singleton<AdControl>.Instance.ShowRwAd("xc_video",new Callback(()=> {
                                    if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                                    {
                                        ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayWatchAd++;
                                        ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CountAds++;
                                    }
                                    else
                                    {
                                        ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTodayWatchAd++;
                                    }
                                    isFreeUpgrade = true;
                                    go.GetComponent<Car>().m_CarLv += 1;
                                    go.GetComponent<Car>().InitCar();
                                    Destroy(GameObject.Find("Shop(Clone)"));
                                    DOTween.Sequence().Append(go.transform.DOScale(new Vector3(0.5f, 0.5f), 0.15f * Time.timeScale)).Append(go.transform.DOScale(new Vector3(0.35f, 0.35f), 0.15f * Time.timeScale)).Append(go.transform.DOScale(new Vector3(0.5f, 0.5f), 0.15f * Time.timeScale)).Append(go.transform.DOScale(new Vector3(0.35f, 0.35f), 0.15f * Time.timeScale));
                                    UIPanelManager.Instance.PopPanel();
                                }), new Callback(()=> { PopDialogControl.Instance.popTipsView("广告未展示或跳过"); }), null);
                            });
                        }
                    }
                    GameObject itemCar = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Car/itemCar"));
                    if(ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                    {
                        itemCar.GetComponent<Image>().sprite = ParkSpace.GetParkIcon(lv);
                    }
                    else
                    {
                        itemCar.GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Car_Parking_Beach/Car_Parking_Beach_" + lv);
                    }
                    itemCar.GetComponent<Image>().SetNativeSize();
                    itemCar.transform.SetParent(m_BuyCarBtn.transform, false);
                    itemCar.transform.SetParent(item.Value.transform.parent.transform, true);
                    itemCar.transform.localScale = new Vector3(0.35f, 0.35f);
                    itemCar.transform.DOLocalMove(item.Value.transform.localPosition + new Vector3(0, 20), 0.4f*Time.timeScale);
                    DOTween.Sequence().AppendInterval(0.4f * Time.timeScale).AppendCallback(() => 
                    {
                        go.GetComponent<Image>().DOFade(1f, 0);
                    });
                    DOTween.Sequence().AppendInterval(0.45f * Time.timeScale).AppendCallback(()=> 
                    {
                        // Only free purchases pulse here, since this method has no discount flag.
                        if(isFree)
                        {
                            DOTween.Sequence().Append(go.transform.DOScale(new Vector3(0.5f, 0.5f), 0.15f * Time.timeScale)).Append(go.transform.DOScale(new Vector3(0.35f, 0.35f), 0.15f * Time.timeScale)).Append(go.transform.DOScale(new Vector3(0.5f, 0.5f), 0.15f * Time.timeScale)).Append(go.transform.DOScale(new Vector3(0.35f, 0.35f), 0.15f * Time.timeScale));
                        }
                        Destroy(itemCar);
                    });
                    if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                    {
                        ControlsBase<CarControl>.Instance.AddCar(carId, go.GetComponent<Car>());
                    }
                    else
                    {
                        ControlsBase<CarControl>.Instance.AddBeachCar(carId, go.GetComponent<Car>());
                    }
                    item.Value.m_CarId = carId;
                    if (isFree)
                    {
                        break;
                    }
                    if(isFreeUpgrade)
                    {
                        lv--;
                    }
                    
                }
                // Reached after a successful purchase that was not free. Counts are saved to the
                // active theme's array.
                buyCarCount[lv - 1]++;
                if(ShopView.Instance)
                {
                    ShopView.Instance.RefreshView(lv - 1);
                }
                if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                {
                    ControlsBase<UserBaseInfoControl>.Instance.setBuyCarCount(buyCarCount);
                }
                else
                {
                    ControlsBase<UserBaseInfoControl>.Instance.setBeachBuyCarCount(buyCarCount);
                }
                break;
            }
        }
        if (!isBuy)
        {
            ControlsBase<PopDialogControl>.Instance.popTipsView("没有更多空间");
        }
        //刷新车数量界面
        if (ShopView.Instance)
        {
            ShopView.Instance.RefreshView();
        }
        RefreshView();
        SaveDataManager.Instance.SaveDate();
    }
    #endregion
   
    //小猪运钞车
    #region
    public void PigBonus()
    {
        // The speed-up variant of the prefab is chosen from m_IsSpeedUp at spawn time.
        GameObject go = null;
        if (m_IsSpeedUp)
        {
            go = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/RoadCar/SpeedUpPig"));
        }
        else
        {
            go = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/RoadCar/Pig"));
            Debug.Log("创建运钞车");
        }
        go.transform.SetParent(m_CarRoad.transform, false);
        // The pig enters from (-130, 350) and moves linearly to (-270, -200), where road cars
        // start. After one real second, DOPlay starts the tweens that target its transform.
        go.transform.localPosition = new Vector3(-130, 350f);
        go.transform.localScale = Vector3.one;
        
        go.transform.DOLocalMove(new Vector3(-270, -200), 1 * Time.timeScale).SetEase(Ease.Linear);

        DOTween.Sequence().AppendInterval(1 * Time.timeScale).AppendCallback(() => {
            go.transform.DOPlay();
        });
    }
    #endregion

    //合并汽车
    #region
    public void CarMerger()
    {
        // Every merge adds to the daily counter (and the plain theme's lifetime counter). Every
        // 11th merge plays a rewarded ad with no callbacks.
        m_MergerCarCount++;
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
        {
            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayMergeCar++;
            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CountMergeCar++;
        }
        else
        {
            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTodayMergeCar++;
        }
        if (m_MergerCarCount>=11)
        {
            m_MergerCarCount = 0;
            Util.Singleton<AdControl>.Instance.ShowRwAd("xc_video");
        }
    }
    #endregion

    //赠送汽车
    #region
    public void CarGift()
    {
        // Every 10th gift car plays a rewarded ad with no callbacks, then the count restarts.
        m_GiftCarCount++;
        if (m_GiftCarCount >= 10)
        {
            m_GiftCarCount = 0;
            Util.Singleton<AdControl>.Instance.ShowRwAd("new_car_video");
        }
    }
    #endregion

    //进球
    #region
    public void CarGoal(int lv)
    {
        AudioManager.PlayEffectAudio("gold");
        // The lap reward is CoinByCircle for the car's level; m_IncomeMul is not applied here.
        double gold = CarPrice.Instacen.GetCarInfo(lv).CoinByCircle;
        ControlsBase<UserBaseInfoControl>.Instance.addGold(gold);
        GameObject go = null;
        if(ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
        {
            go = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Goal/AddGold"));
        }
        else
        {
            go = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Goal/BeachAddGold"));
        }
        go.transform.Find("num").GetComponent<Text>().text = GoldConversion(gold);
        // Popup timeline: it rises a random 50 to 149 units over one real second, starts fading
        // after 0.5 s, fades over one second and is destroyed at 1.5 s.
        DOTween.Sequence().AppendCallback(() => {
            int r = UnityEngine.Random.Range(50,150);
            go.transform.DOBlendableLocalMoveBy(new Vector3(0, r), 1 * Time.timeScale);
            DOTween.Sequence().AppendInterval(0.5f * Time.timeScale).AppendCallback(()=> 
            {
                go.transform.Find("num").Find("Text").GetComponent<Text>().DOFade(0, 1 * Time.timeScale);
                go.transform.Find("num").Find("Image").GetComponent<Image>().DOFade(0, 1 * Time.timeScale);
                go.transform.Find("num").GetComponent<Text>().DOFade(0, 1 * Time.timeScale);
            });
        }).AppendInterval(1.5f*Time.timeScale).AppendCallback(() => { Destroy(go); });
        // The popup is placed 50 units above the goal, in the goal's parent space.
        go.transform.SetParent(m_Goal.transform.parent, false);
        go.transform.localPosition = m_Goal.transform.localPosition + new Vector3(0, 50);
        RefreshView();

        // Scales are reset before each pulse, so laps that arrive quickly restart from 1.3 and 1
        // rather than growing.
        m_Gold.transform.localScale = new Vector3(1.3f, 1.3f);
        DOTween.Sequence().Append(m_Gold.transform.DOScale(new Vector3(1.5f, 1.5f), 0.15f * Time.timeScale)).Append(m_Gold.transform.DOScale(new Vector3(1.3f, 1.3f), 0.15f * Time.timeScale));
        m_Goal.transform.localScale = Vector3.one;
        DOTween.Sequence().Append(m_Goal.transform.DOScale(new Vector3(1.3f, 1.3f), 0.15f*Time.timeScale)).Append(m_Goal.transform.DOScale(Vector3.one, 0.15f * Time.timeScale));
        GameObject effect = null;
        // The shared Coin_bomb effect from EffectManager is moved under the goal and destroyed two
        // real seconds later.
        effect = EffectManager.Instance.Coin_bomb;
        effect.transform.SetParent(m_Goal.transform, false);
        effect.transform.localPosition = Vector3.zero;
        DOTween.Sequence().AppendInterval(2 * Time.timeScale).AppendCallback(() => { Destroy(effect); });
        if (ShopView.Instance)
        {
            ShopView.Instance.RefreshView();
        }
        // Gold is saved after every lap.
        SaveDataManager.Instance.SaveDate();
    }
    #endregion
    
    #region 按钮系列
    public void ClickShop()
    {
        // The shop opens only once the active theme's unlocked car level reaches 6.
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
        {
            if(ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv() < 6)
            {
                PopDialogControl.Instance.popTipsView("解锁6级车后开放");
                return;
            }
            //防止穿透
            ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/Shop/Shop");
        }
        else
        {
            if (ControlsBase<UserBaseInfoControl>.Instance.getBeachUnlockCarLv() < 6)
            {
                PopDialogControl.Instance.popTipsView("解锁6级车后开放");
                return;
            }
            //防止穿透
            ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/Shop/Shop");
        }
    }

    //提速
    public void ClickSpeedUp()
    {
        // Gated on the plain player level (getLv) reaching 7 in either theme.
        if(ControlsBase<UserBaseInfoControl>.Instance.getLv() < 7)
        {
            PopDialogControl.Instance.popTipsView("七级解锁");
            return;
        }
        UIPanelManager.Instance.PushPanel(PanelType.SpeedUpView);
    }

    //填装货物奖励翻倍
    //利润增益
    public void RewardMulStart()
    {
        // The boost lasts 60 real seconds. The multiplier is 5, or 5 plus the effect of the type-1
        // equipment whose level equals the track level. Example: effect 2 shows X7.
        m_IsRewardMul = true;
        m_RewardMulTime = 60;
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
        {
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TrackLv == 0)
            {
                m_IncomeMul = 5;
            }
            else
            {
                foreach (var item in ControlsBase<EquipControl>.Instance.m_dictEquipData)
                {
                    if (item.Value.type == 1 && ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TrackLv == item.Value.lv)
                    {
                        m_IncomeMul = 5 + item.Value.effect;
                    }
                }
            }
        }
        else
        {
            // The beach check uses <= 0 where the plain theme tests == 0; both mean no track
            // upgrade.
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTrackLv <= 0)
            {
                m_IncomeMul = 5;
            }
            else
            {
                foreach (var item in ControlsBase<EquipControl>.Instance.m_dictEquipData)
                {
                    if (item.Value.type == 1 && ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTrackLv == item.Value.lv)
                    {
                        m_IncomeMul = 5 + item.Value.effect;
                    }
                }
            }
        }
        m_IncomeMultiple.text = "X" + m_IncomeMul;
    }

    //转回
    public void RewardMulEnd()
    {
        // Restores the base multiplier: 1, or 1 plus the matching equipment effect. Example:
        // effect 2 shows X3.
        m_IsRewardMul = false;
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
        {
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TrackLv == 0)
            {
                m_IncomeMul = 1;
            }
            else
            {
                foreach (var item in ControlsBase<EquipControl>.Instance.m_dictEquipData)
                {
                    if (item.Value.type == 1 && ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TrackLv == item.Value.lv)
                    {
                        m_IncomeMul = 1 + item.Value.effect;
                    }
                }
            }
        }
        else
        {
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTrackLv <= 0)
            {
                m_IncomeMul = 1;
            }
            else
            {
                foreach (var item in ControlsBase<EquipControl>.Instance.m_dictEquipData)
                {
                    if (item.Value.type == 1 && ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTrackLv == item.Value.lv)
                    {
                        m_IncomeMul = 1 + item.Value.effect;
                    }
                }
            }
        }
        m_IncomeMultiple.text = "X" + m_IncomeMul;
    }

    /// <summary>
    /// 加速开始
    /// </summary>
    public void SpeedUpStart(int time)
    {
        // A speed-up started while m_SpeedUpTween exists resets m_SpeedUp to scale 1 and pauses
        // that tween; SpeedUpEnd restarts it.
        if (m_SpeedUpTween != null)
        {
            m_SpeedUp.transform.DOScale(Vector3.one, 0f);
            m_SpeedUpTween.Pause();
        }
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
        {
            m_CarRoad.GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/game/Car_Road_02");
            // Speed is 2×, or 2 plus the rate of the type-2 gain whose level equals GainLv[1].
            // Example: rate 0.5 sets timeScale 2.5 and shows X2.5.
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GainLv[1] == 0)
            {
                Time.timeScale = 2f;
            }
            else
            {
                foreach (var item in ControlsBase<CarControl>.Instance.m_dictGainData)
                {
                    if (item.Value.type == 2 && ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GainLv[1] == item.Value.lv)
                    {
                        Time.timeScale = 2f + (float)item.Value.rate;
                    }
                }
            }
        }
        else
        {
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGainLv[1] == 0)
            {
                Time.timeScale = 2f;
            }
            else
            {
                foreach (var item in ControlsBase<CarControl>.Instance.m_dictGainData)
                {
                    if (item.Value.type == 2 && ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGainLv[1] == item.Value.lv)
                    {
                        Time.timeScale = 2f + (float)item.Value.rate;
                    }
                }
            }
        }
        m_SpeedMultiple.text = "X" + Time.timeScale;
        // Time is added, not replaced, so a boost started during another extends it.
        m_SpeedUpTime += time;
        m_IsSpeedUp = true;
        if(ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
        {
            m_SpeedUpEffect.SetActive(true);
            m_BeachSpeedUpEffect.SetActive(false);
        }
        else
        {
            m_SpeedUpEffect.SetActive(false);
            m_BeachSpeedUpEffect.SetActive(true);
        }
        m_SpeedUpTimePanle.SetActive(true);
        m_SpeedUpVideo.SetActive(false);
        // Each road car swaps its normal trail for the speed-up trail.
        foreach (var item in ControlsBase<RoadControl>.Instance.m_dictRoadCarObj)
        {
            item.Value.transform.Find("trail").gameObject.SetActive(false);
            item.Value.transform.Find("trailSpeedUp").gameObject.SetActive(true);
            if(ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
            {
                int carLv = ControlsBase<CarControl>.Instance.m_dictCarObj[item.Key].m_CarLv;
            }
            else
            {
                int carLv = ControlsBase<CarControl>.Instance.m_dictBeachCarObj[item.Key].m_CarLv;
            }
        }
        // Income is recalculated so the label shows the scaled rate, then the state is saved.
        CalculationSecondGold();
        SaveDataManager.Instance.SaveDate();
    }

    public void SpeedUpEnd()
    {
        // Replays the button tween that SpeedUpStart paused, when one exists.
        if (m_SpeedUpTween != null)
        {
            m_SpeedUpTween.Restart(true, -1);
        }
        m_SpeedUpEffect.SetActive(false);
        m_BeachSpeedUpEffect.SetActive(false);
        m_SpeedUpTimePanle.SetActive(false);
        m_SpeedUpVideo.SetActive(true);
        m_SpeedUpTime = 0f;
        m_IsSpeedUp = false;
        if(ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
        {
            m_CarRoad.GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/game/Car_Road_01");
            // Restores the base speed: 1, or 1 plus the matching type-2 gain rate. This differs
            // from the boosted value by exactly 1.
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GainLv[1] == 0)
            {
                Time.timeScale = 1f;
            }
            else
            {
                foreach (var item in ControlsBase<CarControl>.Instance.m_dictGainData)
                {
                    if (item.Value.type == 2 && ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GainLv[1] == item.Value.lv)
                    {
                        Time.timeScale = 1f + (float)item.Value.rate;
                    }
                }
            }
        }
        else
        {
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGainLv[1] == 0)
            {
                Time.timeScale = 1f;
            }
            else
            {
                foreach (var item in ControlsBase<CarControl>.Instance.m_dictGainData)
                {
                    if (item.Value.type == 2 && ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGainLv[1] == item.Value.lv)
                    {
                        Time.timeScale = 1f + (float)item.Value.rate;
                    }
                }
            }
        }
        m_SpeedMultiple.text = "X" + Time.timeScale;
        // Each road car gets its normal trail back.
        foreach (var item in ControlsBase<RoadControl>.Instance.m_dictRoadCarObj)
        {
            item.Value.transform.Find("trail").gameObject.SetActive(true);
            item.Value.transform.Find("trailSpeedUp").gameObject.SetActive(false);
        }
        // The label drops back to the unscaled income.
        CalculationSecondGold();
    }
    #endregion

    //三级金矿气泡
    #region
    public void Override_Gift()
    {

    }
    #endregion

    public void ClickCarGold()
    {
        // Currency exchange opens only once the active theme's unlocked car level reaches 10.
        if(ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
        {
            if (ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv() < 10)
            {
                PopDialogControl.Instance.popTipsView("解锁10级车后开放");
                return;
            }
            ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/New/CurrencyExchange");
        }
        else
        {
            if (ControlsBase<UserBaseInfoControl>.Instance.getBeachUnlockCarLv() < 10)
            {
                PopDialogControl.Instance.popTipsView("解锁10级车后开放");
                return;
            }
            ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/New/CurrencyExchange");
        }
    }

    public void ClickDiamond()
    {
        // Reward of 5 diamonds. The same value is written into the dialog's sure/num label and
        // granted after the ad completes.
        int diamond = 5;
        PopDialogControl.Instance.popDiamondDialog("观看视频,领取钻石", new PopDialogControl.Callback(() =>
        {
            // Only a completed rewarded ad counts the view and grants the diamonds; a skipped ad
            // shows a tip.
            Util.Singleton<AdControl>.Instance.ShowRwAd("xc_video",new Callback(()=> {
                if(ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                {
                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayWatchAd++;
                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CountAds++;
                }
                else
                {
                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTodayWatchAd++;
                }
                ControlsBase<UserBaseInfoControl>.Instance.addDiamond(diamond);
                RefreshView();
            }),new Callback(()=> { PopDialogControl.Instance.popTipsView("广告未展示或跳过"); }), null);

        }), null).transform.Find("background").Find("sure").Find("num").GetComponent<Text>().text = diamond.ToString();
    }


    public void ClickWheel()
    {
        // Gated on player level 5 (getLv).
        if (ControlsBase<UserBaseInfoControl>.Instance.getLv() < 5)
        {
            PopDialogControl.Instance.popTipsView("五级解锁");
            return;
        }
        UIPanelManager.Instance.PushPanel(PanelType.LuckyWheelView);
    }

    public void ClickTime()
    {
        // Opens the time prop page with no level check.
        ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/New/TimePropView");
    }

    public void ClickTask()
    {
        // Gated on player level 4 (getLv).
        if(ControlsBase<UserBaseInfoControl>.Instance.getLv() < 4)
        {
            PopDialogControl.Instance.popTipsView("四级解锁");
            return;
        }
        UIPanelManager.Instance.PushPanel(PanelType.TaskView);
    }

    public void ClickGain()
    {
        // Gated on the active theme's unlocked car level reaching 10.
        if(ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
        {
            if (ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv() < 10)
            {
                PopDialogControl.Instance.popTipsView("解锁12级车后开放");
                return;
            }
            ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/New/CarGainView");
        }
        else
        {
            if (ControlsBase<UserBaseInfoControl>.Instance.getBeachUnlockCarLv() < 10)
            {
                PopDialogControl.Instance.popTipsView("解锁12级车后开放");
                return;
            }
            ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/New/CarGainView");
        }
    }

    //主题切换
    public void ClickTheme(int id)
    {
        // Choosing the active theme does nothing. Any id other than 0 also needs plain unlocked
        // car level 20.
        if(ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == id)
        {
            return;
        }
        if(id!=0 && ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv() < 20)
        {
            PopDialogControl.Instance.popTipsView("解锁20级车后开放");
            return;
        }

        // Set for the length of InitGame below, so it opens the SwitchTheme dialog instead of the
        // Loading prefab.
        m_IsSwitchTheme = true;

        // Removes road cars, pigs and effects from the road while keeping the named layout
        // objects.
        foreach (Transform child in m_CarRoad.GetComponentsInChildren<Transform>())
        {
            if(child.name != "CarRoad" && child.name != "goal" && child.name != "StartAreaLayout" && child.name != "StartArea")            {
                Destroy(child.gameObject);
            }
        }
        // Removes gift boxes and their opening effects left on the park area.
        foreach (Transform child in m_CarPark[0].transform.parent.GetComponentsInChildren<Transform>())
        {
            if (child.name == "Gift(Clone)" || child.name== "Box_Open_Effect_01(Clone)")
            {
                Destroy(child.gameObject);
            }
        }
        // Each park space is emptied and reset. Its id of 0 is restored to i + 1 when InitGame
        // registers it again.
        foreach (var item in ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj)
        {
            item.Value.transform.Find("CarShadow").gameObject.SetActive(false);
            item.Value.transform.Find("tips").gameObject.SetActive(false);
            if(item.Value.transform.Find("Car(Clone)"))
            {
                Destroy(item.Value.transform.Find("Car(Clone)").gameObject);
            }
            item.Value.m_CarId = 0;
            item.Value.m_IsRun = false;
            item.Value.m_ParkSpaceId = 0;
        }
        // The new theme id is saved before rebuilding, so InitGame reads the new theme.
        ControlsBase<UserBaseInfoControl>.Instance.setThemeId(id);
        SaveDataManager.Instance.SaveDate();
        ControlsBase<CarParkControl>.Instance.Clear();
        ControlsBase<CarParkControl>.Instance.Clear();

        // Clearing RoadControl lets InitGame add road cars again without duplicate keys.
        ControlsBase<RoadControl>.Instance.Clear();
        m_StartList.Clear();
        // Ending the speed-up resets Time.timeScale and the road effects before the new theme's
        // board is built. InitGame may resume a saved boost for the new theme.
        SpeedUpEnd();
        m_GifCarTime = 0;
        m_PigBonusTime = 0;
        if(m_SpeedUpTween!=null)
        {
            m_SpeedUpTween.Pause();
        }
        // Rebuilds the board from the new theme's data, then the flag is cleared for later calls.
        InitGame();
        m_IsSwitchTheme = false;
    }

    //点击助手
    public void Click_Helper()
    {
        // Gated on player level 8 (getLv).
        if (ControlsBase<UserBaseInfoControl>.Instance.getLv() < 8)
        {
            PopDialogControl.Instance.popTipsView("八级解锁");
            return;
        }
        UIPanelManager.Instance.PushPanel(PanelType.HelperPanel);
    }

    //点击地图集
    public void Click_Map()
    {
        UIPanelManager.Instance.PushPanel(PanelType.MapPanel);
    }

    //点击投资
    public void Click_Invest()
    {
        // Gated on player level 6 (getLv).
        if (ControlsBase<UserBaseInfoControl>.Instance.getLv() < 6)
        {
            PopDialogControl.Instance.popTipsView("六级解锁");
            return;
        }
        UIPanelManager.Instance.PushPanel(PanelType.InvestPanel);
    }

    public void Click_CarShop()
    {
        // While a guide is active, these panels stay closed until its index passes 7. With no
        // GuidePanel instance, only the level check remains.
        if(GuidePanel.Instance!=null && GuidePanel.Instance.GetGuideIndex <= 7)
        {
            PopDialogControl.Instance.popTipsView("请先完成引导");
            return;
        }
        if (ControlsBase<UserBaseInfoControl>.Instance.getLv() < 3)
        {
            PopDialogControl.Instance.popTipsView("三级解锁");
            return;
        }
        UIPanelManager.Instance.PushPanel(PanelType.CarShopPanel);
    }

    public void Click_Weal()
    {
        if (GuidePanel.Instance != null && GuidePanel.Instance.GetGuideIndex <= 7)
        {
            PopDialogControl.Instance.popTipsView("请先完成引导");
            return;
        }
        UIPanelManager.Instance.PushPanel(PanelType.WealPanel);
    }

    public void Click_Tixian()
    {
        // The withdraw panel uses a lower bar: guide index 4 or above.
        if (GuidePanel.Instance != null && GuidePanel.Instance.GetGuideIndex < 4)
        {
            PopDialogControl.Instance.popTipsView("请先完成引导");
            return;
        }
        UIPanelManager.Instance.PushPanel(PanelType.WithdrawPanel);
    }

    public void Click_GetMaxCar()
    {
        // Blocked until the guide index passes 7 whenever a GuidePanel instance exists.
        if(GuidePanel.Instance!=null && GuidePanel.Instance.GetGuideIndex <= 7)
        {
            PopDialogControl.Instance.popTipsView("请先完成引导");
            return;
        }
        UIPanelManager.Instance.PushPanel(PanelType.MergeTargetPanel);
    }

    public void Click_Wallet()
    {
        // Same guide gate as the other panels; no level check.
        if (GuidePanel.Instance != null && GuidePanel.Instance.GetGuideIndex <= 7)
        {
            PopDialogControl.Instance.popTipsView("请先完成引导");
            return;
        }
        UIPanelManager.Instance.PushPanel(PanelType.WalletPanel);
    }

    public void Vibration()
    {
        // Only runs on Android with vibration enabled. It calls the activity's StartShock method
        // with the pattern and -1, and any exception is swallowed so a failed vibration never
        // reaches gameplay.
        if(ControlsBase<UserBaseInfoControl>.Instance.getVibrationState() == true && Application.platform == RuntimePlatform.Android)
        {
            try
            {
                long[] pattern = { 0, 50 }; // 停止 开启 停止 开启  
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    jc.GetStatic<AndroidJavaObject>("currentActivity").Call("StartShock", pattern, -1);
                }
            }
            catch (Exception exception)
            {
            }
        }
    }

    //刷新
    public void RefreshView()
    {
        // Redraws the labels and also sets Time.timeScale and m_IncomeMul again from the speed-up
        // and reward flags. It uses the same 2-or-1 plus gain rate and 5-or-1 plus effect rules as
        // the start and end methods.
        if(ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
        {
            //金币转换数值
            m_TotalGold.text = GoldConversion(ControlsBase<UserBaseInfoControl>.Instance.getGold());
            m_Brand_2.GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/game/crm_brand_2");
            m_Lv.text = ControlsBase<UserBaseInfoControl>.Instance.getLv().ToString();
            m_CarGold.text = GoldConversion(ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CarGold);
            m_Diamond.text = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Diamond.ToString();
            // The plain theme's experience bar comes from GetScheduleExp.
            m_ExpFill.fillAmount = ControlsBase<UserBaseInfoControl>.Instance.GetScheduleExp();

            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GainLv[1] == 0)
            {
                if (m_IsSpeedUp)
                {
                    Time.timeScale = 2;
                }
                else
                {
                    Time.timeScale = 1f;
                }
            }
            else
            {
                // The gain entry is matched by type 2 and level; with no match, timeScale keeps
                // its previous value.
                foreach (var item in ControlsBase<CarControl>.Instance.m_dictGainData)
                {
                    if (item.Value.type == 2 && ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GainLv[1] == item.Value.lv)
                    {
                        if (m_IsSpeedUp)
                        {
                            Time.timeScale = 2f + (float)item.Value.rate;
                        }
                        else
                        {
                            Time.timeScale = 1f + (float)item.Value.rate;
                        }
                    }
                }
            }
            m_SpeedMultiple.text = "X" + Time.timeScale;
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TrackLv == 0)
            {
                if (m_IsRewardMul)
                {
                    m_IncomeMul = 5;
                }
                else
                {
                    m_IncomeMul = 1;
                }
            }
            else
            {
                // The equipment entry is matched by type 1 and level; with no match, m_IncomeMul
                // keeps its previous value.
                foreach (var item in ControlsBase<EquipControl>.Instance.m_dictEquipData)
                {
                    if (item.Value.type == 1 && ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TrackLv == item.Value.lv)
                    {
                        if (m_IsRewardMul)
                        {
                            m_IncomeMul = 5 + item.Value.effect;
                        }
                        else
                        {
                            m_IncomeMul = 1 + item.Value.effect;
                        }
                    }
                }
            }
            m_IncomeMultiple.text = "X" + m_IncomeMul;
        }
        else
        {
            m_TotalGold.text = GoldConversion(ControlsBase<UserBaseInfoControl>.Instance.getBeachGold());
            m_BuyCarNeedGold.transform.Find("gold").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Beach_Game/beach_bill_01");
            m_Brand_2.transform.Find("gold").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Beach_Game/beach_bill_01");
            m_Brand_2.GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Beach_Game/beach_brand_01");
            m_Lv.text = ControlsBase<UserBaseInfoControl>.Instance.getBeachLv().ToString();
            m_CarGold.text = GoldConversion(ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachCarGold);
            m_Diamond.text = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDiamond.ToString();
            // Beach experience needed is level × 8. Example: level 3 with 12 exp fills half the
            // bar.
            float exp = ControlsBase<UserBaseInfoControl>.Instance.getBeachLv() * 8;
            m_ExpFill.fillAmount = ControlsBase<UserBaseInfoControl>.Instance.getBeachExp() / exp;

            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGainLv[1] == 0)
            {
                if (m_IsSpeedUp)
                {
                    Time.timeScale = 2;
                }
                else
                {
                    Time.timeScale = 1f;
                }
            }
            else
            {
                foreach (var item in ControlsBase<CarControl>.Instance.m_dictGainData)
                {
                    if (item.Value.type == 2 && ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGainLv[1] == item.Value.lv)
                    {
                        if (m_IsSpeedUp)
                        {
                            Time.timeScale = 2f + (float)item.Value.rate;
                        }
                        else
                        {
                            Time.timeScale = 1f + (float)item.Value.rate;
                        }
                    }
                }
            }
            m_SpeedMultiple.text = "X" + Time.timeScale;
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTrackLv == 0)
            {
                if (m_IsRewardMul)
                {
                    m_IncomeMul = 5;
                }
                else
                {
                    m_IncomeMul = 1;
                }
            }
            else
            {
                foreach (var item in ControlsBase<EquipControl>.Instance.m_dictEquipData)
                {
                    if (item.Value.type == 1 && ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTrackLv == item.Value.lv)
                    {
                        if (m_IsRewardMul)
                        {
                            m_IncomeMul = 5 + item.Value.effect;
                        }
                        else
                        {
                            m_IncomeMul = 1 + item.Value.effect;
                        }
                    }
                }
            }
            m_IncomeMultiple.text = "X" + m_IncomeMul;
        }
    }

    #region
    //显示引导
    public void ShowGuide()
    {
    }
    //展示回收栏
    public void ShowRecycle()
    {
        // Swaps the buy button for the recycle bar.
        m_Recycl.transform.ShowCanvasGroup();
        m_BuyCarBtn.HideCanvasGroup();
        // Looks up the active theme's car table. m_PickCarId must be set before this is called.
        int carLv = ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题 ? ControlsBase<CarControl>.Instance.m_dictCarObj[m_PickCarId].m_CarLv : ControlsBase<CarControl>.Instance.m_dictBeachCarObj[m_PickCarId].m_CarLv;
        // A car recycles for 1/100 of its level's purchase price. Example: a price of 50000 shows
        // 可获得:500.
        double priceLv = CarPrice.Instacen.GetCarPrice(carLv)/100;
        m_Recycl.transform.Find("Text").GetText().text = string.Format("可获得:{0}",ViewBase<GameView>.Instance.GoldConversion(priceLv));
    }

    //隐藏回收栏
    public void HideRecycle()
    {
        // Restores the buy button in place of the recycle bar.
        m_Recycl.transform.HideCanvasGroup();
        m_BuyCarBtn.ShowCanvasGroup();
    }

    #endregion

    public double CountOffLineReward(int seconds)
    {
        // Offline time is capped at 21600 seconds (6 hours). Example: 30000 seconds at a saved 35
        // per second gives 21600 × 35 = 756000.
        if (seconds >= 21600)
        {
            seconds = 21600;
        }
        // Uses the saved SecondGold, the unscaled value written by CalculationSecondGold, not
        // m_SecGold.
        return seconds * ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.SecondGold;
    }
}
