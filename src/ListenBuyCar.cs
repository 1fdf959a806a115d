/*
 * Progress button toward buying the car five levels below the unlock level, and never below level
 * 1. One second after Start, it refreshes on every gold change. It hides its canvas group once
 * gold covers the price. A click opens AddCoinsAdPanel while TodayAdCoinsIsShowPanel is set, and
 * otherwise calls AddCoinsAdPanel.Click(null) directly.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UniRx;
using UnityEngine.SceneManagement;

public class ListenBuyCar : MonoBehaviour
{
    public Image mFill;
    public Text mTextShow;

    void Start()
    {
        Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
        {
            Sender.Gold.Subscribe(value =>
            {
                Init();
            }).AddTo(this);
        });
        transform.GetButton().onClick.AddListener(() =>
        {
            Click();
        });
    }

    public void Init()
    {
        var lv = ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv() - 5;
        // An unlock level of 8 gives level 3. An unlock level of 4 gives -1, which becomes 1.
        lv = lv <= 0 ? 1 : lv;
        var price = CarPrice.Instacen.GetCarPrice(lv);
        var gold = Sender.Gold.Value;
        if (gold >= price)
        {
            transform.HideCanvasGroup();
        }
        else
        {
            transform.ShowCanvasGroup();
        }

        // Gold 50 against price 200 gives 0.25 and "25%". Above the price the ratio passes 1, but
        // the button is already hidden, and Image.fillAmount clamps to 0..1.
        var fillValue = (float) gold / (float) price;
        mFill.fillAmount = fillValue;
        mTextShow.text = string.Format("距离下次购买:{0}%  Lv{1}",
            fillValue * 100, lv);
    }

    void Click()
    {
        Debug.Log(ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayAdCoinsIsShowPanel);
        if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayAdCoinsIsShowPanel)
        {
            UIPanelManager.Instance.PushPanel(PanelType.AddCoinsAdPanel);
        }
        else
        {
            AddCoinsAdPanel.Click(null);
        }
    }
}
