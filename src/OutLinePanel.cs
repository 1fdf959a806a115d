/*
 * Offline-reward popup. It takes the seconds between the stored leave and return times, turns them
 * into a gold amount through GameView, and shows both. The plain button adds that gold, and the ad
 * button adds twice as much after a rewarded ad completes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class OutLinePanel : BasePanel
{
    public Transform CloseBtn;
    public Transform Btn;
    public Transform Btn2;
    public Text Text_time;
    public Text Text_reward;
    private double AddGolds;

    public override void OnExit()
    {
        base.OnExit();
        UIPanelManager.Instance.DestroyPanel(PanelType.OffLinePanel);
    }

    void Start()
    {
        GetData();
        CloseBtn.GetButton().onClick.AddListener(() => { Close(); });
        Btn.GetButton().onClick.AddListener(() =>
        {
            Coins_Flower.Instance.PlayerCoinsAni();
            ControlsBase<UserBaseInfoControl>.Instance.addGold(AddGolds);
            Close();
        });
        Btn2.GetButton().onClick.AddListener(() =>
        {
            Util.Singleton<AdControl>.Instance.ShowRwAd("gj_video",()=>{
                Debug.Log("广告在线奖励");
            Coins_Flower.Instance.PlayerCoinsAni();
            // Pays double the offline amount, only in the ad's success callback.
            ControlsBase<UserBaseInfoControl>.Instance.addGold(AddGolds * 2.0f);
            Close();
            },()=>{
                PopDialogControl.Instance.popTipsView("广告未加载或中途关闭");
            });
        });
    }


    public static DateTime OutTime
    {
        // A missing key falls back to the current time, so if neither time is stored the span is
        // close to zero.
        get { return PlayerPrefsExtension.GetPlayerPrefsString("GAME_OUTTIME", DateTime.Now.ToString()).StringToDateTime(); }
        set { PlayerPrefsExtension.SetPlayerPrefsString("GAME_OUTTIME", value.ToString()); }
    }

    public static DateTime ReturnTime
    {
        get { return PlayerPrefsExtension.GetPlayerPrefsString("GAME_RETURNTIME", DateTime.Now.ToString()).StringToDateTime(); }
        set { PlayerPrefsExtension.SetPlayerPrefsString("GAME_RETURNTIME", value.ToString()); }
    }


    void GetData()
    {
        // Return time minus leave time; GameView turns this span into the gold shown and paid by
        // both buttons.
        TimeSpan span = ReturnTime - OutTime;
        double value = GameView.Instance.CountOffLineReward(span.GetCountSeconds());
        AddGolds = value;
        Text_reward.text = "+" + GameView.Instance.GoldConversion(value);
        Text_time.text = "x" + span.GetCountSeconds().SecondTransfrom();
    }

    void Close()
    {
        UIPanelManager.Instance.PopPanel();
    }
}
