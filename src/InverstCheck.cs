/*
 * Shows the RedPoint marker when any of six investments has a stored start time and its duration
 * has run out. Start loads the "Invest" config into a dictionary keyed by ID and hides the marker.
 * Every ten seconds it then checks ids 1 to 6 against the "MINVEST_<id>" start times. The interval
 * ends with this object through AddTo, and the first check comes ten seconds after Start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class InverstCheck : MonoBehaviour
{
    //投资 到期 有收获  开启

    public Transform RedPoint;
    Dictionary<int, Invest> mDic_invest;
    void Start()
    {
        //投资红点提示初始化
        GetData();
        RedPoint.HideCanvasGroup();
        bool isShow = false;
        Observable.Interval(TimeSpan.FromSeconds(10.0f)).Subscribe(_ =>
        {
        isShow = false;
        for (int i = 0; i < 6; i++)
        {
            int pictId = i + 1;
            // Needs config rows with IDs 1 to 6; the indexer throws KeyNotFoundException for any
            // id that is missing.
            Invest invest = mDic_invest[pictId];

            string key = "MINVEST_" + pictId;
            string str = PlayerPrefsExtension.GetPlayerPrefsString(key, null);
            // An investment with no stored start time is treated as not running and is skipped.
            if (!string.IsNullOrEmpty(str))
            {
                // For example, Mutinues 30 gives 1800 seconds; with 1900 seconds elapsed, sec is
                // -100, so the marker is shown and the loop stops.
                int targetTime = invest.Mutinues * 60;
                TimeSpan span = DateTime.Now - str.StringToDateTime();
                int sec = targetTime - TimeExtension.GetCountSeconds(span);
                if (sec <= 0)
                {
                    isShow = true;
                    break;
                }
                Debug.Log("id:还剩下多长时间:" + sec.Second_TransFrom_Math());
            }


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

    void GetData()
    {
        List<Invest> tmpList = Util.Singleton<ConfigDataManager>.Instance.LoadJson<Invest>("Invest");
        mDic_invest = new Dictionary<int, Invest>(tmpList.Count);
        foreach (Invest value in tmpList)
        {
            mDic_invest.AddData(value.ID, value);
        }
    }
}
