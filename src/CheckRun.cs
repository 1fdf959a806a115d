/*
 * Blocks the resume ad for five seconds after Awake and records when the app is paused. On each
 * resume it shows an ad if the block has ended. From the second resume on, it compares the pause
 * and resume times and opens the offline panel after an absence of at least 300 seconds.
 */
using System;
using DG.Tweening;
using UniRx;
using UnityEngine;

public class CheckRun : MonoBehaviour
{
    public static bool isBanPlay { get; set; }
    int mIndex = 0;
    void Awake()
    {
        isBanPlay = true;

        //延时五秒解除禁止
        Observable.Timer(TimeSpan.FromSeconds(5)).Subscribe(_ =>
        {
            if (isBanPlay)
            {
                isBanPlay = false;
            }
        });
    }

    void OnApplicationPause(bool pause)
    {
        // Unity passes true when the app is paused, so this branch records the time the player
        // left.
        if (pause)
        {
            OutLinePanel.OutTime=DateTime.Now;
            return;
        }

        //唤醒广告
        if (!isBanPlay)
        {
            Debug.Log($"广告_唤醒");
            Util.Singleton<AdControl>.Instance.ShowIntAd("game_awaken");
        }

        // The first resume only counts here, and only later resumes reach the offline-time check.
        mIndex++;
        if (mIndex<2)
        {
            return;
        }

        OutLinePanel.ReturnTime=DateTime.Now;

        //大于5分钟才弹
        if (TimeExtension.GetCountSeconds(OutLinePanel.ReturnTime - OutLinePanel.OutTime) < 300)
        {
            return;
        }

        UIPanelManager.Instance.PushPanel(PanelType.OffLinePanel);

    }
}
