/*
 * Wallet screen that shows the player's coin balance and lists the coin records kept by
 * ConverCoin. Start wires the close, withdraw and explain buttons. It then instantiates one
 * TiXianItem prefab per record under Count, filling in its description, date and "+N红包币" amount.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;

public class WalletPanel : BasePanel
{
    //关闭按钮
    public Transform CloseBtn;
    //体现按钮
    public Transform TiXianBtn;
    //获取途径
    public Transform Count;
    //金币
    public Transform Coins;

    public Transform GetExplain;


    public override void OnExit()
    {
        base.OnExit();
        UIPanelManager.Instance.DestroyPanel(PanelType.WalletPanel);
    }

    // Start is called before the first frame update

    void Start()
    {
        

        Coins.GetText().text = ConverCoin.Instace.GetCoin.ToString();

        CloseBtn.GetButton().onClick.AddListener(() =>
        {
            UIPanelManager.Instance.PopPanel();
        });

        TiXianBtn.GetButton().onClick.AddListener(() =>
        {
            // Withdraw pushes WithdrawPanel on top of this panel rather than replacing it.
            UIPanelManager.Instance.PushPanel(PanelType.WithdrawPanel);
        });

        GetExplain.GetButton().onClick.AddListener(() =>
        {

        });

        //获取红包币条目
        GameObject mItemPrefab = Resources.Load<GameObject>("Prefab/XiXian/TiXianItem");


        Dictionary<string, ConverCoin.ConverCoinInfo> mDic = ConverCoin.Instace.mDic;

        // The values are copied into a list so they can be walked backwards by index.
        List<ConverCoin.ConverCoinInfo> mlist = new List<ConverCoin.ConverCoinInfo>(mDic.Count);

        foreach (var item in mDic)
        {
            mlist.Add(item.Value);
        }

        // Items are added from the last enumerated record to the first, so the list's visual order
        // is the reverse of the dictionary's.
        for (int i = mlist.Count - 1; i >= 0; i--)
        {
            var info = mlist[i];
            var mtran = Instantiate(mItemPrefab, Count, false).transform;

            mtran.Find("Text").GetText().text = info.Describe;

            mtran.Find("data").GetText().text = info.Data;

            mtran.Find("Text2").GetText().text = "+"+info.number+"红包币";

        }
        //获取者个条目
        Count.localPosition = new Vector3(Count.localPosition.x, 0);

    }
}
