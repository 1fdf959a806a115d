/*
 * Level-reward button. Its counter shows the player level minus the claimed reward index and is
 * hidden at zero. From one second after Start it refreshes on each PlayerLv change, with
 * subscriptions ending when the object is destroyed. A click claims the next unclaimed level's
 * reward through the exchange-coin panel, then moves the index on.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityEngine.Events;

public class LvBox : MonoBehaviour
{
    public Text mText;
    public Transform Show;

    void Start()
    {
        Observable.Timer(TimeSpan.FromSeconds(1))
           .Subscribe(_ =>
           {
               Sender.PlayerLv.Subscribe(lv =>
               {
                   RefreshView();
               }).AddTo(this);
           }).AddTo(this);

        transform.GetButton().onClick.AddListener(() =>
        {
            Click();
        });
    }

    void Click()
    {
        int mIndex = UserBaseInfoControl.Instance.m_UserInfo.GetLvRewardIndex;
        // An index equal to the level means nothing is left to claim, so the player is told to
        // level up first.
        if (mIndex == UserBaseInfoControl.Instance.getLv())
        {
            ControlsBase<PopDialogControl>.Instance.popTipsView("请先升级吧");
            return;
        }
        Debug.Log("领取等级奖励:" + mIndex);

        // The index counts claimed levels, so the reward is for level mIndex + 1; for example,
        // index 2 claims level 3's amount.
        ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four, ConvertCoinGetPanel.ShowType.PeopleLv, PanelType.None, new ConverCoin.ConverCoinInfo { Describe = "人物升级", Data = DateTime.Now.ToString(), number = LvInfo.Instance.GetUpGradeCoin(mIndex + 1) },
            (bool callback) =>
            {
                if (callback)
                {
                    UserBaseInfoControl.Instance.m_UserInfo.GetLvRewardIndex++;
                    RefreshView();
                }
            });
        
    }

    void RefreshView()
    {
        
        int mcurrenIndex = UserBaseInfoControl.Instance.m_UserInfo.GetLvRewardIndex;
        int mnumber = UserBaseInfoControl.Instance.getLv() - mcurrenIndex;
        if (mnumber == 0)
        {
            Show.HideCanvasGroup();
        }
        else
        {
            Show.ShowCanvasGroup();
        }
      
        mText.text = mnumber.ToString();
    }
}
