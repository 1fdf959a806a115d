/*
 * Shows four reward tiers at unlock-car levels 10, 20, 50 and 90, each with its own claim button.
 * Refresh gives each tier a status from the unlocked level and its claimed flag: 0 locked, 1
 * claimable, 2 claimed. It then styles the rows, lights the level markers and sets the progress
 * fill. A claim goes through ConverCoin; on success it sets the tier's flag, raises
 * Sender.UnlockCarLvGetReward, saves and refreshes. Start runs InitDic first because SetButtons
 * and Refresh both loop over the dictionary it fills.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MergeTargetPanel : BasePanel
{
    /// <summary>
    /// Indexed by 3 − i against marker children ordered from high to low level, so element 0 of
    /// both arrays belongs to level 10 and element 3 to level 90.
    /// </summary>
    [Header("未激活等级图片")] public Sprite[] LvSprite1;
    [Header("激活等级图片")] public Sprite[] LvSprite2;

    /// <summary>
    /// BtnStatues is indexed by status 0 to 2, and BtnsSprites only by status 0 and 1.
    /// </summary>
    public Sprite[] BtnStatues;
    public Sprite[] BtnsSprites;
    public Button CloseBtn;
    /// <summary>
    /// Maps each tier level to its row. The children of BG/Show are taken in the order 90, 50, 20,
    /// 10.
    /// </summary>
    private Dictionary<int, Transform> mDic_lv_trans;
    public Text Lv_Show;

    public override void OnEnter()
    {
        base.OnEnter();
        Transform mBg = transform.Find("BG");
        mBg.localScale = Vector3.zero;
        DOTween.Sequence().Append(mBg.DOScale(ShowScale, EnterTime)).Append(mBg.DOScale(Vector3.one, EnterResTime));
    }

    public override void OnExit()
    {
        base.OnExit();
        UIPanelManager.Instance.DestroyPanel(PanelType.MergeTargetPanel);
    }

    void Start()
    {
        CloseBtn.onClick.AddListener(() => { UIPanelManager.Instance.PopPanel(); });
        InitDic();
        SetButtons();
        Refresh();
    }

    void InitDic()
    {
        Transform mTrans = transform.Find("BG/Show");
        mDic_lv_trans = new Dictionary<int, Transform>(4);
        mDic_lv_trans.AddData(90, mTrans.GetChild(0));
        mDic_lv_trans.AddData(50, mTrans.GetChild(1));
        mDic_lv_trans.AddData(20, mTrans.GetChild(2));
        mDic_lv_trans.AddData(10, mTrans.GetChild(3));
    }

    void SetButtons()
    {
        foreach (var item in mDic_lv_trans)
        {
            // Declared inside the loop, so each listener captures its own tier's amount and level.
            // Level 10 pays 1000, rising tenfold per tier to 1000000 at level 90.
            var number = 0;
            int lv = item.Key;
            switch (item.Key)
            {
                case 10:
                    number = 1000;
                    break;
                case 20:
                    number = 10000;
                    break;
                case 50:
                    number = 100000;
                    break;
                case 90:
                    number = 1000000;
                    break;
            }

            item.Value.Find("Btn").GetButton().onClick.AddListener(() =>
            {
                ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four,
                    ConvertCoinGetPanel.ShowType.RedPack,
                    PanelType.WealPanel, new ConverCoin.ConverCoinInfo()
                    {
                        Describe = "合成奖励", Data = DateTime.Now.ToString(), number = number
                    }, callback =>
                    {
                        if (callback)
                        {
                            switch (lv)
                            {
                                case 10:
                                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetUnlockRewardLv_10 = 1;
                                    Sender.UnlockCarLvGetReward.Value = true;
                                    break;
                                case 20:
                                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetUnlockRewardLv_20 = 1;
                                    Sender.UnlockCarLvGetReward.Value = true;
                                    break;
                                case 50:
                                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetUnlockRewardLv_50 = 1;
                                    Sender.UnlockCarLvGetReward.Value = true;
                                    break;
                                case 90:
                                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetUnlockRewardLv_90 = 1;
                                    Sender.UnlockCarLvGetReward.Value = true;
                                    break;
                            }

                            // Saves after the flag is set so the claim survives a restart, then
                            // redraws the tiers.
                            Util.Singleton<SaveDataManager>.Instance.SaveDate();
                            Refresh();
                        }
                    }, false);
            });
        }
    }

    /// <summary>
    /// 状态
    /// 0未激活
    /// 1领取等级奖励
    /// 2已领取
    /// </summary>
    void Refresh()
    {
        int unlockLv = ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv();
        foreach (var item in mDic_lv_trans)
        {
            // Status 0 whenever the unlocked level is below the tier; otherwise 1 or 2 depending
            // on whether the tier's flag equals 1.
            int getStatus = 0;
            if (unlockLv >= item.Key)
            {
                switch (item.Key)
                {
                    case 10:
                        getStatus = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetUnlockRewardLv_10 == 1 ? 2 : 1;
                        break;
                    case 20:
                        getStatus = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetUnlockRewardLv_20 == 1 ? 2 : 1;
                        break;
                    case 50:
                        getStatus = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetUnlockRewardLv_50 == 1 ? 2 : 1;
                        break;
                    case 90:
                        getStatus = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetUnlockRewardLv_90 == 1 ? 2 : 1;
                        break;
                }
            }
            else
            {
                getStatus = 0;
            }

            SetItem(item.Value, getStatus);
        }

        Lv_Show.text = string.Format("当前等级{0}级", unlockLv);
        ShowPoint();
        SliderContral();
    }

    void SetItem(Transform mtrans, int statue)
    {
        Transform mbutton = mtrans.Find("Btn");
        Transform mImages = mbutton.Find("Image");
        // The overlay starts hidden on every pass and only the claimed status shows it.
        mtrans.Find("Menban").HideCanvasGroup();

        switch (statue)
        {
            case 0:
                mbutton.GetImage().enabled = true;
                // With raycastTarget off the image takes no pointer hits, so a locked tier's
                // button cannot be clicked.
                mbutton.GetImage().raycastTarget = false;
                mbutton.GetImage().sprite = BtnsSprites[0];
                mImages.GetImage().sprite = BtnStatues[0];
                mImages.GetImage().SetNativeSize();
                break;
            case 1:
                mbutton.GetImage().enabled = true;
                mbutton.GetImage().raycastTarget = true;
                mbutton.GetImage().sprite = BtnsSprites[1];
                mImages.GetImage().sprite = BtnStatues[1];
                mImages.GetImage().SetNativeSize();
                break;
            case 2:
                // A claimed tier hides the button image and keeps only the status icon and the
                // overlay.
                mbutton.GetImage().enabled = false;
                mImages.GetImage().sprite = BtnStatues[2];
                mImages.GetImage().SetNativeSize();
                mtrans.Find("Menban").ShowCanvasGroup();
                break;
        }
    }

    void ShowPoint()
    {
        int unlockLv = ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv();
        Transform mPoint = transform.Find("BG/Slider/Points");
        Transform mlv = transform.Find("BG/Slider/Lv");
        // Marker child 0 is level 90 and child 3 is level 10, the reverse of the tier amounts
        // above.
        mPoint.GetChild(0).GetImage().enabled = unlockLv >= 90;
        mPoint.GetChild(1).GetImage().enabled = unlockLv >= 50;
        mPoint.GetChild(2).GetImage().enabled = unlockLv >= 20;
        mPoint.GetChild(3).GetImage().enabled = unlockLv >= 10;

        for (int i = 0; i < mPoint.childCount; i++)
        {
            if (mPoint.GetChild(i).GetImage().enabled)
            {
                mlv.GetChild(i).GetImage().sprite = LvSprite2[3 - i];
            }
            else
            {
                mlv.GetChild(i).GetImage().sprite = LvSprite1[3 - i];
            }
        }
    }

    /// <summary>
    /// The bar has three equal thirds: 10–20, 20–50 and 50–90. Level 35 gives (35 − 20) / 30 = 0.5,
    /// times one third is 0.1667, plus 0.3333 makes 0.5. Level 70 gives 0.6667 + 0.1667 = 0.8333.
    /// </summary>
    void SliderContral()
    {
        Image mSlider = transform.Find("BG/Slider/fill").GetImage();
        int unlockLv = ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv();
        if (unlockLv < 10)
        {
            mSlider.fillAmount = 0;
            return;
        }

        float mvalue = 0;
        float allvalue = 0;
        if (unlockLv >= 90)
        {
            mSlider.fillAmount = 1;
            return;
        }
        else if (unlockLv >= 50)
        {
            mvalue = (unlockLv - 50) / 40f;
            allvalue = 0.6666667f;
        }
        else if (unlockLv >= 20)
        {
            mvalue = (unlockLv - 20) / 30f;
            allvalue = 0.33333334f;
        }
        else
        {
            mvalue = (unlockLv - 10) / 10f;
            allvalue = 0f;
        }

        mvalue *= 0.33333334f;
        
        mSlider.fillAmount = allvalue + mvalue;
    }
}
