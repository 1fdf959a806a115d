/*
 * Shows a reward-claim popup for converted coins, whose look and buttons come from static settings
 * that one of the SetInfo overloads must fill before the panel is pushed. OnEnter plays a scale-in
 * animation and calls mStart. mStart reads those statics to pick the visible section, title sprite
 * and button set, binds the live coin total and rewires every button. Each button reports 0, 1 or
 * 4 through the stored callback and, on most paths, pops the panel; rewarded-video buttons do this
 * only from the ad callbacks. A direct claim may be followed by an interstitial chosen in
 * PlayInAd, and ad names come from the current ShowType or PanelType.
 */
using System;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class ConvertCoinGetPanel : BasePanel
{
    /// <summary>
    /// 按钮类型
    /// </summary>
    public enum ButtonType
    {
        One,///只有一个直接领取按钮
        Two,
        Three,///两个按
        Four,
    }

    /// <summary>
    /// ShowType picks the visible section (PeopleLv, UnlockLv, or the red-pack section for all
    /// others), the title sprite, and the ad names used by PlayInAd, GetPlayVideoName and
    /// GetVideID.
    /// </summary>
    public enum ShowType
    {
        PeopleLv,
        UnlockLv,
        RedPack,
        Task,
        Invest,
        OnLine,
        Luck,
        shop,
        HotBallon,
        RBY,
        helper,
    }

    /// <summary>
    /// The settings are static so SetInfo can run before the panel instance exists. They keep their
    /// values until the next SetInfo call overwrites them.
    /// </summary>
    static ButtonType mBtnType;
    static ShowType mShowType;
    public Text RewardShow;

    public Button mBtn0, mBtn1, mBtn2, mBtn3, mBtn4;

    public Button mClose;

    public Transform mPeopleLv, mRedPack, mUnlock;
    public Text CountCoins1, CountCoins2;
    public Text PeopleLvText;
    public Sprite[] TitleIcons;

    bool isShowThis;

    IDisposable mCoinSubscribe;

    static double mAddCoins = 0;
    static string mTitle = "";

    /// <summary>
    /// Backing field for mCallback_times. Every button and ad path invokes it without a null check,
    /// so callers must pass a non-null callback.
    /// </summary>
    static Action<int> Callback_times;

    static Action<int> mCallback_times
    {
        set
        {
            Callback_times = value;
            Debug.Log("测试_赋值委托");
        } 
        get
        {
            return Callback_times;
        }
    }

    /// <summary>
    /// When true, mStart hides the close button, so the player can leave only through one of the
    /// claim buttons.
    /// </summary>
    static bool mIsBanClose = false;

    static int mADAddcoins;

    /// <summary>
    /// Leaves mShowPanelType and mRandValue as an earlier call left them; the Four button type
    /// reads both.
    /// </summary>
    public static void SetInfo(ShowType showType,ButtonType buttonType, ConverCoin.ConverCoinInfo info,System.Action<int> callback, bool isBanClose = false)
    {
        mShowType = showType;
        mBtnType = buttonType;
        mAddCoins = info.number;
        mTitle = info.Describe;
        mCallback_times = callback;
        mIsBanClose = isBanClose;
    }

    /// <summary>
    /// The ADAddcoins value is stored here, but it is never read.
    /// </summary>
    public static void SetInfo(ShowType showType, ButtonType buttonType, ConverCoin.ConverCoinInfo info, int ADAddcoins, System.Action<int> callback,
        bool isBanClose = false)
    {
        mShowType = showType;
        mBtnType = buttonType;
        mAddCoins = info.number;
        mTitle = info.Describe;
        mCallback_times = callback;
        mIsBanClose = isBanClose;
        mADAddcoins = ADAddcoins;
    }

    /// <summary>
    /// Read only by GetVideID when the Four button's video is requested.
    /// </summary>
    static PanelType mShowPanelType;

    /// <summary>
    /// Number written on mBtn4's label when the button type is Four.
    /// </summary>
    static int mRandValue = 0;
    /// <summary>
    /// Also sets the panel type and the displayed random value, but not mTitle, so the title keeps
    /// whatever an earlier call stored.
    /// </summary>
    public static void SetInfo(ShowType showType, ButtonType btnType, PanelType panelType, ConverCoin.ConverCoinInfo info,int randValue, System.Action<int> callback, bool isBanClose = false)
    {
        mShowType = showType;
        mShowPanelType = panelType;
        mBtnType = btnType;
        mRandValue = randValue;
        mAddCoins = info.number;
        mCallback_times = callback;
        mIsBanClose = isBanClose;
    }
    

    /// <summary>
    /// mStart runs before the animation so the content is in place as BG grows. BG scales from zero
    /// to BasePanel.ShowScale over EnterTime, settles to one over EnterResTime, and then
    /// SpeedUpView.HideMessAD runs.
    /// </summary>
    public override void OnEnter()
    {
        base.OnEnter();
        mStart();

        Transform tBg = transform.Find("BG");
        tBg.localScale = Vector3.zero;
        Sequence squence = DOTween.Sequence();
        squence.Append(tBg.DOScale(BasePanel.ShowScale, BasePanel.EnterTime))
            .Append(tBg.DOScale(Vector3.one, BasePanel.EnterResTime))
            .AppendCallback(delegate
            {
                SpeedUpView.HideMessAD();
            });
        isShowThis = true;
    }

    /// <summary>
    /// Replays the entry animation when the panel is shown again, but skips mStart, so texts,
    /// buttons and listeners stay as the last OnEnter set them.
    /// </summary>
    public override void OnSume()
    {
        base.OnSume();
        Transform tBg = transform.Find("BG");
        tBg.localScale = Vector3.zero;
        Sequence squence = DOTween.Sequence();
        squence.Append(tBg.DOScale(BasePanel.ShowScale, BasePanel.EnterTime))
            .Append(tBg.DOScale(Vector3.one, BasePanel.EnterResTime))
            .AppendCallback(delegate
            {
                SpeedUpView.HideMessAD();
            });
        isShowThis = true;
    }

    /// <summary>
    /// isShowThis is cleared here and in OnExit, and set in OnEnter and OnSume.
    /// </summary>
    public override void OnPause()
    {
        base.OnPause();
        isShowThis = false;
    }
    public override void OnExit()
    {
        base.OnExit();
        isShowThis = false;
    }

    private void mStart()
    {
        if (mIsBanClose)
        {
            UIExtension.HideCanvasGroup(mClose.transform);
        }
        else
        {
            UIExtension.ShowCanvasGroup(mClose.transform);
        }

        // Uses the default double formatting, so a reward of 1500 shows "1500".
        RewardShow.text = mAddCoins.ToString();
        // AddTo(this) ties the subscription to this panel's lifetime, so it ends when the panel is
        // destroyed; the one from an earlier entry of the cached panel ends here.
        if (mCoinSubscribe != null)
        {
            mCoinSubscribe.Dispose();
        }
        mCoinSubscribe = Sender.ConverCoin.Subscribe((double value) => {
            // Each new coin total rewrites both labels: the abbreviated total from
            // GetConverCoinStr, and the money value read from ConverCoin.Instace.
            CountCoins1.text = ConvertCoinListener.GetConverCoinStr(value);
            CountCoins2.text = string.Format("={0}元", ConverCoin.Instace.GetCoin_true);
        }).AddTo(this);
        // Shows the reward index plus one, so an index of 0 displays "1".
        PeopleLvText.text = (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetLvRewardIndex + 1).ToString();

        // Unlock levels of 55 or more load a "plane_" sprite placed 10 units up; lower levels load
        // a "Car_Parking_" sprite placed 20 units up. For example, level 12 loads
        // Texture/UI/Car_Parking/Car_Parking_12.
        int index = ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv();
        Image mBg = transform.Find("BG/RewadBg/Unlock/Image").GetImage();
        mBg.sprite = Resources.Load<Sprite>("Texture/UI/Car_Parking/" + (index >= 55 ? "plane_" : "Car_Parking_") + index.ToString());

        if (index >= 55)
            mBg.transform.localPosition = new Vector3(0, 10, 0);
        else
            mBg.transform.localPosition = new Vector3(0, 20, 0);

        // Resizes the image to the loaded sprite, since sprites for different levels can differ in
        // size.
        mBg.SetNativeSize();

        // All three sections are hidden first so that exactly one ends up shown. PeopleLv and
        // UnlockLv have their own sections, and every other ShowType falls to the red-pack
        // section.
        mPeopleLv.HideCanvasGroup();
        mRedPack.HideCanvasGroup();
        mUnlock.HideCanvasGroup();
        switch (mShowType)
        {
            case ShowType.PeopleLv:
                mPeopleLv.ShowCanvasGroup();
                break;
            case ShowType.UnlockLv:
                mUnlock.ShowCanvasGroup();
                break;
            default:
                mRedPack.ShowCanvasGroup();
                break;
        }
        // The index starts at 11 and only the listed types change it, so PeopleLv, UnlockLv, shop,
        // helper, RedPack and RBY all use TitleIcons[11], while Task uses 5. TitleIcons therefore
        // needs at least 12 sprites.
        int TitleIndex = 11;
        switch (mShowType)
        {
            case ShowType.RedPack:
                TitleIndex = 11;
                break;
            case ShowType.Task:
                TitleIndex = 5;
                break;
            case ShowType.Invest:
                TitleIndex = 3;
                break;
            case ShowType.OnLine:
                TitleIndex = 1;
                break;
            case ShowType.Luck:
                TitleIndex = 9;
                break;
            case ShowType.HotBallon:
                TitleIndex = 6;
                break;
            case ShowType.RBY:
                break;
        }
        // The title image sits under the red-pack section, so it is set for every type but visible
        // only when that section is shown.
        Image mTitleImage = mRedPack.Find("Image").GetImage();
        mTitleImage.sprite = TitleIcons[TitleIndex];
        mTitleImage.SetNativeSize();

        // All five buttons are hidden, then the set for mBtnType is shown: One shows mBtn0, Two
        // mBtn3, Three mBtn1 and mBtn2, and Four mBtn4 and mBtn1, with mRandValue on mBtn4's
        // label.
        mBtn0.transform.HideCanvasGroup();
        mBtn1.transform.HideCanvasGroup();
        mBtn2.transform.HideCanvasGroup();
        mBtn3.transform.HideCanvasGroup();
        mBtn4.transform.HideCanvasGroup();
        switch (mBtnType)
        {
            case ButtonType.One:
                mBtn0.transform.ShowCanvasGroup();
                break;
            case ButtonType.Two:
                mBtn3.transform.ShowCanvasGroup();
                break;
            case ButtonType.Three:
                mBtn1.transform.ShowCanvasGroup();
                mBtn2.transform.ShowCanvasGroup();
                break;
            case ButtonType.Four:
                mBtn4.transform.ShowCanvasGroup();
                mBtn1.transform.ShowCanvasGroup();
                mBtn4.transform.Find("Text").GetText().text = mRandValue.ToString();
                break;
        }
        // Listeners are cleared before each add because mStart runs on every OnEnter. Without
        // this, a reused panel would stack handlers and fire the callback several times per click.
        mClose.onClick.RemoveAllListeners();
        mClose.onClick.AddListener(
            () =>
            {
                // Closing reports 0 to the caller before the panel is popped.
                mCallback_times(0);
                ClosePanel();
            }
            );

        mBtn0.onClick.RemoveAllListeners();
        mBtn0.onClick.AddListener(
            () =>
            {
                Debug.Log("直接领取");
                // A direct claim reports 1, pops the panel, and then may show an interstitial
                // through PlayInAd.
                mCallback_times(1);
                ClosePanel();
                PlayInAd();
                
            }
        );

        mBtn1.onClick.RemoveAllListeners();
        mBtn1.onClick.AddListener(
             () =>
             {
                 Debug.Log("单倍领取");

                 // GuidePanel step 4 points at a child named Btn1 of this panel's clone. A click
                 // here moves the guide to its next step with no delay.
                 if (GuidePanel.Instance != null)
                 {
                     GuidePanel.Instance.ClickGuide(0f);
                 }
                 mCallback_times(1);
                 ClosePanel();
                 PlayInAd();
             }
        );

        mBtn2.onClick.RemoveAllListeners();
        mBtn2.onClick.AddListener(
             () =>
             {
                 Debug.Log("视频双倍领取");
                 // Plays the rewarded video named by GetPlayVideoName. On success it reports 4,
                 // pops one panel, counts the watch in TodayWatchAd and CountAds, and pops again
                 // through ClosePanel. On failure it reports 0 and pops once.
                 AdControl.Instance.ShowRwAd(GetPlayVideoName(),
                     () =>
                     {
                         mCallback_times(4);
                         UIPanelManager.Instance.PopPanel();
                         ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayWatchAd++;
                         ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CountAds++;
                         ClosePanel();
                     },
                     () =>
                     {
                         mCallback_times(0);
                         UIPanelManager.Instance.PopPanel();
                     });
             }
            );

        mBtn3.onClick.RemoveAllListeners();
        mBtn3.onClick.AddListener(
             () =>
             {
                 Debug.Log("视频领取");
                 // Same flow as the double claim, but success reports 1, and failure only reports
                 // 0 and leaves the panel open.
                 AdControl.Instance.ShowRwAd(GetPlayVideoName(),
                     () =>
                     {
                         mCallback_times(1);
                         UIPanelManager.Instance.PopPanel();
                         ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayWatchAd++;
                         ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CountAds++;
                         ClosePanel();
                     },
                     () =>
                     {
                         mCallback_times(0);
                     });
             }
            );

        mBtn4.onClick.RemoveAllListeners();
        mBtn4.onClick.AddListener(
             () =>
             {
                 Debug.Log("测试_点击广告");
                 // While a guide object exists and its step is 7 or lower, the video is refused
                 // and a tip is shown instead.
                 if (GuidePanel.Instance != null && GuidePanel.Instance.GetGuideIndex <= 7)
                 {
                     ControlsBase<PopDialogControl>.Instance.popTipsView("请先完成引导");
                 }
                 else
                 {
                     // The ad name comes from GetVideID, which uses both the stored PanelType and
                     // ShowType. Success reports 4 and pops like mBtn2, the second callback does
                     // nothing, and the third reports 0.
                     AdControl.Instance.ShowRwAd(GetVideID(mShowPanelType),
                     () =>
                     {
                         mCallback_times(4);
                         UIPanelManager.Instance.PopPanel();
                         ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayWatchAd++;
                         ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CountAds++;
                         ClosePanel();
                     },
                     () =>
                     {
                     },
                     () =>
                     {
                         mCallback_times(0);
                     });
                 }
             }
            );

        // Rebuilds the CoinsShow horizontal layout 0.04 s after setup, once the coin texts above
        // have been assigned.
        Observable.Timer(TimeSpan.FromSeconds(0.04f)).Subscribe(_ =>
        {
            transform.Find("BG/CoinsShow").Refresh_HorizontalLayoutGroup();
        });

    }
    void ClosePanel()
    {
        UIPanelManager.Instance.PopPanel();
    }

    /// <summary>
    /// Interstitial choice after a claim: PeopleLv shows "level_up" only above player level 5, and
    /// UnlockLv shows "new_car_video" only above unlock level 5. HotBallon, OnLine and helper
    /// always show their ad, and every other type shows none.
    /// </summary>
    void PlayInAd()
    {
        bool isUpLv = false;
        switch (mShowType)
        {
            case ShowType.PeopleLv:
                isUpLv = true;
                if (ControlsBase<UserBaseInfoControl>.Instance.getLv() > 5)
                {
                    AdControl.Instance.ShowIntAd("level_up");
                }
                break;
            case ShowType.UnlockLv:
                isUpLv = true;
                if (ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv() > 5)
                {
                    AdControl.Instance.ShowIntAd("new_car_video");
                }
                break;
            case ShowType.HotBallon:
                AdControl.Instance.ShowIntAd("rqq");
                break;
            case ShowType.OnLine:
                AdControl.Instance.ShowIntAd("zxjl");
                break;
            case ShowType.helper:
                AdControl.Instance.ShowIntAd("qmd");
                break;
        }
    }

    /// <summary>
    /// Reward-video name for each ShowType. RedPack, shop and HotBallon fall back to "sj_video",
    /// the same name PeopleLv uses.
    /// </summary>
    private string GetPlayVideoName()
    {
        string str = "sj_video";
        switch (mShowType)
        {
            case ShowType.PeopleLv:
                str = "sj_video";
                break;
            case ShowType.UnlockLv:
                str = "xc_video";
                break;
            case ShowType.Task:
                str = "rw_video";
                break;
            case ShowType.Invest:
                str = "tz_video";
                break;
            case ShowType.OnLine:
                str = "zxjl_video";
                break;
            case ShowType.Luck:
                str = "cjfb_video";
                break;
            case ShowType.RBY:
                str = "hby_video";
                break;
            case ShowType.helper:
                str = "qmd_video";
                break;
        }

        return str;
    }

    /// <summary>
    /// Every case breaks without changing str, so the result is "level_up" for any PanelType.
    /// </summary>
    public static string GetInID(PanelType type)
    {
        string str = "level_up";
        switch (type)
        {
            case PanelType.None:
                break;
            case PanelType.HelperPanel:
                break;
            case PanelType.VideoPanel:
                break;
            case PanelType.MapPanel:
                break;
            case PanelType.InvestPanel:
                break;
            case PanelType.CarShopPanel:
                break;
            case PanelType.WealPanel:
                break;
            case PanelType.SettingPanel:
                break;
            case PanelType.WithdrawPanel:
                break;
            case PanelType.ConvertCoinGetPanel:
                break;
            case PanelType.AddCoinPanel:
                break;
            case PanelType.AddCoinsAdPanel:
                break;
            case PanelType.AddFlowerPanel:
                break;
            case PanelType.RedPackPanel:
                break;
            case PanelType.SurpriseBox:
                break;
            case PanelType.UpPeopleLvPanel:
                break;
            case PanelType.LuckyWheelView:
                break;
            case PanelType.TaskView:
                break;
            case PanelType.MergeTargetPanel:
                break;
            case PanelType.WalletPanel:
                break;
            case PanelType.SpeedUpView:
                break;
            case PanelType.FreeUpgrade:
                break;
            case PanelType.ContinueInverstPanel:
                break;
            case PanelType.RedpackRain:
                break;
            case PanelType.OffLinePanel:
                break;
    }

        return str;
    }

    /// <summary>
    /// The PanelType picks a name first: TaskView gives "rw_video", and unlisted types keep
    /// "sj_video". The static mShowType then overrides it for PeopleLv, OnLine and UnlockLv, so
    /// TaskView combined with ShowType.OnLine returns "zxjl_video".
    /// </summary>
    public static string GetVideID(PanelType type)
    {
        string str = "sj_video";
        switch (type)
        {
            case PanelType.None:
                break;
            case PanelType.HelperPanel:
                str = "qmd_video";
                break;
            case PanelType.VideoPanel:
                break;
            case PanelType.MapPanel:
                break;
            case PanelType.InvestPanel:
                str = "tz_video";
                break;
            case PanelType.CarShopPanel:
                break;
            case PanelType.WealPanel:
                break;
            case PanelType.SettingPanel:
                break;
            case PanelType.WithdrawPanel:
                break;
            case PanelType.ConvertCoinGetPanel:
                break;
            case PanelType.AddCoinPanel:
                break;
            case PanelType.AddCoinsAdPanel:
                break;
            case PanelType.AddFlowerPanel:
                break;
            case PanelType.RedPackPanel:
                break;
            case PanelType.SurpriseBox:
                break;
            case PanelType.UpPeopleLvPanel:
                break;
            case PanelType.LuckyWheelView:
                str = "zxjl_video";
                break;
            case PanelType.TaskView:
                str = "rw_video";
                break;
            case PanelType.MergeTargetPanel:
                break;
            case PanelType.WalletPanel:
                break;
            case PanelType.SpeedUpView:
                break;
            case PanelType.FreeUpgrade:
                break;
            case PanelType.ContinueInverstPanel:
                break;
            case PanelType.RedpackRain:
                str = "hby_video";
                break;
            case PanelType.OffLinePanel:
                break;
        }

        // Reads the static ShowType from the last SetInfo call, so this public static method's
        // answer depends on that call.
        if(mShowType == ShowType.PeopleLv)
        {
            str = "sj_video";
        }else if (mShowType == ShowType.OnLine)
        {
            str = "zxjl_video";
        }else if (mShowType == ShowType.UnlockLv)
        {
            str = "xc_video";
        }

        return str;
    }
}
