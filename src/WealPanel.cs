/*
 * Drives the welfare screen, which combines a seven-day sign-in row with a four-stage online-time
 * reward bar. Start builds the sign-in slots from SignInSystem, sets up the online section from
 * OnLineFCT with a one-second UniRx tick, and then configures the big claim button. Sign-in state
 * lives in the UI: the label text "Today" and the visibility of each slot's "had" child mark the
 * current day and whether it is claimed, and SetBtn reads those back. Online rewards are claimed
 * through ConverCoin.UpdateCoins, whose success callback marks the entry claimed, saves it and
 * refreshes the countdown, bar and points.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UniRx;
using LitJson;
using System.Linq;
using DG.Tweening;

/// <summary>
/// 签到系统.
/// 签到系统用了两个方案,一个是存在本地数据库，但是玩家可以绕过客户端直接修改本地数据达成多次签到,一个是通过后台记录
/// </summary>
//Secne/HomePage/BPanel/WealPanel
public class WealPanel : BasePanel
{
    //关闭按钮
    public Button CloseBtn;

    //当前签到信息
    private SignInSystem.SignInInfo mSignInInfo;
    //连续签到管理器
    private SignInSystem system;
    //今日特效fx
    private GameObject TodayEffect;
    //签到按钮
    public Button GetBtn;

    //签到按钮图片
    public Sprite[] GetBtnSprites;
    
    //签到按钮的特效粒子
    private Transform GetBtnEffect;

    /// 在线信息类
    OnLineFCT mOnLine;
    //时间点集合
    public static List<int> mTimePointList;
    //计时文本
    private Text mCountTimeText;
    private Transform mAchieveBtn;
    /// <summary>
    /// The reached target time, in seconds, that the online claim button currently pays out; zero
    /// when none has been reached.
    /// </summary>
    private int indexTime;
    //进度条
    private Image mSpliderImage;
    //可领取状态
    private bool mIsActiveButton;
    //领取能量按钮特效
    private GameObject OnLineBtnEffect;

    //签到点亮集合
    private Transform mPoints2;

    /// <summary>
    /// Every online target time in seconds, including claimed ones. UpdateSlider builds it once and
    /// uses it for the bar's segments.
    /// </summary>
    private List<int> mSliderlist;

    /// <summary>
    /// Minute labels for unclaimed points, indexed 0 to 3 for targets of 5, 10, 30 and 60 minutes
    /// in RefreshOnLine.
    /// </summary>
    public Sprite[] Sprites_minute;
    /// <summary>
    /// Index 0 is the claimable look and index 1 the claimed look. These sprites are used both for
    /// the online points and for the claim button's inner image.
    /// </summary>
    public Sprite[] Sprites_isGet;

    // Start is called before the first frame update
    void Start()
    {
        // Order matters: ShowStepSignIn writes the "Today" labels that SetBtn searches for, so
        // SetBtn must run after it.
        ShowStepSignIn();

        ReckonTimeShow();

        SetBtn();

        CloseBtn.onClick.AddListener(() => {
            UIPanelManager.Instance.PopPanel();
        });

    }

    public override void OnEnter()
    {
        base.OnEnter();
        Transform mtran = transform.Find("BG");
        mtran.localScale = Vector3.zero;
        DOTween.Sequence().Append(mtran.DOScale(ShowScale, EnterTime)).Append(mtran.DOScale(Vector3.one, EnterResTime));
    }

    public override void OnPause()
    {
        base.OnPause();
        // Effects are hidden while another panel covers this one; OnSume brings them back from the
        // current UI state.
        if (TodayEffect != null) TodayEffect.SetActive(false);

        CloseEffect();
    }

    public override void OnSume()
    {
        base.OnSume();

        // Resume re-reads the slots in case a claim finished while paused. It then shows the
        // online effect only if the claim button is visible.
        SetBtn();
        isShowOnlineBtnEffect();
    }

    public override void OnExit()
    {
        base.OnExit();
        UIPanelManager.Instance.DestroyPanel(PanelType.WealPanel);
    }

    /// <summary>
    /// 显示每日签到的信息
    /// </summary>
    void ShowStepSignIn()
    {
        system = new SignInSystem();

        Dictionary<int, SignInSystem.SignInData> mDic = system.mDic_SignIn;

        mSignInInfo = system.GetTodaySignIn();

        Debug.Log("签到信息:" + mSignInInfo.Index + "_"+ mSignInInfo.HadSignIn);

        Transform mtran_signIn = transform.Find("BG/SignIn/Six");

        int index = 0;
        // Slots are filled in the dictionary's enumeration order, not by ID. The first six rows go
        // to the children of Six in turn, and every later row goes to the single seven slot; with
        // seven rows, row seven fills seven.
        foreach (var item in mDic)
        {
            index++;
            if (index < 7)
            {
                Transform mtran = mtran_signIn.GetChild(index - 1);

                SignInItem(mtran, item.Value);
            }
            else
            {
                Transform mtran = transform.Find("BG/SignIn/seven");
                SignInItem(mtran, item.Value);
            }

        }

    }

    /// <summary>
    /// 刷新签到按钮
    /// </summary>
    void SignInItem(Transform mtran,SignInSystem.SignInData info)
    {
        // "had" starts hidden so each slot's claimed mark reflects only the rules below.
        mtran.Find("had").HideCanvasGroup();

        // Past days (ID below today's index) are shown claimed with their button disabled. Today's
        // slot gets the "Today" label that SetBtn looks for, and shows "had" only if claimed.
        // Future days show their day number and are disabled. Example: Index 3 marks IDs 1 and 2
        // claimed, ID 3 as Today, and IDs 4 to 7 as future.
        if (mSignInInfo.Index > info.ID)
        {
            mtran.Find("index").GetText().text = "已签到";

            mtran.Find("had").ShowCanvasGroup();

            mtran.GetButton().enabled = false;
        }
        else if (mSignInInfo.Index == info.ID)
        {
            mtran.Find("index").GetText().text = "Today";
            if (mSignInInfo.HadSignIn)
            {
                mtran.Find("had").ShowCanvasGroup();
            }

        }
        else
        {
            mtran.Find("index").GetText().text = "第" + info.ID + "天";
            mtran.GetButton().enabled = false;
        }

        mtran.Find("number").GetText().text = info.RewardNumber;

        // Every slot gets a listener, but it acts only for today's unclaimed slot, so an Invoke
        // forwarded from the claim button does nothing on any other slot.
        mtran.GetButton().onClick.AddListener(() => {

            if (mSignInInfo.Index != info.ID)
            {
                return;
            }

            if (mSignInInfo.HadSignIn)
            {
                Debug.Log("今天已经签到");

                return;
            }
            else
            {
                // Only rows with reward type 2 lead to a payout and a saved sign-in.
                if (info.RewadType == 2)
                {
                    //红包币
                    ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four, ConvertCoinGetPanel.ShowType.RedPack, PanelType.WealPanel, new ConverCoin.ConverCoinInfo
                    {
                        Describe = "签到奖励",
                        Data = DateTime.Now.ToString(),
                        number = info.RewardNumber.TryParseDouble()
                    }, (callback) => {
                        // Progress is saved only when ConverCoin reports success, so a failed
                        // payout leaves the day unclaimed and still clickable.
                        if (callback)
                        {
                            system.SaveSignInData();

                            mtran.Find("had").ShowCanvasGroup();

                            mSignInInfo.HadSignIn = true;

                            // SetBtn re-reads the "had" mark shown above to switch the claim
                            // button to its claimed look and hide the effects.
                            SetBtn();
                            // Finishing day seven resets the user's SignInDays counter to 1 and
                            // clears FuliCheck.SignInTime_7.
                            if (mSignInInfo.Index == 7)
                            {
                                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.SignInDays = 1;
                                FuliCheck.SignInTime_7 = "";
                            }
                        }

                    });
                }

            }

        });

    }

    /// <summary>
    /// 设置按钮的显示
    /// </summary>
    void SetBtn()
    {
        // Listeners are cleared first because SetBtn runs again on resume and after each claim;
        // otherwise the claim button would forward to a slot several times.
        GetBtn.onClick.RemoveAllListeners();
        //判断是否领取过今日签到
        Button[] btns = GetBtn.transform.parent.Find("Six").GetComponentsInChildren<Button>();
        // Today's slot is found by its label text, set in SignInItem, searching first among the
        // children of Six, which must share GetBtn's parent.
        bool isHad = false;
        Button TodayBtn = null;
        foreach (var item in btns)
        {
            if (item.transform.Find("index").GetText().text == "Today")
            {
                isHad = item.transform.Find("had").IsShowCanvasGroup();
                TodayBtn = item;
                GetBtn.transform.Find("Image").GetImage().sprite = isHad ? Sprites_isGet[1] : Sprites_isGet[0];
                GetBtn.transform.Find("Image").GetImage().SetNativeSize();
                break;
            }

        }

        // Seven is checked whenever no claimed Today was found in Six. If Today sits unclaimed in
        // Six, seven's label is not "Today", so nothing changes.
        bool IsSeven = false;
        if (!isHad)
        {
            Button TodayBtn2 = GetBtn.transform.parent.Find("seven").GetButton();
            if (TodayBtn2.transform.Find("index").GetText().text == "Today")
            {
                isHad = TodayBtn2.transform.Find("had").IsShowCanvasGroup();

                GetBtn.transform.Find("Image").GetImage().sprite = isHad ? Sprites_isGet[1] : Sprites_isGet[0];
                GetBtn.transform.Find("Image").GetImage().SetNativeSize();

                TodayBtn = TodayBtn2;
                IsSeven = true;
            }
        }

        var mImage = GetBtn.transform.GetImage();

        // GetBtnSprites[0] is the unclaimed look and [1] the claimed look.
        mImage.sprite = isHad ? GetBtnSprites[1] : GetBtnSprites[0];

        if (!isHad)
        {
            // The pulse effect is taken from EffectManager and reparented under the claim button
            // only once; later calls just toggle it.
            if (GetBtnEffect == null)
            {
                GetBtnEffect = EffectManager.Instance.WealPanel_btnEffect.transform;
                GetBtnEffect.SetParent(GetBtn.transform);
                GetBtnEffect.localPosition = Vector3.zero;
                GetBtnEffect.localScale = Vector3.one;
            }
            else
            {
                GetBtnEffect.gameObject.SetActive(true);
            }
        }
        else
        {
            if(GetBtnEffect != null)
            {
                GetBtnEffect.gameObject.SetActive(false);
            }
        }
        
        mImage.SetNativeSize();

        if (!isHad)
        {
            if (TodayBtn != null)
            {
                // The today effect is attached once, to whichever slot is today at that moment,
                // using the seven-slot variant for day seven. Later calls only toggle it and do
                // not move it.
                if (TodayEffect == null)
                {
                    if(IsSeven){
                        TodayEffect = EffectManager.Instance.WealPanel_SevenEffect;
                    }
                    else
                    {
                        TodayEffect = EffectManager.Instance.WealPanel_Effect;
                    }
                    TodayEffect.transform.SetParent(TodayBtn.transform);
                    TodayEffect.transform.localScale = Vector3.one;
                    TodayEffect.transform.localPosition = Vector3.zero;
                    TodayEffect.SetActive(true);
                }
                else
                {
                    TodayEffect.SetActive(true);
                }
            }
            else
            {
                if(TodayEffect != null)
                {
                    TodayEffect.SetActive(false);
                }
            }
        }
        else
        {
            if(TodayEffect != null)
            {
                TodayEffect.SetActive(false);
            }
        }

        // The claim button forwards to today's slot listener, so the payout logic lives only in
        // SignInItem. When no Today slot was found, it does nothing.
        GetBtn.onClick.AddListener(() =>
        {
            if (TodayBtn != null) TodayBtn.onClick.Invoke();
        });

    }

    /// <summary>
    /// 关闭特效
    /// </summary>
    void CloseEffect()
    {
        if(GetBtnEffect != null)
        {
            GetBtnEffect.gameObject.SetActive(false);
        }
        if(OnLineBtnEffect != null)
        {
            OnLineBtnEffect.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// 显示计时
    /// </summary>
    void ReckonTimeShow()
    {
        // CheckIsCouldAchieve runs first because its first UpateCountTime sets the bar fill that
        // RefreshOnLine reads through GetLightPoint.
        mOnLine = new OnLineFCT();

        //显示计时文本
        CheckIsCouldAchieve();

        RefreshOnLine();

    }

    /// <summary>
    /// 检查是否可以领取金钱
    /// </summary>
    void CheckIsCouldAchieve()
    {
        mCountTimeText = transform.Find("BG/OnLine/CountTime/time").GetText();
        mAchieveBtn = transform.Find("BG/OnLine/Button");
        mSpliderImage = transform.Find("BG/OnLine/BG/slider").GetImage();

        // mTimePointList is static, so every instance shares it, and it is replaced here. Only
        // unclaimed entries become time points, converted from minutes to seconds: a 10-minute
        // target becomes 600.
        mTimePointList = new List<int>(4);
        foreach (var item in mOnLine.mDic)
        {
            if (item.Value.TodayAchieve == 0)
            {
                int mTarcet = item.Value.TargetTime * 60;

                mTimePointList.Add(mTarcet);
            }

        }

        // This runs once now so the UI is correct before the first one-second tick below.
        // AddTo(this) stops that tick when the GameObject is destroyed.
        UpateCountTime();

        RefreshPoints();

        //每间隔1s会访问
        Observable.Interval(TimeSpan.FromSeconds(1)).Subscribe(_ => {
            UpateCountTime();
        }).AddTo(this);
    }

    /// <summary>
    /// 显示时间
    /// </summary>
    void UpateCountTime()
    {
        // An empty list means every online reward has been claimed. The countdown shows a finished
        // state, the claim button is hidden and the bar is full.
        if (mTimePointList != null && mTimePointList.Count == 0)
        {
            //全部领取完成
            mCountTimeText.transform.parent.ShowCanvasGroup();
            mAchieveBtn.HideCanvasGroup();
            mCountTimeText.text = "已完成";
            UpdateSlider();

            return;
        }

        var mdic = mOnLine.mDic;
        // GetRunTime is compared with targets in seconds, so it is treated as elapsed seconds.
        int atime = ReckonTime.GetRunTime;
        indexTime = 0;
        // The first listed target already reached becomes the claimable one. With 300 and 600 left
        // and 650 seconds run, 300 is picked.
        foreach (var item in mTimePointList)
        {
            if (item <= atime)
            {
                indexTime = item;

                break;
            }
        }
        // The shared button effect is parented under the claim button on the first tick, and
        // isShowOnlineBtnEffect later relies on that parent.
        if (OnLineBtnEffect == null)
        {
            OnLineBtnEffect = EffectManager.Instance.WealPanel_btnEffect;
            OnLineBtnEffect.transform.SetParent(mAchieveBtn);
            OnLineBtnEffect.transform.localPosition = Vector3.zero;
            OnLineBtnEffect.transform.localScale = Vector3.one;
        }
        if (indexTime > 0)
        {
            // Once the button is set up for a reached target, later ticks return here, before
            // UpdateSlider, until a claim clears the flag. This binds the button's listener once
            // per target.
            if (mIsActiveButton) return;
            mIsActiveButton = true;
            mCountTimeText.transform.parent.HideCanvasGroup();
            mAchieveBtn.ShowCanvasGroup();
            if(!OnLineBtnEffect.activeSelf)
                OnLineBtnEffect.SetActive(true);

            Transform mpoints = transform.Find("BG/OnLine/BG/Points");

            // Claims are counted from the four points in list order. With one of four claimed,
            // three remain, so point 1 gets the claimable sprite.
            int index = 4 - mTimePointList.Count;
            mpoints.GetChild(index).Find("Image (1)").GetImage().sprite = Sprites_isGet[0];
            mpoints.GetChild(index).Find("Image (1)").GetImage().SetNativeSize();

            mAchieveBtn.GetButton().onClick.RemoveAllListeners();
            //领取按钮绑定回调
            mAchieveBtn.GetButton().onClick.AddListener(() =>
            {
                //根据时间找到id
                int id = 0;
                // The entry is found again by matching its target in seconds with indexTime among
                // unclaimed entries.
                foreach (var item in mdic)
                {
                    if (item.Value.TodayAchieve == 0)
                    {
                        if ((item.Value.TargetTime * 60) == indexTime)
                        {
                            id = item.Key;
                            break;
                        }
                    }
                }
                //获取数据
                var info = mdic[id];

                //----领取奖励
                ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four, ConvertCoinGetPanel.ShowType.OnLine, PanelType.WealPanel, new ConverCoin.ConverCoinInfo
                {
                    Describe = "在线奖励",
                    Data = TimeExtension.GetToday(),
                    number = info.RewardNumber
                }, (callback) => {

                    if (callback)
                    {
                        // On success the flag is cleared so the direct call below can set up the
                        // button for the next reached target.
                        mIsActiveButton = false;

                        mdic[id].TodayAchieve = 1;
                        
                        mOnLine.SaveData();

                        // Removing the claimed time moves the next target to the front of the
                        // list, which the countdown uses.
                        mTimePointList.Remove(indexTime);

                        UpateCountTime();

                        RefreshPoints();

                        RefreshOnLine();
                    }
                    else
                    {
                        Debug.Log("领取失败");
                        // On failure the flag stays set, so the button remains shown and bound for
                        // another try.
                        OnLineBtnEffect.SetActive(true);
                    }


                });
            });
        }
        else
        {
            mCountTimeText.transform.parent.ShowCanvasGroup();
            mAchieveBtn.HideCanvasGroup();
            // The countdown uses the first remaining target. With 300 left and 120 seconds run, it
            // formats 180 seconds.
            mCountTimeText.text = TimeExtension.Second_TransFrom_Math(mTimePointList[0] - atime)+"可领取";

            if (OnLineBtnEffect.activeSelf)
            {
                OnLineBtnEffect.SetActive(false);
            }
                
        }


        UpdateSlider();
    }

    /// <summary>
    /// 判断是否隐藏特效
    /// </summary>
    void isShowOnlineBtnEffect()
    {
        // The effect sits under the claim button, so it is shown exactly when that button's canvas
        // group is visible. This needs UpateCountTime to have created the effect first.
        if (OnLineBtnEffect.transform.parent.IsShowCanvasGroup())
        {
            OnLineBtnEffect.SetActive(true);
        }
        else
        {
            OnLineBtnEffect.SetActive(false);
        }

    }


    /// <summary>
    /// 更新签到点亮
    /// </summary>
    void RefreshPoints()
    {
        if (mPoints2 == null) mPoints2 = transform.Find("BG/OnLine/BG/Points2");

        // The lit count comes from the bar's fill, so UpdateSlider must have run for it to be
        // current.
        int mindex = GetLightPoint();

        for (int i = 0; i < mPoints2.childCount; i++)
        {
            if(i < mindex)
            {
                mPoints2.GetChild(i).ShowCanvasGroup();
            }
            else
            {
                mPoints2.GetChild(i).HideCanvasGroup();
            }
        }

    }

    /// <summary>
    /// 获取点亮的数量
    /// </summary>
    /// <returns></returns>
    int GetLightPoint()
    {
        int pindex = 0;

        float mfillAmount = transform.Find("BG/OnLine/BG/slider").GetImage().fillAmount;

        // Maps fill to lit points for four targets, whose bar has three equal thirds. A fill of 0
        // gives 0, full gives 4, above two thirds gives 3, above one third gives 2, and anything
        // else gives 1; a fill of 0.5 lights 2.
        if (mfillAmount == 0)
        {
            pindex = 0;
        }
        else if (mfillAmount == 1)
        {
            pindex = 4;
        }
        else if (mfillAmount > 0.6666667f)
        {
            pindex = 3;
        }
        else if (mfillAmount > 0.33333334f)
        {
            pindex = 2;
        }
        else
        {
            pindex = 1;
        }

        return pindex;

    }

    /// <summary>
    /// 更新进度条
    /// </summary>
    void UpdateSlider()
    {
        // Built once and including claimed targets, so the bar's scale stays fixed as rewards are
        // claimed.
        if (mSliderlist == null)
        {
            mSliderlist = new List<int>(4);

            foreach (var item in mOnLine.mDic)
            {
                mSliderlist.Add(item.Value.TargetTime * 60);
            }
        }


        int timeindex = ReckonTime.GetRunTime;

        float mfillAmount = 1;

        // The bar has Count - 1 equal parts between consecutive targets, and elapsed time is
        // placed linearly within the part it falls in. With targets 300, 600, 1800 and 3600 and
        // 1200 seconds run, i is 2 and each part is 1/3. Then temp is (1200 - 600) / 1200 × 1/3 ≈
        // 0.167, so the fill is about 0.5; before the first target the fill is 0.
        for (int i = 0; i < mSliderlist.Count; i++)
        {
            if (mSliderlist[i] > timeindex)
            {
                if (i == 0)
                {
                    mfillAmount = 0;
                    break;
                }

                var mper = 1.0f / (mSliderlist.Count - 1);

                var segment = mSliderlist[i] - mSliderlist[i - 1];

                var temp = ((float)(timeindex - mSliderlist[i - 1])) / segment * mper;

                mfillAmount = mper * (i - 1) + temp;

                break;
            }

        }

        // If the time is at or past the last target, no segment matches and the bar stays full.
        mSpliderImage.fillAmount = mfillAmount;


    }

    /// <summary>
    /// 刷新签到点位
    /// </summary>
    void RefreshOnLine()
    {
        var mdic = mOnLine.mDic;

        Transform mpoints = transform.Find("BG/OnLine/BG/Points");

        int mlightId = GetLightPoint();

        for (int i = 0; i < mpoints.childCount; i++)
        {
            Transform mtran = mpoints.GetChild(i);
            int index = i + 1;

            // Points are matched to entries by key i + 1, so the entry keys must run from 1 in the
            // same order as the children of Points.
            if (mdic[index].TodayAchieve == 1)
            {
                var mImage = mtran.Find("Image (1)").GetImage();
                mImage.sprite = Sprites_isGet[1];
                mImage.SetNativeSize();
                mtran.Find("Image").ShowCanvasGroup();
            }
            else
            {
                var mImage = mtran.Find("Image (1)").GetImage();

                int spriteId = 0;
                // Target times other than the four listed fall back to sprite 0.
                switch (mdic[index].TargetTime)
                {
                    case 5:
                        spriteId = 0;
                        break;
                    case 10:
                        spriteId = 1;
                        break;
                    case 30:
                        spriteId = 2;
                        break;
                    case 60:
                        spriteId = 3;
                        break;
                    default:

                        break;
                }
                // Points at or below the lit count show the claimable sprite; later ones show
                // their minute label.
                if (index <= mlightId)
                {
                    mImage.sprite = Sprites_isGet[0];
                    mImage.SetNativeSize();
                }
                else
                {
                    mImage.sprite = Sprites_minute[spriteId];
                    mImage.SetNativeSize();
                }

                mtran.Find("Image").HideCanvasGroup();
            }

        }

    }
}
