/*
 * Shows a gold reward popup. SettingPanel stores the amount, multiplier, ad placement and callback
 * in static fields, then pushes the panel. With a multiplier above 1 the player can take the base
 * amount or watch a rewarded ad for amount times multiplier; otherwise only the single-amount
 * button shows. Either choice zeroes the stored amount, credits gold one second later and closes
 * the panel. Closing always calls the callback with whether a reward was taken.
 */
using System;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;
using UniRx;
using System.Runtime.CompilerServices;

public class AddCoinPanel : BasePanel
{
    /// <summary>
    /// Static, so one pending callback is shared by every instance. It stays set after the panel
    /// closes until SettingPanel assigns a new one.
    /// </summary>
    static Action<bool> actio;
    static Action<bool> mAction
    {
        get
        {
            return actio;
        }
        set
        {
            Debug.Log("测试_金币增加面板委托赋值");
            actio = value;
        }
    }
    private static double mAddCoins;
    private static int mTims;
    private static bool mIsbanClose;

    private static PanelType mRewardPanel;

    public Transform mBtn1;
    public Transform mBtn2;
    public Transform mBtn3;

    bool isClick;

    /// <summary>
    /// This overload leaves mIsbanClose as the previous call set it; mRewardPanel is None, as the
    /// last closing left it.
    /// </summary>
    public static void SettingPanel(double addCoins, int times, Action<bool> callback)
    {
        mAddCoins = addCoins;
        mTims = times;
        mAction = callback;
        UIPanelManager.Instance.PushPanel(PanelType.AddCoinPanel);
    }

    public static void SettingPanel(double addCoins, int times, PanelType ReweadPanel, Action<bool> callback, bool isbanClose = false)
    {
        mAddCoins = addCoins;
        mTims = times;
        mRewardPanel = ReweadPanel;
        mAction = callback;
        mIsbanClose = isbanClose;
        UIPanelManager.Instance.PushPanel(PanelType.AddCoinPanel);
    }

    //弃用
    [Obsolete("弃用", true)]
    public static void SettingPanel(double addCoins, int times = 1, bool isBanClose = false)
    {
        mAddCoins = addCoins;
        mTims = times;
        mIsbanClose = isBanClose;
        UIPanelManager.Instance.PushPanel(PanelType.AddCoinPanel);
    }

    public override void OnEnter()
    {
        base.OnEnter();
        // Set on every opening, as the panel is kept and reused. Example: times 3 shows mBtn1 and
        // mBtn2, offering the ad for triple gold; times 1 shows only mBtn3.
        if (mTims > 1)
        {
            mBtn2.ShowCanvasGroup();
            mBtn1.ShowCanvasGroup();
            mBtn3.HideCanvasGroup();
        }
        else
        {
            mBtn2.HideCanvasGroup();
            mBtn1.HideCanvasGroup();
            mBtn3.ShowCanvasGroup();
        }

        transform.Find("Top/Number").GetText().text = "+" + ViewBase<GameView>.Instance.GoldConversion(mAddCoins);
        // Pops the Top panel in: it scales from 0 to ShowScale over EnterTime, settles to 1 over
        // EnterResTime, then calls SpeedUpView.ShowMessAD. OnSume repeats the same steps.
        var mTopScal = transform.Find("Top");
        {
            mTopScal.localScale = Vector3.zero;
            Sequence sequence = DOTween.Sequence();
            sequence.Append(mTopScal.DOScale(ShowScale, EnterTime));
            sequence.Append(mTopScal.DOScale(Vector3.one, EnterResTime)).AppendCallback(() =>
            {
                SpeedUpView.ShowMessAD();
            });

        }
    }

    public override void OnPause()
    {
        base.OnPause();
        SpeedUpView.HideMessAD();
    }

    public override void OnSume()
    {
        base.OnSume();
        var mTopScal = transform.Find("Top");
        {
            mTopScal.localScale = Vector3.zero;
            Sequence sequence = DOTween.Sequence();
            sequence.Append(mTopScal.DOScale(ShowScale, EnterTime));
            sequence.Append(mTopScal.DOScale(Vector3.one, EnterResTime)).AppendCallback(() =>
            {
                SpeedUpView.ShowMessAD();
            });
        }
    }

    /// <summary>
    /// 当面板常闭前调用
    /// </summary>
    public override void OnExit()
    {
        // Cleared before the callback, which may open the next reward with its own placement.
        mRewardPanel = PanelType.None;
        if (mAction != null)
        {
            // Runs on every exit, including the close button, with isClick telling whether gold
            // was granted.
            mAction(isClick);
        }
        SpeedUpView.HideMessAD();
        base.OnExit();
    }


    /// <summary>
    /// Start runs once per component, so the listeners are added once; the button layout and
    /// number text are set in OnEnter on each opening.
    /// </summary>
    private void Start()
    {
        transform.Find("Top/Button").GetButton().onClick.AddListener(() =>
        {
            Click();
        });
        transform.Find("Top/Close").GetButton().onClick.AddListener(() =>
        {
            isClick = false;
            Close();
        });

       mBtn2.GetButton().onClick.AddListener(()=> 
        {
            Click2();
        });

        mBtn3.GetButton().onClick.AddListener(() =>
        {
            Click();
        });
    }

    private void OnEnable()
    {
        if (mIsbanClose)
        {
            transform.Find("Top/Close").HideCanvasGroup();
        }
        else
        {
            transform.Find("Top/Close").ShowCanvasGroup();
        }
    }

    void Click()
    {
        isClick = true;
        var addcoins = mAddCoins;
        // The stored amount is zeroed before the delayed credit, so a repeat click adds nothing;
        // the local copy keeps the value for the timer.
        mAddCoins = 0;
        var times = 1;
        Coins_Flower.Instance.PlayerCoinsAni();
        // AddTo(this) ties the timer to this component, so it is disposed if the component is
        // destroyed within the second.
        Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
        {
            UserBaseInfoControl.Instance.addGold(addcoins * times);
        }).AddTo(this);
        Close();
    }

    void Click2()
    {
        // On success this does what Click does but multiplies by mTims: 500 with times 3 credits
        // 1500. On failure it only shows a tip and the panel stays open.
        Util.Singleton<AdControl>.Instance.ShowRwAd(GetRewardID(mRewardPanel), () =>
        {
            isClick = true;
            var addcoins = mAddCoins;
            mAddCoins = 0;
            var times = mTims;
            Coins_Flower.Instance.PlayerCoinsAni();
            Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
            {
                UserBaseInfoControl.Instance.addGold(addcoins * times);
            }).AddTo(this);
            Close();
        }, () =>
        {
            ControlsBase<PopDialogControl>.Instance.popTipsView("广告未展示或跳过");
        });
    }





    //获取广告ID
    public static string GetRewardID(PanelType type)
    {
        // Default ID for any panel type not listed below.
        string id = "sj_video";

        switch (type)
        {
            case PanelType.HelperPanel:
                {
                    id = "qmd_video";
                    break;
                }
            case PanelType.InvestPanel:
                {
                    id = "tz_video";
                    break;
                }
            case PanelType.LuckyWheelView:
                {
                    id = "cjfb_video";
                    break;
                }
            case PanelType.TaskView:
                {
                    id = "rw_video";
                    break;
                }
        }
        return id;
    }
    void Close()
    {
        // Popping triggers OnExit, which passes isClick to the callback.
        UIPanelManager.Instance.PopPanel();
    }
}
