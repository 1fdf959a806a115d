/*
 * Lazily created singleton that decides when the money truck appears and what a click on it pays.
 * The constructor calls GameView.PigBonus right away when the player level is at least 4.
 * Otherwise it waits for the level to reach 4. After that, every change of the running flag starts
 * a four-minute timer. When the timer fires and no truck is running, and the level is still at
 * least 4, PigBonus is called again. PigBonus components set the flag through CoinCarIsRun, true
 * on Start and false on destroy. GetReward gives a special reward on every tenth click and plain
 * gold otherwise.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Random = UnityEngine.Random;

/// <summary>
/// 运钞车统一管理  而不是放在动画控制里面
/// </summary>
public class CoinCar
{
    private static CoinCar mInstace;

    public static CoinCar Instance
    {
        get
        {
            if (mInstace == null)
            {
                mInstace = new CoinCar();
            }

            return mInstace;
        }
    }

    /// <summary>
    /// Never read.
    /// </summary>
    bool mGameStartIsCreat = true;

    /// <summary>
    /// A UniRx ReactiveProperty sends its current value to a new subscriber, so subscribing in
    /// ListenerLv starts a first timer at once. Setting the same value again sends nothing.
    /// </summary>
    private ReactiveProperty<bool> mCoinCarIsRunning = new ReactiveProperty<bool>();
    
    public CoinCar()
    {
        ListenerLv();
    }

    public void Init()
    {
    }

    public void CoinCarIsRun(bool mbool)
    {
        mCoinCarIsRunning.Value = mbool;
    }


    void ListenerLv()
    {
        if (ControlsBase<UserBaseInfoControl>.Instance.getLv() >= 4)
        {
            ViewBase<GameView>.Instance.PigBonus();
        }
        else
        {
            Sender.PlayerLv.Subscribe(lv =>
            {
                // Only exactly level 4 triggers here. Later level changes rely on the timer path.
                if (lv == 4)
                {
                    ViewBase<GameView>.Instance.PigBonus();
                }
            });
        }

        mCoinCarIsRunning.Subscribe(_ =>
        {
            // Each change starts its own timer, and the filter reads the flag when the timer
            // fires, not when it starts. If a truck appears at 0:00 and leaves at 0:15, timers
            // fire at 4:00 and 4:15, and each one checks whether a truck is running at that
            // moment.
            Observable.Timer(TimeSpan.FromMinutes(4)).Where(_1 => { return !mCoinCarIsRunning.Value; })
                .Subscribe(value =>
                {
                    if (ControlsBase<UserBaseInfoControl>.Instance.getLv() < 4)
                    {
                        return;
                    }

                    ViewBase<GameView>.Instance.PigBonus();
                }); 
        });
    }

    /// <summary>
    /// The daily counter decides the path. Positive multiples of 10 (10, 20, ...) take the special
    /// path. Random.Range(0, 100) returns 0 to 99, so 49 of 100 rolls open AddCoinPanel and 51 give
    /// the 300-unit red pack. On either special path the counter rises only on success. After a
    /// failure it stays at the multiple of 10, so the next click takes the special path again.
    /// </summary>
    public void GetReward(Action<bool> AdSucc, Action<bool> coinSucc)
    {
        int todayClickCoinCarCount = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayCoinCar;
        Debug.Log("今日点击运钞车次数:" + todayClickCoinCarCount);
        if (todayClickCoinCarCount > 0 && todayClickCoinCarCount % 10 == 0)
        {
            if (Random.Range(0, 100) > 50)
            {
                AddCoinPanel.SettingPanel(LvInfo.Instance.GetCashTruckCountCoins(),
                    2, callback =>
                    {
                        if (callback)
                        {
                            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayCoinCar++;
                            AdSucc(true);
                        }
                        else
                        {
                            ControlsBase<PopDialogControl>.Instance.popTipsView("领取失败");
                            AdSucc(false);
                        }
                    });
            }
            else
            {
                int num = 300;
                ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four,
                    ConvertCoinGetPanel.ShowType.RedPack, PanelType.None, new ConverCoin.ConverCoinInfo()
                    {
                        Describe = "运钞车奖励",
                        Data = DateTime.Now.ToString(),
                        number = num,
                    }, callback =>
                    {
                        if (callback)
                        {
                            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayCoinCar++;
                            AdSucc(true);
                        }
                        else
                        {
                            ControlsBase<PopDialogControl>.Instance.popTipsView("领取失败");
                            AdSucc(false);
                        }
                    });
            }
        }
        else
        {
            // The plain path adds gold directly, always counts the click, and reports through
            // coinSucc instead of AdSucc.
            double coin = LvInfo.Instance.Get_CashTruckCoin();
            ControlsBase<UserBaseInfoControl>.Instance.addGold(coin);
            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayCoinCar++;
            coinSucc(true);
        }
    }
}
