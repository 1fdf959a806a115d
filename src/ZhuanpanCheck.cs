using OfflineGame;
using System;
using UniRx;
using UnityEngine;

/// <summary>
/// Shows the wheel's red dot from level 5 while the active theme has used fewer than 10 free draws today.
/// </summary>
public class ZhuanpanCheck : MonoBehaviour
{
    public Transform RedPoint;


    // Use this for initialization
    void Start()
    {

        RedPoint.HideCanvasGroup();
        bool isShow = false;
        // Polled every 3 seconds until this object is destroyed.
        Observable
                .Interval(TimeSpan.FromSeconds(3))
                .Subscribe(_ =>
                {
                    
                    isShow = false;

                    if (Sender.PlayerLv.Value >= 5
                    && LuckyWheelView.FreeLottery < 10)
                    {
                        isShow = true;
                    }

                    if (isShow)
                    {
                        RedPoint.ShowCanvasGroup();
                    }
                    else
                    {
                        RedPoint.HideCanvasGroup();
                    }
                }).AddTo(this);
    }

}
