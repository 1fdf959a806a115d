/*
 * Withdraw screen that shows the coin balance and its rough yuan value and lets the player pick
 * one of eight preset amounts. The exchange button is enabled only when the balance covers the
 * pick. Start hides the guide panel, and OnExit shows it again and calls ClickGuide(0). The
 * exchange and rules buttons each show a tip through PopDialogControl one second after a click.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;

public class WithdrawPanel : BasePanel
{
    //显示金币数量
    public Text CoinShow;

    //兑换人民币数量
    public Text ChangeText;
    //选中的红包币数量
    int mCoverCoinNumber;

    /// <summary>
    /// Setting the selected amount also updates its display and toggles the exchange button, so
    /// selection must go through this property rather than the field.
    /// </summary>
    private int CoverCoinNumber
    {
        get => mCoverCoinNumber;
        set
        {
            mCoverCoinNumber = value;
            Show_coin.text = mCoverCoinNumber.ToString();
            // The comparison is in coins: picking 40 yuan sets 400000, which needs a balance of at
            // least 400000.
            if (mCoverCoinNumber <= ConverCoin.Instace.GetCoin)
            {
                mConvort.GetButton().interactable = true;
            }
            else
            {
                mConvort.GetButton().interactable = false;
            }

        }
    }

    //立即兑换
    public Transform mConvort;

    //将钱兑换红包币区域
    public Text Show_coin;
    //兑换金额区域
    public Transform Area;
    //提现规则
    public Transform WithdrawLogic;
    public Transform Close;

    // Start is called before the first frame update
    void Start()
    {
        if (GuidePanel.Instance != null)
        {
            GuidePanel.Instance.HidePanel();
        }

        CoinShow.text = ConverCoin.Instace.GetCoin.ToString();

        // Coins are shown in yuan at 10000 coins per yuan, so 250000 coins shows 约25元.
        ChangeText.text = string.Format("约{0}元", ConverCoin.Instace.GetCoin/10000d);

        List<float> mCoinList = new List<float>(8);
        mCoinList.Add(40);
        mCoinList.Add(50);
        mCoinList.Add(80);
        mCoinList.Add(150);
        mCoinList.Add(200);
        mCoinList.Add(250);
        mCoinList.Add(300);
        mCoinList.Add(350);

        Transform mArea = Area;

        // Each child of Area takes the amount at its own index, so Area must have no more than
        // eight children.
        for (int i = 0; i < mArea.childCount; i++)
        {
            // id is copied per iteration so each click handler keeps its own index rather than the
            // loop's final value.
            int id = i;
            var item = mArea.GetChild(i);
            item.Find("Text").GetText().text = mCoinList[i]+"元";
            item.GetButton().onClick.AddListener(() => {
                // A click resets every tile to white and highlights the chosen one red, then
                // inverts the text colours so only the chosen tile has white text.
                for (int j = 0; j < mArea.childCount; j++)
                {
                    mArea.GetChild(j).GetImage().color = Color.white;
                }
                item.GetImage().color = Color.red;

                this.CoverCoinNumber = (int)(mCoinList[id] * 10000);


                item.Find("Text").GetText().color = Color.white;
                for (int j = 0; j < mArea.childCount; j++)
                {
                    if (mArea.GetChild(j) != item)
                    {
                        mArea.GetChild(j).Find("Text").GetText().color = Color.red;
                    }
                }

            });
        }
        // Invoking the first tile preselects the smallest amount and sets the exchange button's
        // state before any user click.
        Area.GetChild(0).GetButton().onClick.Invoke();

        mConvort.GetButton().onClick.AddListener(() => {
            Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
            {
                string strTemp = string.Format("服务器异常,请稍后再试");
                ControlsBase<PopDialogControl>.Instance.popTipsView(strTemp);
            });
        });
        WithdrawLogic.GetButton().onClick.AddListener(delegate
        {
            Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
            {
                string strTemp = string.Format("服务器异常,请稍后再试");
                ControlsBase<PopDialogControl>.Instance.popTipsView(strTemp);
            });
        });


        Close.GetButton().onClick.AddListener(() => {

            UIPanelManager.Instance.PopPanel();
        });

    }

    public override void OnExit()
    {
        base.OnExit();

        if (GuidePanel.Instance != null)
        {
            GuidePanel.Instance.ShowPanel();
            // Restores the guide panel that Start hid.
            GuidePanel.Instance.ClickGuide(0);
        }

        UIPanelManager.Instance.DestroyPanel(PanelType.WithdrawPanel);
    }
}
