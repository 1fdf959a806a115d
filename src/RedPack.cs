/*
 * Drives a daily chain of four red-envelope rewards with waits of 2, 3, 5 and 10 minutes. Start
 * reads PlayerPrefs to decide whether a new day began, which resets the chain, or else which stage
 * is still unclaimed and how long it must wait. AutoCheck ticks the countdown once per second and
 * sets IsCouldGetReward, whose setter swaps the Image and Text children. A click runs the
 * red-envelope rain and, if anything was collected, a coin panel. It then stores the claimed stage
 * and arms the next stage's timer.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using UniRx;

public class RedPack : MonoBehaviour
{
    /// <summary>
    /// Per-stage flags in PlayerPrefs: 1 once the stage has been claimed today, 0 otherwise; each
    /// key also names that stage's timer in TimeExtension.
    /// </summary>
    string KEY2 = "GAME_REDPACK_2";
    string KEY3 = "GAME_REDPACK_3";
    string KEY5 = "GAME_REDPACK_5";
    string KEY10 = "GAME_REDPACK_10";
    /// <summary>
    /// The Image child is shown when the reward can be claimed, and the Text child shows the
    /// countdown while waiting.
    /// </summary>
    Transform mImage;
    Transform mText;
    bool mIsCouldGetReward;
    bool IsCouldGetReward
    {
        get { return mIsCouldGetReward; }
        // Setting the property also switches which child is visible, so any assignment needs
        // mImage and mText already found.
        set
        {
            mIsCouldGetReward = value;
            if (value)
            {
                mImage.ShowCanvasGroup();
                mText.HideCanvasGroup();
            }
            else
            {
                mImage.HideCanvasGroup();
                mText.ShowCanvasGroup();
            }
        }
    }
    /// <summary>
    /// Seconds left in the current wait; while it is negative AutoCheck leaves it untouched.
    /// </summary>
    int mSeconds;
    /// <summary>
    /// Current stage, one of 2, 3, 5 or 10, equal to its wait in minutes.
    /// </summary>
    int mIndex = 2;
    List<int> mTimeList = new List<int> { 2, 3, 5, 10 };
    void Ani()
    {
    }
    void Start()
    {
        // Both children must be found before the first IsCouldGetReward assignment below, because
        // its setter uses them.
        mText = this.transform.Find("Text");
        mImage = this.transform.Find("Image");
        Ani();
        bool isToday = true;
        // With no stored date the default is now, so a first launch takes the same-day path and
        // starts at stage 2.
        string date = PlayerPrefsExtension.GetPlayerPrefsString("GAME_REDPACK_TIME", DateTime.Now.ToString());
        DateTime oldTime = date.StringToDateTime();
        DateTime newTime = DateTime.Now;
        // Only calendar dates are compared: a launch on a later day stores today and resets the
        // chain, while an equal or earlier date keeps progress.
        if (newTime.Date > oldTime.Date)
        {
            PlayerPrefsExtension.SetPlayerPrefsString("GAME_REDPACK_TIME", newTime.ToString());
            isToday = false;  //重置时间
        }
        AutoCheck();
        ButtonClick();
        if (isToday)
        {
            Debug.Log(">>>>当天");
            // The first stage whose flag is still 0 is the one in progress; later branches are
            // reached only when earlier stages were claimed today.
            if (PlayerPrefsExtension.GetPlayerPrefsInt(KEY2, 0) == 0)  //0
            {
                // GetTime receives the key and the stage's full wait, 120 s here; a result of 0
                // makes the reward claimable at once, otherwise the negated result becomes
                // mSeconds.
                int time = TimeExtension.GetTime(KEY2,120);
                if (time == 0)
                {
                    mSeconds = 0;
                    mIndex = 2;
                    IsCouldGetReward = true;
                }
                else
                {
                    // Because AutoCheck skips negative mSeconds, the countdown only runs when
                    // GetTime returned a negative value, e.g. -45 gives 45 seconds left.
                    mSeconds = -time;
                    mIndex = 2;
                    IsCouldGetReward = false;
                }
                Debug.Log(mSeconds);
            }
            else if (PlayerPrefsExtension.GetPlayerPrefsInt(KEY3, 0) == 0)  //0
            {
                int time = TimeExtension.GetTime(KEY3, 180);
                if (time == 0)
                {
                    mSeconds = 0;
                    mIndex = 3;
                    IsCouldGetReward = true;
                }
                else
                {
                    mSeconds = -time;
                    mIndex = 3;
                    IsCouldGetReward = false;
                }
            }
            else if (PlayerPrefsExtension.GetPlayerPrefsInt(KEY5, 0) == 0)  //0
            {
                int time = TimeExtension.GetTime(KEY5, 300);
                if (time == 0)
                {
                    mSeconds = 0;
                    mIndex = 5;
                    IsCouldGetReward = true;
                }
                else
                {
                    mSeconds = -time;
                    IsCouldGetReward = false;
                    mIndex = 5;
                }
            }
            else if (PlayerPrefsExtension.GetPlayerPrefsInt(KEY10, 0) == 0)  //0
            {
                int time = TimeExtension.GetTime(KEY10, 600);
                if (time == 0)
                {
                    mSeconds = 0;
                    mIndex = 10;
                    IsCouldGetReward = true;
                }
                else
                {
                    mSeconds = -time;
                    mIndex = 10;
                    IsCouldGetReward = false;
                }
            }
        }
        else
        {
            // A new day clears all four flags and starts stage 2 with a full 120 s wait kept only
            // in mSeconds; no timer key is written here.
            PlayerPrefsExtension.SetPlayerPrefsInt(KEY2, 0);
            PlayerPrefsExtension.SetPlayerPrefsInt(KEY3, 0);
            PlayerPrefsExtension.SetPlayerPrefsInt(KEY5, 0);
            PlayerPrefsExtension.SetPlayerPrefsInt(KEY10, 0);
            IsCouldGetReward = false;
            mSeconds = 120;
            mIndex = 2;
        }
    }

    void AutoCheck()
    {
        // Observable.Interval fires once per second; AddTo(this) disposes the subscription when
        // this GameObject is destroyed.
        float second = 1f;
        Observable.Interval(TimeSpan.FromSeconds(second)).Subscribe(_ => {
           
            // Nothing counts while the reward waits to be claimed or while mSeconds is negative.
            if (IsCouldGetReward)
            {
                return;
            }
            if(mSeconds < 0)
            {
                return;
            }
            // mTimeCount grows by 1/Time.timeScale per tick, and a second is taken off each time
            // it reaches 1: at timeScale 1 or 0.5 that is every tick, at 2 every second tick, and
            // at 0 the float division gives infinity, so it counts every tick.
            mTimeCount += 1 / Time.timeScale;
            if(mTimeCount>=1)
            {
                mTimeCount = 0;
                mSeconds--;
                mText.GetText().text = TimeExtension.Second_TransFrom_Math(mSeconds);
                // Reaching zero makes the reward claimable, which also swaps the visible children
                // through the setter.
                if (mSeconds <= 0)
                {
                    IsCouldGetReward = true;                  
                }
            }
            
        }).AddTo(this);
    }
    /// <summary>
    /// Accumulator for AutoCheck, reset to 0 on every decrement.
    /// </summary>
    float mTimeCount;

    void ButtonClick()
    {
        // The listener is added once from Start; clicks before the wait ends only show a tip.
        this.transform.GetButton().onClick.AddListener(() =>
        {
            if (!IsCouldGetReward)
            {
                ControlsBase<PopDialogControl>.Instance.popTipsView("还未到领取时间");
                return;
            }
            // RedpackRain.Setinfo reports the collected amount; above 0 a coin panel is shown
            // through RedPackPanel.SetInfo, otherwise the stage advances at once without coins.
            RedpackRain.Setinfo((collect) =>
            {
                if (mIndex == 2)
                {
                    if(collect > 0)
                    {
                        {
                            RedPackPanel.SetInfo(() => {
                                // The coin amount is a random whole number from 50 to 199, since
                                // the upper bound of the int Range overload is exclusive.
                                ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four,
                                    ConvertCoinGetPanel.ShowType.RBY, PanelType.RedpackRain,new ConverCoin.ConverCoinInfo() { Describe="红包福利",Data= System.DateTime.Now.ToString(),number= UnityEngine.Random.Range(50,200) }, (callback) =>
                                      {
                                          // Only a true callback advances stage 2, and for this
                                          // stage IsAutoDestroy is also set only then.
                                          if (callback)
                                          {
                                              Debug.Log("红包领取成功");
                                              mIndex = 3;
                                              // Advancing to stage 3: a 180 s countdown, KEY3
                                              // passed to SetTime (the key Start later gives
                                              // GetTime), KEY2's timer deleted and its flag set to
                                              // 1, so a same-day relaunch skips stage 2.
                                              mSeconds = 3 * 60;
                                              IsCouldGetReward = false;
                                              TimeExtension.SetTime(KEY3);
                                              TimeExtension.DelateTimeKey(KEY2);
                                              PlayerPrefsExtension.SetPlayerPrefsInt(KEY2, 1);
                                              RedPackPanel.IsAutoDestroy = true;

                                          }

                                      }, true);
                            });
                        }
                    }
                    else
                    {
                        // With nothing collected the chain still advances, just as after a
                        // successful payout.
                        mIndex = 3;
                        mSeconds = 3 * 60;
                        IsCouldGetReward = false;
                        TimeExtension.SetTime(KEY3);
                        TimeExtension.DelateTimeKey(KEY2);
                        PlayerPrefsExtension.SetPlayerPrefsInt(KEY2, 1);
                        RedPackPanel.IsAutoDestroy = true;
                    }
                   
                }
                else if (mIndex == 3)
                {
                    if (collect > 0)
                    {
                        {

                            RedPackPanel.SetInfo(() => {
                                ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four,
                                    ConvertCoinGetPanel.ShowType.RBY, PanelType.RedpackRain, new ConverCoin.ConverCoinInfo() { Describe = "红包福利", Data = System.DateTime.Now.ToString(), number = UnityEngine.Random.Range(50, 200) }, (callback) =>
                                      {
                                          if (callback)
                                          {
                                              Debug.Log("红包领取成功");
                                              mIndex = 5;
                                              mSeconds = 5 * 60;
                                              IsCouldGetReward = false;
                                              TimeExtension.SetTime(KEY5);
                                              TimeExtension.DelateTimeKey(KEY3);
                                              PlayerPrefsExtension.SetPlayerPrefsInt(KEY3, 1);

                                          }
                                          // This sits outside the if, so the panel is marked for
                                          // auto-destroy whether or not the payout succeeded.
                                          RedPackPanel.IsAutoDestroy = true;
                                      }, true);
                            });

                        }
                    }
                    else
                    {
                        Debug.Log("红包领取成功");
                        mIndex = 5;
                        mSeconds = 5 * 60;
                        IsCouldGetReward = false;
                        TimeExtension.SetTime(KEY5);
                        TimeExtension.DelateTimeKey(KEY3);
                        PlayerPrefsExtension.SetPlayerPrefsInt(KEY3, 1);
                        RedPackPanel.IsAutoDestroy = true;
                    }
                   
                }
                else if(mIndex==5)
                {
                    if (collect > 0)
                    {
                        {
                            RedPackPanel.SetInfo(() => {
                                // Stages 5 and 10 pass ButtonType.Two and false as the last
                                // argument, where stages 2 and 3 pass Four and true.
                                ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Two,
                                    ConvertCoinGetPanel.ShowType.RBY, PanelType.RedpackRain, new ConverCoin.ConverCoinInfo() { Describe = "红包福利", Data = System.DateTime.Now.ToString(), number = UnityEngine.Random.Range(50, 200) }, (callback) =>
                                      {
                                          if (callback)
                                          {
                                              Debug.Log("红包领取成功");
                                              mIndex = 10;
                                              mSeconds = 10 * 60;
                                              IsCouldGetReward = false;
                                              TimeExtension.SetTime(KEY10);
                                              TimeExtension.DelateTimeKey(KEY5);
                                              PlayerPrefsExtension.SetPlayerPrefsInt(KEY5, 1);

                                          }
                                          RedPackPanel.IsAutoDestroy = true;
                                      }, false);
                            });

                        }
                    }
                    else
                    {
                        mIndex = 10;
                        mSeconds = 10 * 60;
                        IsCouldGetReward = false;
                        TimeExtension.SetTime(KEY10);
                        TimeExtension.DelateTimeKey(KEY5);
                        PlayerPrefsExtension.SetPlayerPrefsInt(KEY5, 1);
                        RedPackPanel.IsAutoDestroy = true;
                    }
                 
                }
                else if(mIndex==10)
                {
                   
                    if (collect > 0)
                    {
                        {
                            RedPackPanel.SetInfo(()=> {
                                ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Two,
                                    ConvertCoinGetPanel.ShowType.RBY, PanelType.RedpackRain, new ConverCoin.ConverCoinInfo() { Describe = "红包福利", Data = System.DateTime.Now.ToString(), number = UnityEngine.Random.Range(50, 200) }, (callback) =>
                                      {
                                          if (callback)
                                          {
                                              Debug.Log("红包领取成功");
                                              // The last stage stays at mIndex 10: it restarts a
                                              // 600 s wait and never sets KEY10's flag, so it can
                                              // be claimed again every ten minutes for the rest of
                                              // the day.
                                              mSeconds = 10 * 60;
                                              IsCouldGetReward = false;
                                              TimeExtension.SetTime(KEY10);

                                          }
                                          RedPackPanel.IsAutoDestroy = true;
                                      }, false);
                            });

                        }
                    }
                    else
                    {
                        mSeconds = 10 * 60;
                        IsCouldGetReward = false;
                        TimeExtension.SetTime(KEY10);
                        RedPackPanel.IsAutoDestroy = true;
                    }
                    
                   
                }
            });
        });
    }


    void Test()
    {
        bool isToday = true;
        // Test repeats Start's day check but tracks progress with a single GAME_REDPACK_INDEX
        // stage number from 1 to 4.
        string date = PlayerPrefsExtension.GetPlayerPrefsString("GAME_REDPACK_TIME", DateTime.Now.ToString());
        DateTime oldTime = date.StringToDateTime();
        DateTime newTime = DateTime.Now;
        if (newTime.Date > oldTime.Date)
        {
            PlayerPrefsExtension.SetPlayerPrefsString("GAME_REDPACK_TIME", newTime.ToString());
            isToday = false;  //重置时间
        }
        if (isToday)
        {
            int index = PlayerPrefsExtension.GetPlayerPrefsInt("GAME_REDPACK_INDEX", 1);
            GetSeconds(index);
        }
        else
        {
            PlayerPrefsExtension.SetPlayerPrefsInt("GAME_REDPACK_INDEX", 1);
            string key = "GAME_REDPACK_INDEX";
            GetSeconds(1);
            TimeExtension.SetTime(key);
        }
    }
    void Test_Click()
    {
        if (IsCouldGetReward)
        {
            string key = "GAME_REDPACK_INDEX";
            int reward = PlayerPrefsExtension.GetPlayerPrefsInt(key);
            int index = reward - 1;
            int rewardValue = mTimeList[index];
            Debug.Log("领取:" + rewardValue);
            mTimeList.Remove(reward + 1);
            TimeExtension.SetTime(key);
        }
    }
    double GetSeconds(int index)
    {
        double seconds = 0;
        // Maps stage number 1 to 4 onto its wait in seconds: 1 gives 120, 4 gives 600, and any
        // other value gives 0.
        switch (index)
        {
            case 1:
                seconds = 2 * 60;
                break;
            case 2:
                seconds = 3 * 60;
                break;
            case 3:
                seconds = 5 * 60;
                break;
            case 4:
                seconds = 10 * 60;
                break;
            default: break;
        }

        return seconds;
    }

    void GetReward(Action<bool> callback)
    {
    }
}
