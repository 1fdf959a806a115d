/*
 * Drives a Unity panel for a helper character. It shows the chosen helper's portrait, outfit and
 * name, and lets the player switch helpers. Spending flowers raises an affection value, and each
 * affection tier has a reward to claim. The panel also unlocks and equips outfits and collects
 * earnings from three timed work slots. Shared state flows through Sender.mSecretaryValue, the
 * static Flowers property and the UsingHelp property. Awake picks the helper, Start builds the
 * three tab views, OnEnter animates in and runs WorkInit after one second, and from then on Update
 * fills the work progress bars every frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using Random = UnityEngine.Random;
using UnityEngine.Events;

public class HelperPanel : BasePanel
{
    /// <summary>
    /// Static, so every panel instance and any outside code share one flower count. UpdateProp
    /// binds the on-screen counter to it, and ClickPeopleReward changes it.
    /// </summary>
    public static ReactiveProperty<int> Flowers = new ReactiveProperty<int>();
    private Transform mPeopleChange;
    private Transform mRewardClickArea;
    public Text PeopleName;
    /// <summary>
    /// Backing field for UsingHelp; assign through the property so the portrait and name redraw.
    /// </summary>
    private Helper mUsingHelper;
    /// <summary>
    /// Index 0 is the background of a tier not yet reached and index 1 the background of a
    /// claimable tier.
    /// </summary>
    public Sprite[] ButtonBGIcons;
    /// <summary>
    /// Index 0 marks a tier not yet reached, 1 a claimable tier and 2 a claimed tier.
    /// </summary>
    public Sprite[] ButtonStatue;
    public Sprite[] PeopleAvatar;
    /// <summary>
    /// Index 1 is the tab background of the helper in use and index 0 the background of every other
    /// tab.
    /// </summary>
    public Sprite[] PeopleChange;
    private Transform mWorkView;

    [Header("奖励物品")]
    public Sprite[] RewardIcons;
    /// <summary>
    /// Filled on the first SecretaryAreaSetting call with one item per reward tier, then reused by
    /// position on later calls.
    /// </summary>
    private List<Transform> mSecretaryItemList;

    /// <summary>
    /// The setter picks the outfit sprite array by helper ID: 1 and 2 get their own arrays, and any
    /// other ID gets Skip_helper3. It then shows sprite UsingSkipID - 1 on BG/People. Assigning the
    /// property to itself redraws the portrait, which the outfit click handler relies on.
    /// </summary>
    private Helper UsingHelp {
        get { return mUsingHelper; }
        set {
            mUsingHelper = value;
            Debug.Log(string.Format("秘书:{0},衣服{1}", mUsingHelper.Name, mUsingHelper.UsingSkipID));
            if (mUsingHelper.ID == 1)
                UsingSprite = Skip_helper1;
            else if (mUsingHelper.ID == 2)
                UsingSprite = Skip_helper2;
            else
                UsingSprite = Skip_helper3;
            // Upper bound check only. For example, UsingSkipID 2 with a three-sprite array gives 1
            // <= 2, so index 1 is shown; UsingSkipID 4 would skip the redraw.
            if (UsingHelp.UsingSkipID - 1 <= UsingSprite.Length - 1) {
                base.transform.Find("BG/People").GetImage().sprite = UsingSprite[mUsingHelper.UsingSkipID - 1];
                base.transform.Find("BG/People").GetImage().SetNativeSize();
            }
            PeopleName.text = mUsingHelper.Name;
        }
    }


    /// <summary>
    /// SecretaryManager.Init runs before mHelperList is indexed. UsingHelperID is 1-based, so ID 1
    /// reads list index 0.
    /// </summary>
    private void Awake()
    {
        SecretaryManager.Instance.Init();
        int UsingHelpID = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.UsingHelperID;
        UsingHelp = SecretaryManager.Instance.mHelperList[UsingHelpID - 1];
        // Pushing the helper's affection here means every subscriber made later in Start receives
        // the right value.
        Sender.mSecretaryValue.Value = UsingHelp.MSecretary;
    }

    private Text mPeopleValue;

    public Transform Xin; //点击角色产生的特效生成位置
    private GameObject XinEffect;
    private GameObject Flower_effect;

    /// <summary>
    /// Holds the same dictionary object as the helper's mDic_SkipInfo, so unlock and use flags
    /// written through it change the helper's own data.
    /// </summary>
    private Dictionary<int, PeopleSkip> mDic_Skip;

    private List<Transform> mSkipTransList;

    public Sprite[] Skip_helper1;
    public Sprite[] Skip_helper2;
    public Sprite[] Skip_helper3;
    /// <summary>
    /// Set by the UsingHelp setter to the outfit sprites of the helper in use; SkipInit reads it by
    /// slot index.
    /// </summary>
    private Sprite[] UsingSprite;

    public Sprite lockSkip;


    /// <summary>
    /// Maps each work slot's fill image to its slot id, 0 to 2. WorkInit replaces it and Update
    /// walks it every frame.
    /// </summary>
    private Dictionary<Image, int> mWorkAni = new Dictionary<Image, int>(3);
    /// <summary>
    /// Shared by all work slots. It is cleared when a bar nears full and set again after the next
    /// InitShcedule, so reward texts refresh about once per cycle instead of every frame.
    /// </summary>
    private bool IsCheck = true;

    /// <summary>
    /// One outfit entry. Sercretary is the affection needed to unlock it. Because this is a class,
    /// changes made through a local copy such as dicValue show up in the dictionary entry.
    /// </summary>
    [Serializable]
    public class PeopleSkip
    {
        public int Sercretary;
        public bool IsUnlock;
        public bool IsUsing;
    }

    /// <summary>
    /// RewardClickAreaSetting must run first because it assigns mRewardClickArea and mWorkView,
    /// which SetClickVieShow, Update and ResetEffect read. The other builders all depend on
    /// UsingHelp, which Awake has already set.
    /// </summary>
    void Start()
    {
        RewardClickAreaSetting();
        PeopleSetting();
        SecretaryAreaSetting();
        ClickPeople();
        SkipInit();
        CheckIsStartWork();
        // Fires once after 0.1 seconds and then binds the flower counter.
        Observable.Timer(TimeSpan.FromSeconds(0.1f)).Subscribe(_ =>
       {
           UpdateProp();
       });
        //关闭
        base.transform.Find("BG/Close").GetButton().onClick.AddListener(() =>
       {
           AudioManager.PlayHelperAudio("open_reward");
           UIPanelManager.Instance.PopPanel();
       });

        // A UniRx ReactiveProperty sends its current value on subscribe, so the affection text is
        // filled at once and then follows every change.
        ObservableExtensions.Subscribe<int>(Sender.mSecretaryValue, (value) =>
        {
            Debug.Log("更新面板亲密度");
            base.transform.Find("BG/People/Value").GetText().text = value.ToString();
        });

    }

    /// <summary>
    /// Index 1 is the overlay for an outfit that can be unlocked by affection; index 0 is for an
    /// outfit that is never available.
    /// </summary>
    public Sprite[] SkipStatues;

    /// <summary>
    /// One flag per work slot, rebuilt all false on each WorkInit call.
    /// </summary>
    private List<bool> mHadSettingID;
    /// <summary>
    /// True while the matching work slot sits at its earnings cap. Update then holds its bar full,
    /// and ResetEffect picks which effect to show.
    /// </summary>
    private bool mWork1;
    private bool mWork2;
    private bool mWork3;
    /// <summary>
    /// Effects for slots 0 to 2. InitShcedule takes them from EffectManager the first time a slot
    /// reaches its cap and parents them under that slot's RewardShow/Image (1).
    /// </summary>
    private GameObject mEffect1;
    private GameObject mEffect2;
    private GameObject mEffect3;

    /// <summary>
    /// Scales BG from zero up to ShowScale and then back to one. ShowScale, EnterTime and
    /// EnterResTime come from BasePanel.
    /// </summary>
    public override void OnEnter()
    {
        base.OnEnter();
        Transform BG = base.transform.Find("BG");

        BG.localScale = Vector3.zero;
        DOTween.Sequence().Append(BG.DOScale(ShowScale, EnterTime)).Append(
            BG.DOScale(Vector3.one, EnterResTime));


        RefreshPeopleInfo();
        // WorkInit is delayed one second. AddTo ties the timer to this component, so it is dropped
        // if the panel is destroyed first.
        Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
       {
         WorkInit();
       }).AddTo(this);
        // Random.Range with ints excludes 100, so values 51 to 99 (49 of 100) choose laoban_1 and
        // the other 51 choose laoban_2.
        var wordType = Random.Range(0, 100) > 50 ? "laoban_1" : "laoban_2";
        // The greeting plays only when the "laoban" timer from TimeExtension reports its wait has
        // passed; SetTime then restarts that wait.
        if (TimeExtension.GetTime1("laoban", 3) >= 0)
        {
            AudioManager.PlayHelperAudio(wordType);
            TimeExtension.SetTime("laoban");
        }
        ResetEffect();
    }
    /// <summary>
    /// Leaving or pausing the panel hides the work effects, and OnSume brings them back through
    /// ResetEffect.
    /// </summary>
    public override void OnExit()
    {
        base.OnExit();
        HideEffect();
    }
    
    public override void OnPause()
    {
        base.OnPause();
        HideEffect();
    }
    public override void OnSume()
    {
        base.OnSume();
        ResetEffect();
    }

    /// <summary>
    /// Each child of BG/PeopleChange becomes a tab for the helper with the same index. A locked
    /// helper shows a tip with its unlock level. An unlocked helper that is not in use becomes the
    /// saved helper, and every view is rebuilt for it.
    /// </summary>
    void PeopleSetting()
    {
        mPeopleChange = base.transform.Find("BG/PeopleChange");
        for (int i = 0; i < mPeopleChange.childCount; i++)
        {
            // Declared inside the loop, so each click handler keeps its own helper.
            Helper helper = SecretaryManager.Instance.GetHelperInfo(i);
            mPeopleChange.GetChild(i).GetComponent<Button>().onClick.AddListener(() =>
            {
                AudioManager.PlayHelperAudio("open_reward");
                Debug.Log("点击:" + helper.Name);
                if (helper.IsUnlock)
                {
                    if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.UsingHelperID == helper.ID)
                        return;
                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.UsingHelperID = helper.ID;
                    Debug.Log("UI界面角色切换");


                    // Helper IDs 1 to 3 map to list indices 0 to 2; any other ID leaves UsingHelp
                    // as it was.
                    switch (helper.ID)
                    {
                        case 1:
                            UsingHelp = SecretaryManager.Instance.mHelperList[0];
                            break;
                        case 2:
                            UsingHelp = SecretaryManager.Instance.mHelperList[1];
                            break;
                        case 3:
                            UsingHelp = SecretaryManager.Instance.mHelperList[2];
                            break;
                    }
                    // Affection is pushed before the views rebuild so their listeners compare
                    // against the new helper's value.
                    Sender.mSecretaryValue.Value = UsingHelp.MSecretary;
                    SecretaryAreaSetting();
                    SkipInit();
                    RefreshPeopleInfo();
                    RefreshSecretaryView();
                }
                else
                {
                    string str = string.Format("玩家等级提升至{0}级可以解锁{1}", helper.UnlockLV, helper.Name);
                    Debug.Log(str);
                    ControlsBase<PopDialogControl>.Instance.popTipsView(str);
                }
            });
        }

        RefreshPeopleInfo();
    }

    /// <summary>
    /// Redraws the helper tabs. Tab 0 never has its avatar or lock text changed. Every other tab
    /// shows its avatar when unlocked and its lock text otherwise. Only the tab of the helper in
    /// use gets the PeopleChange[1] background.
    /// </summary>
    private void RefreshPeopleInfo()
    {
        mPeopleChange = base.transform.Find("BG/PeopleChange");
        for (int i = 0; i < mPeopleChange.childCount; i++)
        {
            Helper helper = SecretaryManager.Instance.GetHelperInfo(i);
            if (i != 0)
            {
                if (helper.IsUnlock)
                {
                    mPeopleChange.GetChild(i).Find("Text").HideCanvasGroup();
                    mPeopleChange.GetChild(i).Find("Image").GetImage().sprite = PeopleAvatar[i];
                    mPeopleChange.GetChild(i).Find("Image").GetImage().SetNativeSize();
                }
                else
                    mPeopleChange.GetChild(i).Find("Text").ShowCanvasGroup();
            }
            mPeopleChange.GetChild(i).GetImage().sprite = PeopleChange[ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.UsingHelperID == helper.ID ? 1 : 0];
        }
    }

    /// <summary>
    /// Wires the three tab buttons by child index: 0 for the reward tiers, 1 for outfits and 2 for
    /// work. Only the work tab calls ResetEffect; the other two hide the work effects.
    /// </summary>
    void RewardClickAreaSetting()
    {
        mRewardClickArea = base.transform.Find("BG/RewardClickArea");

        Transform mSecretaryView = base.transform.Find("BG/SercetaryView");
        Transform mSkipView = base.transform.Find("BG/SkipView");
        mWorkView = base.transform.Find("BG/WorkView");
        // The panel opens on the reward tier tab with its highlight set.
        mSecretaryView.ShowCanvasGroup();
        mSkipView.HideCanvasGroup();
        mWorkView.HideCanvasGroup();
        SetClickVieShow(0);
        mRewardClickArea.GetChild(0).GetButton().onClick.AddListener(() =>
       {
           AudioManager.PlayHelperAudio("open_reward");
           mSecretaryView.ShowCanvasGroup();
           mSkipView.HideCanvasGroup();
           mWorkView.HideCanvasGroup();
           SetClickVieShow(0);
           HideEffect();
       });

        mRewardClickArea.GetChild(1).GetButton().onClick.AddListener(() =>
        {
            AudioManager.PlayHelperAudio("open_reward");
            mSecretaryView.HideCanvasGroup();
            mSkipView.ShowCanvasGroup();
            mWorkView.HideCanvasGroup();
            SetClickVieShow(1);
            HideEffect();
        });

        mRewardClickArea.GetChild(2).GetButton().onClick.AddListener(() =>
        {
            AudioManager.PlayHelperAudio("open_reward");
            mSecretaryView.HideCanvasGroup();
            mSkipView.HideCanvasGroup();
            mWorkView.ShowCanvasGroup();
            SetClickVieShow(2);
            ResetEffect();
        });
    }


    /// <summary>
    /// Reorders the reward tier items. It reads each item's target from its xin/Text label and
    /// sorts those values with Quick.QuickSort. It then moves the items to the front from the last
    /// sorted value to the first, so the siblings end in sorted order. With values sorted 10, 20,
    /// 30, the loop moves 30, then 20, then 10 to the front, leaving 10, 20, 30.
    /// </summary>
    void RefreshSecretaryView()
    {
        Transform content = base.transform.Find("BG/SercetaryView").transform.Find("Viewport/Content");
        Dictionary<int, Transform> itemDic = new Dictionary<int, Transform>(content.childCount);
        List<int> values = new List<int>(content.childCount);
        for (int i = 0; i < content.childCount; i++)
        {
            Transform t = content.GetChild(i);
            int value = t.transform.Find("xin/Text").GetText().text.TryParseInt();
            // Dictionary.Add throws on a key it already holds, so two tiers with the same target
            // value would stop this method.
            itemDic.Add(value, t);
            values.Add(value);
        }

        Quick.QuickSort(values, 0, values.Count - 1);
        for (int i = values.Count - 1; i >= 0; i--)
        {
            itemDic[values[i]].SetAsFirstSibling();
        }

        // Claimed items, found by their disabled button image, go to the end. Walking from the
        // last sorted value down means the earliest sorted claimed item is moved last. With 10 and
        // 30 claimed, 10, 20, 30 becomes 20, 30, 10.
        for (int i = values.Count - 1; i >= 0; i--)
        {
            Transform t = itemDic[values[i]];
            if (t.Find("Button").GetImage().enabled == false)
            {
                t.SetAsLastSibling();
                t.Find("Button").GetImage().enabled = false;
                t.Find("Button/Image (1)").gameObject.SetActive(false);
                continue;
            }
        }
    }

    /// <summary>
    /// Turns on the highlight Image of tab n only and turns it off on every other tab.
    /// </summary>
    private void SetClickVieShow(int n)
    {
        for (int i = 0; i < mRewardClickArea.childCount; i++)
        {
            mRewardClickArea.GetChild(i).Find("Image").gameObject.SetActive(i == n);
        }
    }

    private List<Transform> mSecretaryItemTransList;
    /// <summary>
    /// Fills the reward tier list for the helper in use. The first call turns the template child 0
    /// into the first item and clones it for each further tier. Later calls reuse the items by
    /// position, so a later helper must have no more tiers than the list was built with.
    /// </summary>
    void SecretaryAreaSetting()
    {
        Transform content = base.transform.Find("BG/SercetaryView/Viewport/Content");
        Transform mSecretaryItem = content.GetChild(0);

        // The template is made active first, so its clones are created active too.
        if (mSecretaryItem.gameObject.activeInHierarchy == false)
        {
            mSecretaryItem.gameObject.SetActive(true);
        }

        Dictionary<int, Secretary> dic = UsingHelp.mDic_Secretary;

        bool isFrist = false;
        if (mSecretaryItemList == null)
        {
            isFrist = true;
            mSecretaryItemList = new List<Transform>(dic.Keys.Count);
        }

        int num = 0;
        foreach (KeyValuePair<int, Secretary> item in dic)
        {
            Transform t;
            if (isFrist)
            {
                t = num == 0 ? mSecretaryItem : Instantiate(mSecretaryItem, mSecretaryItem.parent);
                mSecretaryItemList.Add(t);
            }
            else
            {
                t = mSecretaryItemList[num];
            }
            t.transform.Find("xin/Text").GetText().text = item.Value.TargetValue.ToString();
            t.transform.Find("Text").GetText().text = ViewBase<GameView>.Instance.GoldConversion(item.Value.rewardNmber);
            Image rewardIcon = t.transform.Find("RewardIcon").GetImage();
            // RewardIcons is indexed by Type - 1, so Type must run from 1 to RewardIcons.Length.
            rewardIcon.sprite = RewardIcons[item.Value.Type - 1];
            // Type 3 tiers show their number as a percent bonus to gold instead of an amount.
            if (item.Value.Type == 3)
            {
                t.transform.Find("Text").GetText().text = string.Format("金币+{0}%", item.Value.rewardNmber);
            }
            rewardIcon.SetNativeSize();
            SecretaryItemInfo(t, item.Value);
            num++;
        }
        RefreshSecretaryView();
    }
    /// <summary>
    /// 设置亲密度的设置
    /// </summary>
    /// <param name="mtran">Transform</param>
    /// <param name="mdata">数据</param>
    private void SecretaryItemInfo(Transform mtran, Secretary mdata)
    {
        // Items are reused when the helper switches, so the previous helper's affection action and
        // click handler are dropped first.
        SecretaryListener listener = mtran.GetComponent<SecretaryListener>();
        if (listener == null)
            listener = mtran.gameObject.AddComponent<SecretaryListener>();
        listener.SettingAction(null, true);
        mtran.Find("Button").GetButton().onClick.RemoveAllListeners();
        // Unclaimed tier: the item is set to the not-reached sprites. The listener action switches
        // it to the claimable sprites once Sender.mSecretaryValue reaches TargetValue. For
        // example, target 30 with affection 31 turns it claimable.
        if (mdata.IsGetReward == false)
        {
            listener.IsSecrary = true;
            mtran.transform.Find("Button").GetButton().enabled = true;
            Image image = mtran.transform.Find("Button").Find("Image").GetImage();
            image.sprite = ButtonStatue[0];
            image.SetNativeSize();
            Image bgImage = mtran.transform.Find("Button").GetImage();
            bgImage.sprite = ButtonBGIcons[0];
            bgImage.SetNativeSize();
            bgImage.enabled = true;
            mtran.transform.Find("Button").Find("Image (1)").gameObject.SetActive(false);
            listener.SettingAction(() =>
            {
                if (Sender.mSecretaryValue.Value >= mdata.TargetValue)
                {
                    Debug.Log(mdata.TargetValue + "激活按钮");
                    mtran.transform.Find("Button").GetButton().enabled = true;
                    Image image1 = mtran.transform.Find("Button").Find("Image").GetImage();
                    image1.sprite = ButtonStatue[1];
                    image1.SetNativeSize();
                    mtran.transform.Find("Button").GetImage().sprite = ButtonBGIcons[1];
                }
            }, false);
            // The check uses the affection of whichever helper is in use at click time. Affection
            // above 75 first shows the "qmd" interstitial ad.
            mtran.Find("Button").GetButton().onClick.AddListener(() =>
            {
                AudioManager.PlayHelperAudio("open_reward");
                var clickValue = UsingHelp.MSecretary;
                if (clickValue >= mdata.TargetValue)
                {
                    if (clickValue > 75)
                    {
                        Util.Singleton<AdControl>.Instance.ShowIntAd("qmd");
                    }
                    // Marks the item as claimed, moves it to the end of the list and records the
                    // claim with UsingHelp.GetReward. It runs only after the reward has been
                    // granted.
                    Action mdele = () =>
                    {
                        mtran.transform.Find("Button").GetButton().enabled = false;
                        mtran.Find("Button").transform.Find("Image").GetImage().sprite = ButtonStatue[2];
                        mtran.Find("Button").transform.Find("Image").GetImage().SetNativeSize();
                        mtran.transform.Find("Button").GetImage().sprite = ButtonBGIcons[0];
                        mtran.Find("Button").GetImage().enabled = false;
                        mtran.Find("Button/Image (1)").gameObject.SetActive(false);
                        mtran.SetAsLastSibling();
                        RewardType(mdata.Type);
                        UsingHelp.GetReward(mdata.ID);
                    };
                    Debug.Log(string.Format("领取{0}奖励{1}", mdata.Type, mdata.rewardNmber));
                    // Types 1 and 2 open a reward panel and mark the tier claimed only when its
                    // callback reports true. Type 3 adds the bonus to GameGain at once. Any other
                    // type is logged but grants nothing.
                    switch (mdata.Type)
                    {
                        case 1:
                            AddCoinPanel.SettingPanel(mdata.rewardNmber, 2, PanelType.HelperPanel, (callback) =>
                            {
                                if (callback)
                                {
                                    mdele();
                                }
                            });
                            break;
                        case 3:
                            GameGain.Instance.GetGain_coin += (int)mdata.rewardNmber;
                            mdele();
                            break;
                        case 2:
                            ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four, ConvertCoinGetPanel.ShowType.helper, PanelType.HelperPanel, new ConverCoin.ConverCoinInfo() { Describe = "亲密度奖励", Data = DateTime.Now.ToString(), number = mdata.rewardNmber }, (callback) =>
                              {
                                  if (callback)
                                  {
                                      mdele();
                                  }
                              });
                            break;
                    }
                }
                else
                {
                    Debug.Log(string.Format("亲密度不足,快点击助理送TA鲜花", new object[] { }));
                }
            });
        }
        else
        {
            // Tier already claimed: the button background is hidden, the claimed sprite is shown
            // and the item moves to the end.
            mtran.Find("Button").GetImage().enabled = false;
            Image subButtonStatueImage = mtran.Find("Button").transform.Find("Image").GetImage();
            subButtonStatueImage.sprite = ButtonStatue[2];
            subButtonStatueImage.SetNativeSize();
            mtran.SetAsLastSibling();
        }
    }

    private void RefreSecretaryView()
    {

    }


    void RewardType(int type)
    {
    }


    /// <summary>
    /// Seeds Flowers from the saved prop count and binds the counter text to it. Turning the layout
    /// group off and on makes it lay out the row again for the new text width.
    /// </summary>
    private void UpdateProp()
    {
        Text mPropText = base.transform.Find("BG/ShowProp/Textnum").GetText();
        Flowers.Value = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.AddSecretaryProp;
        ObservableExtensions.Subscribe<int>(Flowers, (value) =>
        {
            mPropText.text = "x" + value;
        });
        UnityEngine.UI.HorizontalLayoutGroup mLG = base.transform.Find("BG/ShowProp").GetComponent<HorizontalLayoutGroup>();
        mLG.enabled = false;
        mLG.enabled = true;
    }
    /// <summary>
    /// Pushes the helper's affection and wires the portrait button to ClickPeopleReward.
    /// </summary>
    void ClickPeople()
    {
        var mClickValue = UsingHelp.MSecretary;
        Sender.mSecretaryValue.Value = mClickValue;
        GameObject mClickButton = base.transform.Find("BG/People").transform.Find("btn").gameObject;
        mClickButton.GetButton().onClick.AddListener(() =>
        {
            ClickPeopleReward();
        });
    }


    /// <summary>
    /// With no flowers left, this shows the "flower_video" rewarded ad. On success, 30 flowers are
    /// saved and counted up on screen; on failure, a tip is shown. Otherwise one flower is spent
    /// and the helper gains 1 affection. For example, 5 flowers become 4, and affection goes from
    /// 40 to 41.
    /// </summary>
    private void ClickPeopleReward()
    {
        AudioManager.PlayHelperAudio("open_reward");
        int number = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.AddSecretaryProp;

        if (number < 1)
        {
            Util.Singleton<AdControl>.Instance.ShowRwAd("flower_video", () =>
            {
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.AddSecretaryProp += 30;
                // Thirty timers, 0.01 seconds apart (0 to 0.29 s), each add 1 to Flowers, so the
                // counter ticks up from its old value.
                for (int i = 0; i < 30; i++)
                {
                    Observable.Timer(TimeSpan.FromSeconds(0.01f * i)).Subscribe(_ =>
                    {
                        Flowers.Value += 1;
                    }).AddTo(this);
                }

                // At 0.3 seconds, after the last tick, Flowers is set to the saved count, so the
                // display ends on the stored value whatever it started from.
                Observable.Timer(TimeSpan.FromSeconds(0.3f)).Subscribe(_ =>
                {
                    Flowers.Value = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.AddSecretaryProp;
                }).AddTo(this);
                Coins_Flower.Instance.PlayerFlowerAni(Vector3.zero, 30);
            }, () =>
            {
                ControlsBase<PopDialogControl>.Instance.popTipsView("广告未展示或跳过");
            });
            return;
        }
        number -= 1;
        ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.AddSecretaryProp = number;

        Flowers.Value = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.AddSecretaryProp;
        UsingHelp.UpdateSecretary(1);
        PlayEffect();
        if (TimeExtension.GetTime1("ThaksLaoban", 3) >= 0)
        {
            // Random.Range(1, 3) with ints yields 1 or 2, so one of two thank-you lines plays,
            // limited by the "ThaksLaoban" timer.
            AudioManager.PlayHelperAudio("thanks_" + Random.Range(1, 3));
            TimeExtension.SetTime("ThaksLaoban");
        }
    }

    /// <summary>
    /// 送礼物
    /// </summary>
    /// <param name="n"></param>
    public void AddPeopleSecretarry(int n)
    {
        UsingHelp.UpdateSecretary(n);
        PlayEffect();
    }
    /// <summary>
    /// 赠送鲜花动画
    /// </summary>
    void PlayEffect()
    {
        if (XinEffect == null)
        {
            var tempXinEffect = EffectManager.Instance.Helper_xin;
            tempXinEffect.transform.SetParent(this.transform);
            // The heart effect is moved to Xin's world position, and then its local y is set to
            // 520 while its x is kept.
            tempXinEffect.transform.position = Xin.position;
            XinEffect = tempXinEffect;
            XinEffect.transform.localScale = Vector3.one;
            XinEffect.transform.localPosition = new Vector3(XinEffect.transform.localPosition.x, 520);

            Flower_effect = EffectManager.Instance.Helper_Flower;
            Flower_effect.transform.SetParent(this.transform);
            Flower_effect.transform.localScale = Vector3.one;
            Flower_effect.transform.localPosition = new Vector3(0, 600, 0);
        }
        else
        {
            XinEffect.GetComponent<ParticleSystem>().Play();
            Flower_effect.GetComponent<ParticleSystem>().Play();
            if (XinEffect.GetComponent<ParticleSystem>().isPlaying == false)
                XinEffect.GetComponent<ParticleSystem>().Play();
            if (Flower_effect.GetComponent<ParticleSystem>().isPlaying == false)
                Flower_effect.GetComponent<ParticleSystem>().Play();

        }
    }

    /// <summary>
    /// Marks outfits as unlocked when the helper's affection meets their threshold, and never locks
    /// them again. It also flags the outfit in use and builds the outfit items the same way as the
    /// reward tiers: created on the first call and reused by position afterwards.
    /// </summary>
    void SkipInit()
    {
        int mU = UsingHelp.MSecretary;
        mDic_Skip = UsingHelp.mDic_SkipInfo;

        foreach (KeyValuePair<int, PeopleSkip> item in mDic_Skip)
        {
            if (mU >= item.Value.Sercretary)
                item.Value.IsUnlock = true;
        }


        int mUsingID = UsingHelp.UsingSkipID;

        foreach (KeyValuePair<int, PeopleSkip> item in mDic_Skip)
        {
            if (item.Key == mUsingID)
                item.Value.IsUsing = true;
            else
                item.Value.IsUsing = false;
        }

        Transform content = base.transform.Find("BG/SkipView/Viewport/Content");
        Transform mSkipItem = content.GetChild(0);

        bool hadCreated = false;
        if (mSkipTransList == null)
        {
            mSkipTransList = new List<Transform>(mDic_Skip.Keys.Count);
            hadCreated = true;
        }

        // Outfits are read by key i + 1, so the dictionary keys must run 1 to count; a gap would
        // throw KeyNotFoundException.
        int count = mDic_Skip.Keys.Count;
        for (int i = 0; i < count; i++)
        {
            Transform mSkipItem1 = null;

            if (hadCreated)
            {
                if (i == 0)
                {
                    mSkipItem1 = mSkipItem;
                }
                else
                {
                    mSkipItem1 = Instantiate(mSkipItem, mSkipItem.parent);
                }
                mSkipTransList.Add(mSkipItem1);
            }
            else
            {
                mSkipItem1 = mSkipTransList[i];
            }


            int id = i + 1;
            PeopleSkip dicValue = mDic_Skip[id];
            // The item's listener is reused on every helper switch, and its action is replaced so
            // the previous helper's outfit is no longer touched.
            SecretaryListener listener = mSkipItem1.GetComponent<SecretaryListener>();
            if (listener == null)
                listener = mSkipItem1.gameObject.AddComponent<SecretaryListener>();
            listener.IsSecrary = true;
            // When affection reaches the threshold, the outfit is unlocked. Only a helper whose
            // Name matches the single switch case has its slot image swapped here; every helper
            // gets RefreshSkipRoom.
            listener.SettingAction(() =>
            {
                if (Sender.mSecretaryValue.Value >= dicValue.Sercretary)
                {
                    dicValue.IsUnlock = true;
                    mDic_Skip[id] = dicValue;
                    Debug.Log(string.Format("解锁信息:{0},{1},{2}", UsingHelp, id, mSkipItem1));
                    Debug.Log(mSkipItem1.GetImage().sprite.name);
                    Debug.Log(UsingHelp.Name);
                    switch (UsingHelp.Name)
                    {
                        case "蜜儿":
                            {
                                mSkipItem1.Find("Image").GetImage().sprite = Skip_helper1[id - 1];
                                mSkipItem1.Find("Image").transform.localScale = new Vector3(0.32f, 0.32f, 0.32f);
                                mSkipItem1.Find("Image").GetImage().SetNativeSize();
                            }
                            break;
                    }
                    RefreshSkipRoom();
                }
            }, true);
            Image mImage = mSkipItem1.Find("Image").GetImage();
            if (dicValue.IsUnlock == true)
            {
                // Unlocked slots show the helper's sprite at 0.32 scale, but only when UsingSprite
                // has a non-null entry for that index. Locked slots show lockSkip at full scale.
                if (i < UsingSprite.Length && UsingSprite[i] != null)
                {
                    mImage.sprite = UsingSprite[i];
                    mImage.transform.localScale = new Vector3(0.32f, 0.32f, 0.32f);
                }
            }
            else
            {
                mImage.sprite = lockSkip;
                mImage.transform.localScale = Vector3.one;
            }
            mImage.SetNativeSize();
            mSkipItem1.GetButton().onClick.RemoveAllListeners();
            // Checks run in this order: a locked outfit shows its affection threshold, outfit 2 of
            // the two named helpers shows a coming-soon tip, and the outfit already worn does
            // nothing. Only after these does the outfit change.
            mSkipItem1.GetButton().onClick.AddListener(() =>
            {
                AudioManager.PlayHelperAudio("open_reward");

                if (dicValue.IsUnlock == false)
                {
                    string str = string.Format("亲密度只有到达{0}才能解锁该衣服哟", dicValue.Sercretary);
                    Debug.Log(str);
                    ControlsBase<PopDialogControl>.Instance.popTipsView(str);
                    return;
                }

                if (id == 2)
                {
                    if (UsingHelp.Name == "晶晶" || UsingHelp.Name == "思嫣")
                    {
                        string str = string.Format("该服装敬请期待");
                        Debug.Log(str);
                        ControlsBase<PopDialogControl>.Instance.popTipsView(str);
                        return;
                    }
                }

                if (UsingHelp.UsingSkipID == id)
                    return;

                // RefreshSkipRoom recomputes IsUsing for every entry from UsingSkipID, so setting
                // UsingSkipID is the step that matters.
                dicValue.IsUsing = true;
                mDic_Skip[id] = dicValue;
                UsingHelp.UsingSkipID = id;
                Debug.Log(UsingHelp.Name + "使用衣服:" + UsingHelp.UsingSkipID);
                // Assigning the helper to itself runs the UsingHelp setter, which redraws the
                // portrait in the new outfit.
                UsingHelp = UsingHelp;
                RefreshSkipRoom();

            });
        }
        RefreshSkipRoom();
    }

    /// <summary>
    /// Re-marks only the selected outfit as in use and redraws the lock state. Beyond the first
    /// two outfits for helper 1, or the first one for the others, slots always show as locked with
    /// lockSkip regardless of affection.
    /// </summary>
    private void RefreshSkipRoom()
    {
        if (mDic_Skip == null)
            return;

        // Exactly one entry, the one whose key equals UsingSkipID, ends up marked in use.
        foreach (KeyValuePair<int, PeopleSkip> item in mDic_Skip)
        {
            if (item.Key == UsingHelp.UsingSkipID)
                item.Value.IsUsing = true;
            else
                item.Value.IsUsing = false;
        }
        Transform content = base.transform.Find("BG/SkipView/Viewport/Content");

        for (int i = 0; i < content.childCount; i++)
        {
            int id = i + 1;
            // Content children beyond the number of outfits are left as they are.
            if (id <= mDic_Skip.Count)
            {
                PeopleSkip dicValue = mDic_Skip[id];

                bool isAvailable;
                if (UsingHelp.ID == 1)
                {
                    if (i < 2)
                        isAvailable = true;
                    else
                        isAvailable = false;
                }
                else
                {
                    if (i < 1)
                        isAvailable = true;
                    else
                        isAvailable = false;
                }

                Transform t = content.GetChild(i);

                t.Find("change").gameObject.SetActive(dicValue.IsUsing);
                // The heart with its threshold is shown only while the outfit is still locked.
                t.Find("xin").gameObject.SetActive(!dicValue.IsUnlock);
                if (isAvailable)
                {
                    t.Find("NoUnlock").gameObject.SetActive(!dicValue.IsUnlock);
                    t.Find("xin/Text").GetText().text = dicValue.Sercretary.ToString();
                    t.Find("NoUnlock/Image").GetImage().sprite = SkipStatues[1];
                    t.Find("NoUnlock/Image").GetImage().SetNativeSize();
                    t.Find("xin").ShowCanvasGroup();
                }
                else
                {
                    t.Find("NoUnlock").gameObject.SetActive(true);
                    t.Find("NoUnlock/Image").GetImage().sprite = SkipStatues[0];
                    t.Find("NoUnlock/Image").GetImage().SetNativeSize();

                    t.Find("xin").HideCanvasGroup();

                    t.Find("Image").GetImage().sprite = lockSkip;
                    t.Find("Image").GetImage().SetNativeSize();
                    t.Find("Image").transform.localScale = Vector3.one;
                }
            }
        }
    }

    /// <summary>
    /// Sets up the work slots. Child i belongs to helper i and is active only when that helper is
    /// unlocked. Slots 0, 1 and 2 get cycle times of 10, 60 and 120.
    /// </summary>
    void WorkInit()
    {
        Transform content = base.transform.Find("BG/WorkView/Viewport/Content");
        mHadSettingID = null;
        // mWorkAni is replaced before SettingWorkAni adds to it, because a second Add of the same
        // Image to the old dictionary would throw.
        mWorkAni = new Dictionary<Image, int>(3);
        if (mHadSettingID == null)
        {
            mHadSettingID = new List<bool>(content.childCount);
            for (int i = 0; i < content.childCount; i++)
            {
                mHadSettingID.Add(false);
            }
        }
        for (int i = 0; i < content.childCount; i++)
        {
            int id = i;
            if (mHadSettingID[id])
                return;

            if (SecretaryManager.Instance.GetHelperInfo(id).IsUnlock)
            {
                mHadSettingID[id] = true;
                content.GetChild(i).transform.Find("RewardShow").ShowCanvasGroup();
                content.GetChild(i).transform.Find("Image").ShowCanvasGroup();
                // Slot 0 has no Icon / Image (1) swap; only the later slots trade their locked
                // picture for an icon.
                if (id > 0)
                {
                    content.GetChild(i).transform.Find("Icon").ShowCanvasGroup();
                    content.GetChild(i).transform.Find("Image (1)").HideCanvasGroup();
                }
                Text mText = content.GetChild(i).Find("RewardShow/Text").GetText();
                mText.text = ViewBase<GameView>.Instance.GoldConversion(GetWorkCoin(id));
                Image mImage = content.GetChild(i).Find("Image").GetImage();
                int time = 0;
                if (id == 0)
                    time = 10;
                else if (id == 1)
                    time = 60;
                else if (id == 2)
                    time = 120;
                SettingWorkAni(mText, mImage, id, time);
                mImage.transform.GetButton().onClick.RemoveAllListeners();
                mImage.transform.GetButton().onClick.AddListener(() =>
                {
                    // A reward text of "0" or "+0" is treated as nothing to collect.
                    if (mText.text == "0" || mText.text == "+0")
                    {
                        Debug.Log("您还没有可领取的奖励");
                        return;
                    }
                    AudioManager.PlayHelperAudio("get_reward_" + UnityEngine.Random.Range(1, 3));
                    // Slot 0 adds gold from GetWorkReward and plays the coin animation. Slot 1
                    // opens AddFlowerPanel with the whole number of flowers.
                    if (id == 0)
                    {
                        bool isMax;
                        ControlsBase<UserBaseInfoControl>.Instance.addGold(GetWorkReward(id, out isMax));
                        Coins_Flower.Instance.PlayerCoinsAni(null);
                    }
                    else if (id == 1)
                    {
                        bool isMax;
                        AddFlowerPanel.SetInfo((int)GetWorkReward(id, out isMax), 2, (callback) =>
                        {

                        });
                    }
                    else if (id == 2)
                    {
                        // Slot 2 pays with GetWorkCoin, which uses fractional minutes, while the
                        // displayed text comes from GetWorkReward. The amount paid can therefore
                        // differ from the amount shown. UpdateCoins plays the coin animation itself.
                        bool mIsMax;
                        var number = GetWorkCoin(id, out mIsMax);
                        ConverCoin.Instace.UpdateCoins(new ConverCoin.ConverCoinInfo() { Describe = "秘书工作奖励", number = (int)number });
                    }
                    // Writes a fresh start time and clears the cap flag, then zeroes the bar and
                    // text and hides the cap badge and the slot's effect until it fills again.
                    StartWork(id, true);
                    mImage.fillAmount = 0;
                    mText.text = "0";
                    mImage.transform.parent.Find("RewardShow/Image (1)").HideCanvasGroup();
                    switch (id)
                    {
                        case 0:
                            {
                                if (mEffect1 != null)
                                {
                                    mEffect1.gameObject.SetActive(false);
                                }
                            }
                            break;
                        case 1:
                            {
                                if (mEffect2 != null)
                                {
                                    mEffect2.gameObject.SetActive(false);
                                }
                            }
                            break;
                        case 2:
                            {
                                if (mEffect3 != null)
                                {
                                    mEffect3.gameObject.SetActive(false);
                                }
                            }
                            break;
                    }
                });
            }
            else
            {
                // A locked slot hides its reward, bar and icon and shows its locked picture.
                content.GetChild(i).transform.Find("RewardShow").HideCanvasGroup();
                content.GetChild(i).transform.Find("Image").HideCanvasGroup();
                content.GetChild(i).transform.Find("Icon").HideCanvasGroup();
                content.GetChild(i).transform.Find("Image (1)").ShowCanvasGroup();
            }
        }
    }


    /// <summary>
    /// Starts the slot's timer if no start time has been saved yet. Registers its bar for Update
    /// and fills every registered reward text at once.
    /// </summary>
    private void SettingWorkAni(Text mtext, Image mImage, int id, int time)
    {
        if (StartWork(id) == false)
            StartWork(id, true);
        mWorkAni.Add(mImage, id);
        InitShcedule();

    }

    /// <summary>
    /// Each frame, every registered bar is set to the fraction of its current cycle, or held at 1
    /// while its slot is capped. When a bar passes 0.99 and then wraps, the reward texts refresh
    /// once. For example, in a 10-unit cycle a fill of 0.995 clears IsCheck. The next fill of
    /// 0.005, while the work tab is showing, runs InitShcedule.
    /// </summary>
    private void Update()
    {
        using (var em = mWorkAni.GetEnumerator())
        {
            while (em.MoveNext())
            {
                em.Current.Key.fillAmount = GetSchedule(em.Current.Value);

                switch (em.Current.Value)
                {
                    case 0:
                        {
                            if (mWork1)
                                em.Current.Key.fillAmount = 1.00f;
                        }
                        break;
                    case 1:
                        {
                            if (mWork2)
                                em.Current.Key.fillAmount = 1.00f;
                        }
                        break;
                    case 2:
                        {
                            if (mWork3)
                                em.Current.Key.fillAmount = 1.00f;
                        }
                        break;
                }


                if (em.Current.Key.fillAmount < 1.00f && em.Current.Key.fillAmount > 0.99f)
                {
                    IsCheck = false;
                }
                else if (em.Current.Key.fillAmount > 0f && IsCheck == false && mWorkView.IsShowCanvasGroup())
                {
                    InitShcedule();
                    IsCheck = true;
                }
            }
        }
    }
    /// <summary>
    /// Hides all three work effects without changing the cap flags, so ResetEffect can restore
    /// them.
    /// </summary>
    private void HideEffect()
    {
        if (mEffect1 != null)
        {
            mEffect1.gameObject.SetActive(false);
        }
        if (mEffect2 != null)
        {
            mEffect2.gameObject.SetActive(false);
        }
        if (mEffect3 != null)
        {
            mEffect3.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Does nothing unless the work tab is showing. Then it turns on at most one effect, the first
    /// capped slot in the order 1, 2, 3.
    /// </summary>
    private void ResetEffect()
    {
        Debug.Log("显示特效");
        if (mWorkView == null)
            return;
        if (!mWorkView.IsShowCanvasGroup())
            return;

        if (mWork1)
        {
            if (mEffect1 != null)
            {
                mEffect1.gameObject.SetActive(true);
            }
        }
        else if (mWork2)
        {
            if (mEffect2 != null)
            {
                mEffect2.gameObject.SetActive(true);
            }
        }
        else if (mWork3)
            if (mEffect3 != null)
            {
                mEffect3.gameObject.SetActive(true);
            }
    }




    /// <summary>
    /// For each registered slot, it writes the earned amount from GetWorkReward. A capped slot
    /// shows its badge, sets its cap flag and creates its effect the first time. The effect is made
    /// visible only when both the work tab and the panel are showing. A slot below the cap hides
    /// its badge and effect and clears its flag.
    /// </summary>
    private void InitShcedule()
    {
        using (var em = mWorkAni.GetEnumerator())
        {
            while (em.MoveNext())
            {
                em.Current.Key.transform.parent.Find("RewardShow/Text").GetText().text = ViewBase<GameView>.Instance.GoldConversion(GetWorkReward(em.Current.Value, out bool isMax));
                if (isMax)
                {
                    Transform t = em.Current.Key.transform.parent.Find("RewardShow/Image (1)");
                    t.ShowCanvasGroup();
                    switch (em.Current.Value)
                    {
                        case 0:
                            {
                                mWork1 = true;
                                if (mEffect1 == null)
                                {
                                    mEffect1 = EffectManager.Instance.Helper_work;
                                    mEffect1.transform.SetParent(t);
                                    mEffect1.transform.localPosition = new Vector3(0, 50, 0);
                                    mEffect1.transform.localScale = Vector3.one;
                                    if (!mWorkView.IsShowCanvasGroup())
                                        mEffect1.gameObject.SetActive(false);
                                }
                                if (mEffect1 != null && mEffect1.gameObject.activeSelf == false && mWorkView.IsShowCanvasGroup() && this.transform.IsShowCanvasGroup())
                                    mEffect1.gameObject.SetActive(true);
                            }
                            break;
                        case 1:
                            {
                                mWork2 = true; ;
                                if (mEffect2 == null)
                                {
                                    mEffect2 = EffectManager.Instance.Helper_work;
                                    mEffect2.transform.SetParent(t);
                                    mEffect2.transform.localPosition = new Vector3(0, 50, 0);
                                    mEffect2.transform.localScale = Vector3.one;
                                    if (!mWorkView.IsShowCanvasGroup())
                                        mEffect2.gameObject.SetActive(false);
                                }
                                if (mEffect2 != null && mEffect2.gameObject.activeSelf == false && mWorkView.IsShowCanvasGroup() && this.transform.IsShowCanvasGroup())
                                    mEffect2.gameObject.SetActive(true);
                            }
                            break;
                        case 2:
                            {
                                mWork3 = true;
                                if (mEffect3 == null)
                                {
                                    mEffect3 = EffectManager.Instance.Helper_work;
                                    mEffect3.transform.SetParent(t);
                                    mEffect3.transform.localPosition = new Vector3(0, 50, 0);
                                    mEffect3.transform.localScale = Vector3.one;
                                    if (!mWorkView.IsShowCanvasGroup())
                                        mEffect3.gameObject.SetActive(false);
                                }
                                if (mEffect3 != null && mEffect3.gameObject.activeSelf == false && mWorkView.IsShowCanvasGroup() && this.transform.IsShowCanvasGroup())
                                    mEffect3.gameObject.SetActive(true);
                            }
                            break;
                    }
                }
                else
                {
                    em.Current.Key.transform.parent.Find("RewardShow/Image (1)").HideCanvasGroup();
                    switch (em.Current.Value)
                    {
                        case 0:
                            {
                                mWork1 = false;
                                if (mEffect1 != null && mEffect1.gameObject.activeSelf == true)
                                    mEffect1.gameObject.SetActive(false);
                            }
                            break;
                        case 1:
                            {
                                mWork2 = false;
                                if (mEffect2 != null && mEffect2.gameObject.activeSelf == true)
                                    mEffect2.gameObject.SetActive(false);
                            }
                            break;
                        case 2:
                            {
                                mWork3 = false;
                                if (mEffect3 != null && mEffect3.gameObject.activeSelf == true)
                                    mEffect3.gameObject.SetActive(false);
                            }
                            break;
                    }
                }
            }
        }


    }

    /// <summary>
    /// The start time is saved in PlayerPrefs under "helper" plus the slot id, so slot 1 uses
    /// "helper1". With isRef the start time is reset to now and the slot's cap flag is cleared. The
    /// result is whether any start time is stored.
    /// </summary>
    private bool StartWork(int id, bool isRef = false)
    {
        string helper = "helper" + id;
        if (isRef)
        {
            DateTime mDateTime = DateTime.Now;
            PlayerPrefsExtension.SetPlayerPrefsString(helper, TimeExtension.DateTimeToString(mDateTime));
            Debug.Log(helper + "-" + TimeExtension.StringToDateTime(PlayerPrefsExtension.GetPlayerPrefsString(helper)));
            switch (id)
            {
                case 0:
                    mWork1 = false;
                    break;
                case 1:
                    mWork2 = false;
                    break;
                case 2:
                    mWork3 = false;
                    break;
            }
        }
        if (PlayerPrefsExtension.GetPlayerPrefsString(helper).IsNullOrEmpty() == false)
            return true;
        else
            return false;
    }
    /// <summary>
    /// 清除记录的时间
    /// </summary>
    /// <param name="id"></param>
    private void EndWork(int id)
    {
        PlayerPrefsExtension.DelateKey("helper" + id);
    }

    /// <summary>
    /// 获取秘书赚的金币
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private double GetWorkCoin(int id)
    {
        string helper = "helper" + id;
        if (PlayerPrefsExtension.GetPlayerPrefsString(helper).IsNullOrEmpty())
            return 0;
        DateTime startTime = TimeExtension.StringToDateTime(PlayerPrefsExtension.GetPlayerPrefsString(helper));
        TimeSpan timeSpan = DateTime.Now - startTime;
        return GetCountCoin(id, TimeExtension.GetCountSeconds(timeSpan), out bool isMax);
    }
    private double GetWorkCoin(int id, out bool isMax)
    {

        string helper = "helper" + id;
        isMax = false;
        if (PlayerPrefsExtension.GetPlayerPrefsString(helper).IsNullOrEmpty())
            return 0;
        DateTime startTime = TimeExtension.StringToDateTime(PlayerPrefsExtension.GetPlayerPrefsString(helper));
        TimeSpan timeSpan = DateTime.Now - startTime;
        return GetCountCoin(id, TimeExtension.GetCountSeconds(timeSpan), out isMax);
    }



    /// <summary>
    /// 获取计算的货币数
    /// </summary>
    /// <param name="id"></param>
    /// <param name="seconds"></param>
    /// <returns></returns>
    private static double GetCountCoin(int id, double seconds, out bool isMax)
    {
        var mLog = string.Format("{0},{1}", id, seconds);
        double m_number = 0;
        isMax = false;
        if (id == 0)
        {
            var mMoney = LvInfo.Instance.GetHelpCoin();
            m_number = mMoney * seconds;

            double max = mMoney * 20f * 60f;

            m_number = m_number > max ? max : m_number;
            isMax = m_number > max ? true : false;
        }
        else if (id == 1)
        {
            m_number = 1 * (seconds / 60);

            int max = 60;

            m_number = m_number > max ? max : m_number;
            isMax = m_number > max ? true : false;

        }
        else if (id == 2)
        {
            m_number = 40 * (seconds / 2 / 60);

            int max = 40 * 2 * 60;

            m_number = m_number > max ? max : m_number;
            isMax = m_number > max ? true : false;
        }

        return m_number;
    }
    /// <summary>
    /// 计算进度条进度
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private static float GetSchedule(int id)
    {
        string helper = "helper" + id;
        if (PlayerPrefsExtension.GetPlayerPrefsString(helper).IsNullOrEmpty())
            return 0;
        DateTime startTime = TimeExtension.StringToDateTime(PlayerPrefsExtension.GetPlayerPrefsString(helper));
        float mResultData = TimeExtension.Milliseconds(DateTime.Now - startTime);
        int mSeconds = 0;

        if (id == 0)
        {
            mSeconds = 10 * 1;
        }
        else if (id == 1)
        {
            mSeconds = 60;
        }
        else if (id == 2)
        {
            mSeconds = 120;
        }
        mResultData = mResultData % mSeconds;
        mResultData = (mResultData / mSeconds);
        return mResultData;
    }

    /// <summary>
    /// 获取秘书工作赚取的金币
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private static double GetWorkReward(int id, out bool isMax)
    {
        string helper = "helper" + id;
        if (PlayerPrefsExtension.GetPlayerPrefsString(helper).IsNullOrEmpty())
        {
            isMax = false;
            return 0;
        }
        DateTime startTime = TimeExtension.StringToDateTime(PlayerPrefsExtension.GetPlayerPrefsString(helper));
        int seconds = TimeExtension.GetCountSeconds(DateTime.Now - startTime);
        double mResultValue = 0;
        isMax = false;
        if (id == 0)
        {
            var mMoney = LvInfo.Instance.GetHelpCoin();
            mResultValue = mMoney * seconds;
            double max = mMoney * 20f * 60f;
            mResultValue = mResultValue > max ? max : mResultValue;
            isMax = mResultValue == max ? true : false;
        }
        else if (id == 1)
        {

            mResultValue = seconds / 60;

            int max = 60;
            mResultValue = mResultValue > max ? max : mResultValue;
            isMax = mResultValue == max ? true : false;

        }
        else if (id == 2)
        {
            mResultValue = 40 * (seconds / 2 / 60);

            int max = 40 * 2 * 60;
            mResultValue = mResultValue > max ? max : mResultValue;
            isMax = mResultValue == max ? true : false;
        }
        return mResultValue;
    }


    /// <summary>
    /// After one second it follows Sender.PlayerLv and runs WorkInit again at levels 11 and 15, so
    /// work slots for newly unlocked helpers get set up.
    /// </summary>
    private void CheckIsStartWork()
    {
        Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
       {
           ObservableExtensions.Subscribe<int>(Sender.PlayerLv, (lv) =>
          {
              if (lv == 11 || lv == 15)
              {
                  WorkInit();
              }
          });
       });
    }
}
