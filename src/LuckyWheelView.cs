/*
 * Runs a lucky wheel that allows up to 10 free spins per time slot, counted separately for each
 * theme. ClickFree and ClickDiamond refuse to start while m_IsRotate is set, then call
 * StartLottery. StartLottery picks one of six rewards, tweens the wheel to it, and after five
 * seconds clears the flag and pays out through RewardLogic. ClickFree counts the spin against the
 * active theme, and when three, six or nine spins are used the next one needs a rewarded ad.
 * CheckIsRefresh, run from Start, compares LOTTERY_TIME with the clock and resets both themes'
 * counters at the next slot boundary (noon, 18:00 or midnight), either at once or through a timer.
 */
using DG.Tweening;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
/// <summary>
/// 抽奖
/// </summary>
public class LuckyWheelView : BasePanel
{

    public GameObject Effect1;
    public Text schedule;
    public Image Wheel;
    public Image FreeBtn;
    public Button CloseBtn;
    /// <summary>
    /// False when the next free spin needs an ad. RefreshFreeBtn derives it from the used count.
    /// </summary>
    private bool isSkipAd = true;
    /// <summary>
    /// Reward index from 1 to 6, chosen by StartLottery and read by RewardLogic once the wheel
    /// stops.
    /// </summary>
    int m_RewardInd = 1;
    /// <summary>
    /// Set when a spin starts and cleared in its end callback. While it is set, closing the panel
    /// and starting another spin both do nothing.
    /// </summary>
    private bool m_IsRotate;
    /// <summary>
    /// Preference key whose stored time decides AddOnce; AddOnce lets one spin skip the slot limit,
    /// the ad and the counters.
    /// </summary>
    private string AddOnce_key="LAST_10KEY";
    /// <summary>
    /// Set only by CheckIsAddOnce, and cleared by the first ClickFree that uses it.
    /// </summary>
    private bool AddOnce = false;

    public override void OnEnter()
    {
        base.OnEnter();
        Effect1.SetActive(true);
        // Uses SpeedUpView's static helpers, which ignore a repeated show or hide, so the banner
        // stays single even if that panel also shows it.
        SpeedUpView.ShowMessAD();
    }
    public override void OnSume()
    {
        base.OnSume();
        Effect1.SetActive(true);
    }
    public override void OnPause()
    {
        base.OnPause();
        Effect1.SetActive(false);
    }
    public override void OnExit()
    {
        base.OnExit();
        UIPanelManager.Instance.DestroyPanel(PanelType.LuckyWheelView);
        SpeedUpView.HideMessAD();
    }

    void Start()
    {
        CloseBtn.onClick.AddListener(() =>
        {
            if (m_IsRotate)
                return;
            UIPanelManager.Instance.PopPanel();

        });
        // Counters must be reset before the remaining-count label and the ad marker are drawn from
        // them.
        CheckIsRefresh();
        // Shows the active theme's spins left out of 10.
        schedule.text = (10 - FreeLottery).ToString();
        RefreshFreeBtn();
    }

    public void StartLottery()
    {
        // ClickFree increments the counter before calling this, so the label already counts the
        // current spin.
        schedule.text = (10 - FreeLottery).ToString();
        // The integer Random.Range excludes its upper bound, so the index is 1 to 6.
        m_RewardInd = Random.Range(1, 7);
        Wheel.transform.DOLocalRotate(new Vector3(0, 0, 0), 0f, RotateMode.Fast);
        // Snaps the wheel to 0° and then turns it by -3240 + 60·index - 60 degrees: nine full
        // clockwise turns, minus 60° for each index step. Index 1 turns -3240 and stops at 0°, and
        // index 6 turns -2940 and stops at 300°.
        Wheel.transform.DOBlendableLocalRotateBy(new Vector3(0, 0, -3240 + (m_RewardInd * 60) - 60), 5f *Time.timeScale).SetEase(Ease.OutCirc);
        // The callback waits the same 5·timeScale interval as the tween, so the reward arrives as
        // the wheel stops.
        DOTween.Sequence().AppendInterval(5f * Time.timeScale).AppendCallback(() =>
        {
            AudioManager.PlayEffectAudio("lvup", false, false);
            GameView.Instance.Vibration();
            m_IsRotate = false;
            RewardLogic();
        });
    }

    public void ClickFree()
    {
        // A pending extra spin is taken before the regular path and returns before it.
        if (AddOnce && !m_IsRotate)
        {
            AddOnce = false;
            m_IsRotate = true;
            StartLottery();
            LotterySaveTime();
            RefreshFreeBtn();
            return;
        }
        else
        {
            if (!m_IsRotate)
            {
                // Used counts run from 0 to 10, and at 10 the slot is exhausted.
                if (FreeLottery >= 10)
                {
                    PopDialogControl.Instance.popTipsView("该时段免费次数已用尽");
                    return;
                }
                // Both themes bump their ad and spin counters, but only the 新手主题 theme also bumps
                // CountAds.
                if (isSkipAd)
                {
                    m_IsRotate = true;
                    if (UserBaseInfoControl.Instance.getThemeId() == (int)ThemeObject.新手主题)
                    {
                        UserBaseInfoControl.Instance.m_UserInfo.TodayWatchAd++;
                        UserBaseInfoControl.Instance.m_UserInfo.CountAds++;
                        UserBaseInfoControl.Instance.m_UserInfo.TodayFreeLottery++;
                    }
                    else
                    {
                        UserBaseInfoControl.Instance.m_UserInfo.BeachTodayWatchAd++;
                        UserBaseInfoControl.Instance.m_UserInfo.BeachTodayFreeLottery++;
                    }
                    StartLottery();
                    LotterySaveTime();
                    RefreshFreeBtn();
                }
                else
                {
                    // When the ad finishes, the same steps run as on the no-ad path. If the ad
                    // fails, only a tip is shown and m_IsRotate stays false, so another tap can
                    // retry.
                    AdControl.Instance.ShowRwAd("cj_video", () =>
                    {
                        Debug.Log("广告后转盘");
                        m_IsRotate = true;
                        if (UserBaseInfoControl.Instance.getThemeId() == (int)ThemeObject.新手主题)
                        {
                            UserBaseInfoControl.Instance.m_UserInfo.TodayWatchAd++;
                            UserBaseInfoControl.Instance.m_UserInfo.CountAds++;
                            UserBaseInfoControl.Instance.m_UserInfo.TodayFreeLottery++;
                        }
                        else
                        {
                            UserBaseInfoControl.Instance.m_UserInfo.BeachTodayWatchAd++;
                            UserBaseInfoControl.Instance.m_UserInfo.BeachTodayFreeLottery++;
                        }

                        StartLottery();
                        LotterySaveTime();
                        RefreshFreeBtn();
                    }, () =>
                    {
                        PopDialogControl.Instance.popTipsView("广告未展示或跳过");
                    });
                }
            }
        }
    }
    /// <summary>
    /// Free spins used in this slot by the active theme.
    /// </summary>
    public static int FreeLottery
    {
        get
        {
            return UserBaseInfoControl.Instance.getThemeId() == (int)ThemeObject.新手主题 ? UserBaseInfoControl.Instance.m_UserInfo.TodayFreeLottery : UserBaseInfoControl.Instance.m_UserInfo.BeachTodayFreeLottery;
        }
    }
    void RefreshFreeBtn()
    {
        var times = FreeLottery;
        // Counts of 3, 6 or 9 put the 4th, 7th and 10th spins behind an ad and show the ad marker
        // on the button.
        isSkipAd = times == 3 || times == 6 || times == 9 ? false : true;
        if (isSkipAd)
        {
            FreeBtn.transform.Find("Image").gameObject.SetActive(false);
        }
        else
        {
            FreeBtn.transform.Find("Image").gameObject.SetActive(true);
        }
    }
    public void ClickDiamond()
    {
        if (!m_IsRotate)
        {
            // Costs 5 diamonds. It changes no counter and does not save the time, so it neither
            // uses up free spins nor moves the slot.
            if (UserBaseInfoControl.Instance.addDiamond(-5))
            {
                m_IsRotate = true;
                StartLottery();
            }
        }
    }

    void RewardLogic()
    {
        // Cases 1, 3 and 5 give the offline reward computed for 600, 7200 and 1800. Cases 2 and 4
        // give 100 and 500 converted coins, and case 6 opens a surprise box.
        switch (m_RewardInd)
        {
            case 1:
                //根据结果修改UI
                AddCoinPanel.SettingPanel(GameView.Instance.CountOffLineReward(600), 2, PanelType.LuckyWheelView, (callback) => {});
                break;
            case 2:
                //根据结果修改UI
                ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four, ConvertCoinGetPanel.ShowType.Luck, PanelType.LuckyWheelView, new ConverCoin.ConverCoinInfo()
                {
                    Describe = "抽奖奖励",
                    Data = DateTime.Now.ToString(),
                    number = 100
                }, (callback) => { });
                break;
            case 3:
                //根据结果修改UI
                AddCoinPanel.SettingPanel(GameView.Instance.CountOffLineReward(7200), 2, PanelType.LuckyWheelView, (callback) => { });
                break;
            case 4:
                //根据结果修改UI
                ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four, ConvertCoinGetPanel.ShowType.Luck, PanelType.LuckyWheelView, new ConverCoin.ConverCoinInfo()
                {
                    Describe = "抽奖奖励",
                    Data = DateTime.Now.ToString(),
                    number = 500
                }, (callback) => { });
                break;
            case 5:
                //根据结果修改UI
                AddCoinPanel.SettingPanel(GameView.Instance.CountOffLineReward(1800), 2, PanelType.LuckyWheelView, (callback) => { });
                break;
            case 6:
                // A callback value of 1 gives 3 cars and any other value gives 6. Both branches
                // add one to TodayBallom.
                SurpriseBox.SetInfo(3, 2, (times) =>
                {
                    if (times == 1)
                    {
                        UserBaseInfoControl.Instance.m_UserInfo.TodayBallom++;
                        GiftContral.Instance.Reward_n_Car(3);
                    }
                    else
                    {
                        UserBaseInfoControl.Instance.m_UserInfo.TodayBallom++;
                        GiftContral.Instance.Reward_n_Car(6);
                    }
                });
                break;
        }
    }

    void RewardPanelSetting()
    {
        this.transform.Find("background/wheel");
    }

    void NewRewardLogic()
    {

    }

    /// <summary>
    /// 检查今天玩家是否拥有再次充值商品的资格
    /// </summary>
    void CheckIsAddOnce()
    {
       
        // Cleared first, so a missing key or a recent time leaves no extra spin pending.
        AddOnce = false;
        string kStringLast3 = PlayerPrefsExtension.GetPlayerPrefsString(AddOnce_key, null);
        if (!kStringLast3.IsNullOrEmpty())
        {
            DateTime last3Time = kStringLast3.StringToDateTime();
            var dazTime = (DateTime.Now - last3Time).TotalSeconds;

            // The extra spin becomes pending once at least 3 hours and 2 seconds (10802 s) have
            // passed since the stored time.
            if (dazTime >= 3 * 3600 + 2)
            {
                AddOnce = true;
            }
        }
    }

    /// <summary>
    /// 检查是否达到了每日刷新的时间
    /// </summary>
    void CheckIsRefresh()
    {
        var kString = "LOTTERY_TIME";
        //1. 如果没有任何储存时间, 则直接刷新列表
        if (PlayerPrefsExtension.GetPlayerPrefsString(kString, null).IsNullOrEmpty())
        {
            // With no saved time, both counters are reset.
            RefreshLottery();
            return;
        }
        //2. 如果有储存时间

        DateTime lastTime = PlayerPrefsExtension.GetPlayerPrefsString(kString, null).StringToDateTime();
        DateTime currentTime = DateTime.Now;

        // A later calendar date always resets. Otherwise the hour of the last save picks the slot:
        // before 12 resets at 12, and 12 to 18 resets at 18. A save at 10:30 checked at 11:00
        // waits 3600 s, while the same save checked at 13:00 resets now.
        int timerStemp = 0;
        bool isRefresh = false;
        //3. 如果有储存时间 比较储存时间和当前时间
        //3.1 粗断代 如果大于1天 那么刷新
        if (currentTime.Date > lastTime.Date)
        {
            isRefresh = true;
        }
        else if (0 <= lastTime.Hour && lastTime.Hour < 12)
        {
            if (currentTime.Hour >= 12)
            {
                isRefresh = true;
            }
            else
            {
                //获取这段时间的秒数
                timerStemp = (new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, 12, 0, 0) - currentTime).GetCountSeconds();
            }
        }
        else if (12 <= lastTime.Hour && lastTime.Hour < 18)
        {
            if (currentTime.Hour >= 18)
            {
                isRefresh = true;
            }
            else
            {
                //获取这段时间的秒数
                timerStemp = (new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, 18, 0, 0) - currentTime).GetCountSeconds();
            }
        }
        else
        {
            //获取这段时间的秒数
            timerStemp = (currentTime.Date.AddDays(1) - currentTime).GetCountSeconds();
        }

        //玩家距离下次领取还要多少时间
        Debug.Log("抽奖还剩多少时间重置:" + timerStemp.Second_TransFrom_Math());

        if (isRefresh)
        {
            RefreshLottery();
            return;
        }
        else
        {
            // AddTo ties the timer to this panel, so it is disposed with the panel. When it fires,
            // it resets the counters and redraws the label and the button.
            Observable.Timer(TimeSpan.FromSeconds(timerStemp)).Subscribe(_ =>
            {
                RefreshLottery(); //时间到了刷新
                schedule.text = (10 - FreeLottery).ToString();
                RefreshFreeBtn();
            }).AddTo(this);
        }

        // Reached only when no reset happened, because both reset paths return before this line
        // and leave AddOnce false.
        CheckIsAddOnce();
    }


    void RefreshLottery()
    {
        // Resets both themes, whichever one is active.
        UserBaseInfoControl.Instance.m_UserInfo.TodayFreeLottery = 0;//将免费抽次数清空
        UserBaseInfoControl.Instance.m_UserInfo.BeachTodayFreeLottery = 0;//将免费抽次数清空
    }
    /// <summary>
    /// 记录领取时间
    /// </summary>
    void LotterySaveTime()
    {
        // Every free spin stamps the current time, and CheckIsRefresh measures the slot from this
        // stamp the next time the panel opens.
        PlayerPrefsExtension.SetPlayerPrefsString("LOTTERY_TIME", DateTime.Now.DateTimeToString());
    }
}
