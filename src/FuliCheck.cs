/*
 * Shows the RedPoint marker when today's sign-in is not done or when a not-yet-claimed online
 * reward time has been reached. Start creates a SignInSystem and an OnLineFCT and collects the
 * target times, in seconds, of rewards not claimed today. It also schedules a one-second check
 * that can destroy this object. After that, Update recomputes both flags every three seconds and
 * shows or hides the marker.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class FuliCheck : MonoBehaviour
{
    public Transform RedPoint;
    bool Check1 = false;
    bool Check2 = false;

    /// <summary>
    /// Any assignment stores the current DateTime.Now as text; the assigned value itself is not
    /// used.
    /// </summary>
    public static string SignInTime_7
    {
        get
        {
            return PlayerPrefsExtension.GetPlayerPrefsString("GAME_SIGNINTIME", null);
        }
        set
        {
            PlayerPrefsExtension.SetPlayerPrefsString("GAME_SIGNINTIME", DateTime.Now.ToString());
        }
    }

    private void Start()
    {

        Observable.Timer(TimeSpan.FromSeconds(1.0f)).Subscribe(_ =>
        {
            // With one sign-in day and a stored time from another day, this object destroys
            // itself one second after Start.
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.SignInDays == 1 && !string.IsNullOrEmpty(SignInTime_7))
            {
                DateTime startTime = DateTime.Now;
                if (startTime.Date != SignInTime_7.StringToDateTime().Date)
                {
                    Destroy(gameObject);
                }
            }
        });
        // These run in Start, which comes before the first Update, so mSystem and mOnLine are set
        // before Update reads them.
        CheckSignIn();
        CheckOnLine();
    }

    float mTime = 0f;
    private void Update()
    {
        // Frame times add up until they reach 3 seconds. Then one check runs and the total resets
        // to 0, dropping any time over 3.
        mTime += Time.deltaTime;
        if (mTime < 3.0f)
        {
            return;
        }

        mTime = 0f;
        if (!mSystem.GetTodaySignIn().HadSignIn)
        {
            Check1 = true;
        }
        else
        {
            Check1 = false;
        }

        UpateCountTime();
        Debug.Log(Check1.ToString()+"/" + Check2.ToString());
        if (Check1 || Check2)
        {
            RedPoint.ShowCanvasGroup();
        }
        else
        {
            RedPoint.HideCanvasGroup();
        }
    }


    SignInSystem mSystem;
    void CheckSignIn()
    {
        //签到是否有红点提示
        RedPoint.HideCanvasGroup();
        mSystem = new SignInSystem();
    }

    OnLineFCT mOnLine;
    void CheckOnLine()
    {
        ReckonTimeShow();
    }


    void ReckonTimeShow()
    {
        //在线奖励是否有红点提示
        mOnLine = new OnLineFCT();
        CheckIsCouldAchieve();
        
    }

    void CheckIsCouldAchieve()
    {
        mTimePointList = new List<int>(4);

        foreach (var kvPair in mOnLine.mDic)
        {
            var data = kvPair.Value;
            if (data.TodayAchieve == 0)
            {
                // Converts a target from minutes to seconds (5 becomes 300) so that it can be
                // compared with ReckonTime.GetRunTime.
                int pictTime = data.TargetTime * 60;
                mTimePointList.Add(pictTime);
            }
        }
        UpateCountTime();
    }

    List<int> mTimePointList;
    int indexTime;
    void UpateCountTime()
    {
        Check2 = false;
        // When WealPanel holds a list, that list replaces the one built here.
        if (WealPanel.mTimePointList != null)
        {
            mTimePointList = WealPanel.mTimePointList;
        }
        // An empty list returns early, and Check2 stays false from the line above.
        if (mTimePointList != null && mTimePointList.Count == 0)
        {
            return;
        }
        var Data_Dic = mOnLine.mDic;
        int RunTime = ReckonTime.GetRunTime;
        indexTime = 0;
        // Takes the first target not later than the run time. For example, targets [300, 600] with
        // a run time of 450 give 300, so Check2 becomes true; a target of 0 can never set it.
        foreach (int t in mTimePointList)
        {
            if (t <= RunTime)
            {
                indexTime = t;
                break;
            }
        }
        if (indexTime > 0)
        {
            Check2 = true;
            return;
        }
        Check2 = false;
    }
}
