/*
 * Shows or hides the Points marker depending on whether the unlocked car level has reached a
 * reward tier (10, 20, 50 or 90) whose reward is still unclaimed. Start hides the marker and waits
 * one second. It then seeds Sender.UnlockCarLv, runs a full check and subscribes to level changes
 * and to reward claims. AddTo(this) ties every subscription, the timer included, to this object's
 * lifetime.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class CheckCarUnlockLV : MonoBehaviour
{
    public Transform Points;
    void Start()
    {
        Points.HideCanvasGroup();
        Observable.Timer(TimeSpan.FromSeconds(1.0f)).Subscribe(_ =>
        {
            InitUnLockCarLv();
        }).AddTo(this);
    }

    void InitUnLockCarLv()
    {
        Sender.UnlockCarLv.Value = ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv();
        //检测快递车的等级有没有到达领取快递车等级的界限
        CheckBtnClick();
        // This handler can only show the marker, and only when the level equals a tier exactly.
        // For example, 20 with tier 20 unclaimed shows it, while 25 does nothing; hiding is left
        // to CheckBtnClick.
        Sender.UnlockCarLv.Subscribe(value =>
        {
            bool isShow = false;
            if ((value == 10 && UserBaseInfoControl.Instance.m_UserInfo.GetUnlockRewardLv_10 == 0) || (value == 20 && UserBaseInfoControl.Instance.m_UserInfo.GetUnlockRewardLv_20 == 0) || (value == 50 && UserBaseInfoControl.Instance.m_UserInfo.GetUnlockRewardLv_50 == 0) || (value == 90 && UserBaseInfoControl.Instance.m_UserInfo.GetUnlockRewardLv_90 == 0))
            {
                isShow = true;
            }
            if (isShow)
            {
                Points.ShowCanvasGroup();
            }
        }).AddTo(this);

        // After a claim, the banded check runs again so that the marker can be hidden.
        Sender.UnlockCarLvGetReward.Subscribe(_1 =>
        {
            CheckBtnClick();
        }).AddTo(this);
    }

    /// <summary>
    /// Only the band the level falls in is checked. For example, level 35 falls in [20,50), so only
    /// GetUnlockRewardLv_20 decides the marker, and an unclaimed tier 10 reward no longer shows it.
    /// </summary>
    void CheckBtnClick()
    {
        int playLv = ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv();
        bool isShow = false;

        if (playLv >= 10 && playLv < 20 && UserBaseInfoControl.Instance.m_UserInfo.GetUnlockRewardLv_10 == 0)
        {
            isShow = true;
        }
        else if (playLv >= 20 && playLv < 50 && UserBaseInfoControl.Instance.m_UserInfo.GetUnlockRewardLv_20 == 0)
        {
            isShow = true;
        }
        else if (playLv >= 50 && playLv < 90 && UserBaseInfoControl.Instance.m_UserInfo.GetUnlockRewardLv_50 == 0)
        {
            isShow = true;
        }
        else if (playLv >= 90 && UserBaseInfoControl.Instance.m_UserInfo.GetUnlockRewardLv_90 == 0)
        {
            isShow = true;
        }

        if (isShow)
        {
            Points.ShowCanvasGroup();
        }
        else
        {
            Points.HideCanvasGroup();
        }
    }
}
