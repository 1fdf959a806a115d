/*
 * Builds a list of investment rows from the "Invest" JSON config and keeps each investment's start
 * time as a PlayerPrefs string under "MINVEST_" plus its ID. CheckInvest reads that time and the
 * entry's minutes to put a row in one of three states: invest button, live countdown, or collect
 * button. ActivateInvest writes the start time once a cap on simultaneous investments (MaxInvests)
 * allows it. GetInvest deletes the key after the reward is collected and lowers the cap. Awake
 * loads the config before Start builds the rows, and every row handler reads that dictionary.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class InvestPanel : BasePanel
{
    /// <summary>
    /// Cap on investments running at once. PanelSetting raises it by one per stored start time,
    /// then takes one off if the result is above 1: a start value of 1 with two running gives 3,
    /// then 2. The continue dialog in ActivateInvest raises it, and GetInvest lowers it to no less
    /// than 1.
    /// </summary>
    [Header("同时投资最大数")] public int MaxInvests = 1;

    /// <summary>
    /// Divides the ticker period: 1 gives one-second ticks. The remaining time is always worked out
    /// again from the clock, so this only changes how often the text refreshes.
    /// </summary>
    [Header("加速投资回报时间")] private float SpeedUpInvest = 1;

    public Sprite[] Icons;
    public Sprite[] NameIcons;
    public Sprite[] IconType;
    /// <summary>
    /// Keyed by config ID. The rows look entries up by position plus one, so the IDs need to run
    /// 1..n.
    /// </summary>
    private Dictionary<int, Invest> mDic_invest;


    private void Awake()
    {
        GetData();
    }

    private void Start()
    {
        PanelSetting();
    }

    public override void OnEnter()
    {
        base.OnEnter();
        Transform mBg = transform.Find("BG");
        mBg.localScale = Vector3.zero;
        // Grows the background to 1.1 and settles it at 1, then hides the ad message once both
        // steps finish.
        DOTween.Sequence().Append(mBg.DOScale(new Vector3(1.1f, 1.1f, 1.1f), EnterTime)).Append(mBg.DOScale(Vector3.one, EnterResTime)).AppendCallback(()=>{SpeedUpView.HideMessAD();});
    }

    public override void OnExit()
    {
        base.OnExit();
        // The panel is destroyed on exit, so each opening reloads the config, rebuilds the rows
        // and recounts the cap from PlayerPrefs.
        UIPanelManager.Instance.DestroyPanel(PanelType.InvestPanel);
    }


    void GetData()
    {
        var config = Util.Singleton<ConfigDataManager>.Instance.LoadJson<Invest>("Invest");

        mDic_invest = new Dictionary<int, Invest>(config.Count);
        foreach (Invest item in config)
        {
            mDic_invest.AddData(item.ID, item);
        }
    }

    void PanelSetting()
    {
        // The first child of Content is the template: row 0 uses it and every other row is cloned
        // from it into the same parent.
        Transform mtrans = transform.Find("BG/Scroll View/Viewport/Content").GetChild(0);
        int mLenth = mDic_invest.Keys.Count;
        Transform ListItem;
        for (int i = 0; i < mLenth; i++)
        {
            if (i == 0)
            {
                ListItem = mtrans;
            }
            else
            {
                ListItem = Instantiate(mtrans, mtrans.parent);
            }

            // The ID comes from the row position, so Icons and NameIcons need at least as many
            // sprites as there are config entries.
            int id = i + 1;
            ListItemSetting(ListItem, id);

            if (!PlayerPrefsExtension.GetPlayerPrefsString("MINVEST_" + id, null).IsNullOrEmpty())
            {
                MaxInvests += 1;
            }
        }

        if (MaxInvests > 1)
        {
            MaxInvests -= 1;
        }

        transform.Find("BG/Scroll View/Close").GetButton().onClick.AddListener(() =>
        {
            UIPanelManager.Instance.PopPanel();
        });
    }


    void ListItemSetting(Transform mtrans, int id)
    {
        Invest info = mDic_invest[id];
        mtrans.Find("Icon").GetImage().sprite = Icons[id - 1];
        mtrans.Find("Title").GetImage().sprite = NameIcons[id - 1];
        // Converts the duration from minutes to seconds, e.g. 30 minutes gives 1800.
        mtrans.Find("Time").GetText().text = (info.Mutinues * 60).SecondTransfrom();
        // Type 1 takes the first type icon and every other Type takes the second.
        mtrans.Find("Get").Find("Icon").GetImage().sprite = info.Type == 1 ? IconType[0] : IconType[1];
        mtrans.Find("Get").Find("Icon").GetImage().SetNativeSize();
        double mRewardVaule = 0;
        // IDs 1 to 3 take level-dependent values from LvInfo and IDs 4 to 6 take fixed amounts.
        // Any other ID shows and pays 0.
        switch (info.ID)
        {
            case 1:
                mRewardVaule = LvInfo.Instance.GetInvestFruit();
                break;
            case 2:
                mRewardVaule = LvInfo.Instance.GetInvestSmall();

                break;
            case 3:
                mRewardVaule = LvInfo.Instance.GetInverstFootballTream();
                break;
            case 4:
                mRewardVaule = 50;
                break;
            case 5:
                mRewardVaule = 300;

                break;
            case 6:
                mRewardVaule = 100;

                break;
        }

        mtrans.Find("Get").Find("Money").GetText().text =
            GameView.Instance.GoldConversion(mRewardVaule);
        Transform mButton = mtrans.Find("Button");
        Transform mGetButton = mtrans.Find("GetButton");
        // Sets the starting state before the listeners are attached. The reward value is captured
        // once here, so it stays fixed while the panel is open.
        CheckInvest(mtrans, id);
        mButton.GetButton().onClick.AddListener(() =>
        {
            ActivateInvest(mtrans, id);
        });
        mGetButton.GetButton().onClick.AddListener(() =>
        {
            // Type 1 pays through AddCoinPanel and Type 2 through ConverCoin; other Types do
            // nothing. The row resets only when the callback reports true.
            if (info.Type == 1)
            {
                AddCoinPanel.SettingPanel(mRewardVaule, 2, PanelType.InvestPanel, (callback) =>
                {
                    if (callback)
                    {
                        GetInvest(mtrans, id);
                    }
                });
            }
            else if (info.Type == 2)
            {
                ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four,
                    ConvertCoinGetPanel.ShowType.Invest,
                    PanelType.WealPanel, new ConverCoin.ConverCoinInfo()
                    {
                        Describe = "投资奖励", Data = TimeExtension.GetToday(), number = mRewardVaule
                    }, callback =>
                    {
                        if (callback)
                        {
                            GetInvest(mtrans, id);
                        }
                    });
            }
        });
    }

    /// <summary>
    /// Remaining time is the duration minus the time elapsed since the stored start. For example,
    /// 30 minutes started 25 minutes ago gives 1800 − 1500 = 300 seconds, so the countdown shows;
    /// at 0 or below, the collect button shows instead.
    /// </summary>
    void CheckInvest(Transform mtrans, int id)
    {
        Transform mButton = mtrans.Find("Button");
        Transform mInvest = mtrans.Find("Investing");
        Transform mGetButton = mtrans.Find("GetButton");
        Invest info = mDic_invest[id];
        string time = "MINVEST_" + id;
        string timeStr = PlayerPrefsExtension.GetPlayerPrefsString(time, null);
        Debug.Log(time + ":" + timeStr);
        if (timeStr.IsNullOrEmpty())
        {
            Debug.Log("未激活:" + time);
            mButton.ShowCanvasGroup();
            mInvest.HideCanvasGroup();
            mGetButton.HideCanvasGroup();
        }
        else
        {
            Debug.Log("激活:" + time);
            int infoTime = info.Mutinues * 60;
            TimeSpan CountTime = DateTime.Now - timeStr.StringToDateTime();
            int suplusTime = infoTime - CountTime.GetCountSeconds();
            if (suplusTime <= 0)
            {
                mButton.HideCanvasGroup();
                mInvest.HideCanvasGroup();
                mGetButton.ShowCanvasGroup();
            }
            else
            {
                mButton.HideCanvasGroup();
                mInvest.ShowCanvasGroup();
                mGetButton.HideCanvasGroup();

                Text mtext = mInvest.Find("CountTime").GetText();
                mtext.text = suplusTime.Second_TransFrom_Math();

                // Each call starts a one-second ticker tied to this component's lifetime; it ends
                // once the count has run out.
                IDisposable mTicker = null;
                // mTicker is declared before it is assigned so the callback can dispose its own
                // subscription. AddTo(this) also ends the ticker when the component is destroyed.
                mTicker = Observable.Interval(TimeSpan.FromSeconds(1/ SpeedUpInvest))
                    .Subscribe(_ =>
                    {
                        // Remaining time is checked before it is recomputed. The row switches to
                        // its collect state on the tick after the count reaches zero or below.
                        if (suplusTime <= 0)
                        {
                            mTicker.Dispose();
                            // Calling CheckInvest again reads the key afresh, which moves the row
                            // to its collect state.
                            CheckInvest(mtrans, id);
                            return;
                        }
                        infoTime = info.Mutinues * 60;
                        CountTime = DateTime.Now - timeStr.StringToDateTime();
                        suplusTime = infoTime - CountTime.GetCountSeconds();
                        mtext.text = suplusTime.Second_TransFrom_Math();
                    })
                    .AddTo(this);
            }
        }
    }
    /// <summary>
    /// Counts the stored start times and stops as soon as the count reaches the cap. With a cap of
    /// 2 and two investments running, the row is full and the continue dialog opens. If the player
    /// accepts, the cap rises to 3 and the retry gets through.
    /// </summary>
    void ActivateInvest(Transform mtrans, int id)
    {
        Debug.Log("当前最大同时投资:" + MaxInvests);
        bool isFull = false;
        int mInvestCount = 0;
        foreach (KeyValuePair<int, Invest> keyValuePair in mDic_invest)
        {
            if (!PlayerPrefsExtension.GetPlayerPrefsString("MINVEST_"+keyValuePair.Value.ID, null).IsNullOrEmpty())
            {
                mInvestCount++;
                if (mInvestCount>=MaxInvests)
                {
                    isFull = true;
                    break;
                }
            }
        }

        if (isFull)
        {
            ContinueIverstPanel.OpenContinueInverst(callback =>
            {
                if (callback)
                {
                    Debug.Log("继续投资:" + MaxInvests);
                    MaxInvests += 1;
                    ActivateInvest(mtrans,id);
                }
            });
            return;
        }
        // StringToDateTime parses this text back in CheckInvest and PanelSetting counts it, so the
        // key must hold a parseable time.
        PlayerPrefsExtension.SetPlayerPrefsString("MINVEST_" + id, DateTime.Now.ToString());
        CheckInvest(mtrans, id);
        PopDialogControl.Instance.popTipsView("投资成功,请稍后来领取收益");
    }

    /// <summary>
    /// Deletes the key at once. The half-second timer then lowers the cap and redraws the row,
    /// which shows the invest button again; AddTo(this) drops the timer if the panel is destroyed
    /// first.
    /// </summary>
    void GetInvest(Transform mtrans, int id)
    {
        PlayerPrefsExtension.DelateKey("MINVEST_" + id);
        Observable.Timer(TimeSpan.FromSeconds(0.5)).Subscribe(_ =>
        {
            MaxInvests-=1;
            if (MaxInvests<1)
            {
                MaxInvests = 1;
            }
            CheckInvest(mtrans, id);
        }).AddTo(this);
    }
}

/// <summary>
/// One config record from JSON; this panel reads only ID, Type and Mutinues.
/// </summary>
[Serializable]
public class Invest
{
    public int ID;
    public int Type;
    public int RewardType;
    public string Name;
    public int Mutinues;
    public string Income;
}
