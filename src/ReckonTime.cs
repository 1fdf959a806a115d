/*
 * Counts seconds of play per day in PlayerPrefs under a key built from today's date, starting from
 * the stored count. The count is saved on every counted second, and the subscription ends when
 * this component is destroyed.
 */
using System;
using UniRx;
using UnityEngine;

public class ReckonTime : MonoBehaviour
{
    /// <summary>
    /// 游戏持续多少秒
    /// </summary>
    private static int mSeconds;
    public static int GetRunTime => mSeconds;

    void Start()
    {
        GameInit();
    }

    void GameInit()
    {
        string todaySeconds = TimeExtension.GetToday() + "ReckonTime_Seconds";
        mSeconds = PlayerPrefsExtension.GetPlayerPrefsInt(todaySeconds, 0);
        int tickCount = 0;
        Observable.Interval(TimeSpan.FromSeconds(1)).Subscribe(_ =>
        {
            tickCount += 1;
            // A second is counted only after Time.timeScale ticks; at timeScale 2 every second
            // tick counts, and at timeScale 1 or lower every tick counts.
            if (tickCount >= Time.timeScale)
            {
                tickCount = 0;
                mSeconds += 1;
                PlayerPrefsExtension.SetPlayerPrefsInt(todaySeconds, mSeconds);
            }
        }).AddTo(this);
    }
}
