/*
 * Holds the player's saved UserInfo and exposes get/set pairs for its fields, with separate gold,
 * diamond, exp, level and car-progress fields for the 新手主题 theme and for the other (Beach) theme.
 * Init must run first, because it reads the save data and assigns m_UserInfo, which every accessor
 * dereferences. addGold, addDiamond and addExp choose the field set by ThemeId at call time. Some
 * setters also push values to Sender, refresh GameView or fire MUmeng events, while others only
 * write the field.
 */
using UnityEngine;
using DG.Tweening;

public class UserBaseInfoControl : ControlsBase<UserBaseInfoControl> {

    
    /// <summary>
    /// Fixed at 90; the private setter keeps other classes from changing it.
    /// </summary>
    public static int GetMaxGrade { get; private set; } = 90;

    public UserInfo m_UserInfo;
    /// <summary>
    /// Guards InitEventListener so repeated Init calls register listeners at most once.
    /// </summary>
    bool m_IsInit = false;
    public UserBaseInfoControl() { }

    public void Init() {
        if( !m_IsInit )
        {
            m_IsInit = true;
            InitEventListener();
        }

        // Runs on every Init call, so each call replaces m_UserInfo with the object
        // SaveDataManager returns after re-reading.
        Util.Singleton<SaveDataManager>.Instance.ReadData();
        m_UserInfo = Util.Singleton<SaveDataManager>.Instance.getUserInfo();
    }
    public void InitEventListener() { }
    public void RemoveEventListener() { }

    public void setName(string name) {
        m_UserInfo.UserName = name;
    }
    public string getName() {
        return m_UserInfo.UserName;
    }

    public void setUserId(string id) {
        m_UserInfo.UserId = id;
    }
    public string getUserId() {
        return m_UserInfo.UserId;
    }

    public void setThemeId(int id) {
        Debug.Log("SetThemeID:" + id);
        m_UserInfo.ThemeId = id;
    }
    public int getThemeId() {
        return m_UserInfo.ThemeId;
    }


    /// <summary>
    /// Negative num spends and positive num earns; the result says whether the change was applied.
    /// Spending never drives the balance below zero: with too little Gold (or BeachGold outside
    /// 新手主题) the balance is untouched, AddCoinsAdPanel is pushed and false is returned. Zero takes
    /// the earning branch and returns true.
    /// </summary>
    public bool addGold(double num) {
        if (num < 0) {
            if (getThemeId() == (int)ThemeObject.新手主题) {
                if (m_UserInfo.Gold + num >= 0) {
                    m_UserInfo.Gold += num;
                    // Only the 新手主题 Gold is mirrored to Sender.Gold; BeachGold changes are not
                    // pushed there.
                    Sender.Gold.Value = m_UserInfo.Gold;
                    return true;
                } else {
                    int unlockClicklv = getUnlockCarLv();
                    int award = UnityEngine.Random.Range(20, 40);
                    UIPanelManager.Instance.PushPanel(PanelType.AddCoinsAdPanel);
                    return false;
                }
            } else {
                if (m_UserInfo.BeachGold + num >= 0) {
                    m_UserInfo.BeachGold += num;
                    return true;
                } else {
                    int unlockClicklv = getBeachUnlockCarLv();
                    int award = UnityEngine.Random.Range(20, 40);
                    UIPanelManager.Instance.PushPanel(PanelType.AddCoinsAdPanel);
                    return false;
                }
            }
        } else {

            //对加法使用Coin的全局加成
            num *= (1 + GameGain.Instance.GetGain_coin * 0.01f);

            // num was already scaled by the coin gain above: with GetGain_coin 25, earning 100
            // adds 125. Spending is never scaled.
            if (getThemeId() == (int)ThemeObject.新手主题) {
                m_UserInfo.Gold += num;
                Sender.Gold.Value = m_UserInfo.Gold;
            } else {
                m_UserInfo.BeachGold += num;
            }
            return true;
        }
    }

    /// <summary>
    /// Same spend and earn split as addGold, but earnings get no gain multiplier and every applied
    /// change refreshes GameView. On a shortfall nothing is deducted and false returns at once; the
    /// dialog offers a rewarded ad whose success adds diamonds later.
    /// </summary>
    public bool addDiamond(int num) {
        if (num < 0) {
            if (getThemeId() == (int)ThemeObject.新手主题) {
                if (m_UserInfo.Diamond + num >= 0) {
                    m_UserInfo.Diamond += num;
                    ViewBase<GameView>.Instance.RefreshView();
                    return true;
                } else {
                    // award is shown in the dialog's background/sure/num Text and granted through
                    // a recursive addDiamond call, which takes the earning branch.
                    const int award = 5;
                    Debug.Log(">>>>>>>");
                    var popupDialog = ControlsBase<PopDialogControl>.Instance.popDiamondDialog("钻石不足,领取钻石", () => {
                        Util.Singleton<AdControl>.Instance.ShowRwAd("new_car_video", () => {
                            // The theme is re-read when the ad completes, so the ad counters and
                            // the 5 diamonds go to whichever theme is current then, not
                            // necessarily the one that was short.
                            if(ControlsBase<UserBaseInfoControl>.Instance.getThemeId()==(int)ThemeObject.新手主题)
                            {
                                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayWatchAd++;
                                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CountAds++;
                            }
                            else
                                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTodayWatchAd++;
                            addDiamond(award);
                            ViewBase<GameView>.Instance.RefreshView();
                        }, () => {
                            ControlsBase<PopDialogControl>.Instance.popTipsView("广告未展示或跳过");
                        });
                    });
                    popupDialog.transform.Find("background").Find("sure").Find("num").GetComponent<UnityEngine.UI.Text>().text = $"{award}";
                    return false;
                }
            } else {
                if (m_UserInfo.BeachDiamond + num >= 0) {
                    m_UserInfo.BeachDiamond += num;
                    ViewBase<GameView>.Instance.RefreshView();

                    return true;
                } else {
                    const int award = 5;
                    Debug.Log(">>>>>>>");
                    var popupDialog = ControlsBase<PopDialogControl>.Instance.popDiamondDialog("钻石不足,领取钻石", () => {
                        // Same flow as the 新手主题 branch above, using the "xc_video" ad placement
                        // instead of "new_car_video".
                        Util.Singleton<AdControl>.Instance.ShowRwAd("xc_video", () => {
                            if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
                            {
                                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayWatchAd++;
                                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CountAds++;
                            }
                            else
                                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTodayWatchAd++;
                            addDiamond(award);
                            ViewBase<GameView>.Instance.RefreshView();
                        }, () => {
                            ControlsBase<PopDialogControl>.Instance.popTipsView("广告未展示或跳过");
                        });
                    });
                    popupDialog.transform.Find("background").Find("sure").Find("num").GetComponent<UnityEngine.UI.Text>().text = $"{award}";
                    return false;
                }
            }
        } else {
            if (getThemeId() == (int)ThemeObject.新手主题) {
                m_UserInfo.Diamond += num;
            } else {
                m_UserInfo.BeachDiamond += num;
            }
            ViewBase<GameView>.Instance.RefreshView();
            return true;
        }
    }

    /// <summary>
    /// Overwrites Gold directly with no gain or bounds check, and mirrors it to Sender.Gold.
    /// </summary>
    public void setGold(double num) {
        m_UserInfo.Gold = num;
        Sender.Gold.Value = m_UserInfo.Gold;
    }
    public double getGold() {
        return m_UserInfo.Gold;
    }

    /// <summary>
    /// Adds exp to the current theme and levels up at most once per call: 新手主题 needs Lv*40, the
    /// other theme BeachLv*8. Example: Lv 3, Exp 110, adding 30 gives 140 &gt;= 120, so Lv becomes
    /// 4 and Exp 20; any surplus beyond the next threshold is only checked on a later call.
    /// </summary>
    public void addExp(int num) {
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题) {
            m_UserInfo.Exp += num;
            Debug.Log("经验升级:" + m_UserInfo.Exp + "->" + getLv() * 40);
            int exp_need = getLv() * 40;
            if (m_UserInfo.Exp >= exp_need) {
                // setLv also updates Sender.PlayerLv and fires the level-up event; setBeachLv only
                // writes the field.
                setLv(getLv() + 1);
                m_UserInfo.Exp -= exp_need;

                //弹窗            
                ViewBase<GameView>.Instance.LvUp();
            }
        } else {
            m_UserInfo.BeachExp += num;
            int exp_need = getBeachLv() * 8;
            if (m_UserInfo.BeachExp >= exp_need) {
                setBeachLv(getBeachLv() + 1);
                m_UserInfo.BeachExp -= exp_need;

                //弹窗            
                ViewBase<GameView>.Instance.LvUp();
            }
        }

        ViewBase<GameView>.Instance.RefreshView();

    }
    /// <summary>
    /// Progress toward the next 新手主题 level as a fraction, e.g. Exp 60 at Lv 3 gives 60/120 = 0.5;
    /// Beach values are ignored. Float division means Lv 0 yields infinity or NaN rather than an
    /// exception.
    /// </summary>
    public float GetScheduleExp()
    {
        return (float)getExp() / (float)(getLv() * 40);
    }
    /// <summary>
    /// Awards half of a 新手主题 level's requirement, Lv*20 (Lv 5 gives 100), but addExp credits it to
    /// whichever theme is current.
    /// </summary>
    public void AddUnlockCarExp()
    {
        int award = getLv() * 20;
        addExp(award);
    }
    public void setExp(int num) {
        m_UserInfo.Exp = num;
    }
    public int getExp() {
        return m_UserInfo.Exp;
    }

    public void setLv(int num) {
        m_UserInfo.Lv = num;
        Sender.PlayerLv.Value = m_UserInfo.Lv;
        // 添加升级埋点
        MUmeng.Level_up();
    }
    public int getLv() {
        return m_UserInfo.Lv;
    }

    /// <summary>
    /// Besides storing the level, fires MUmeng.Car_up and sets Sender.UnlockCarLv to null.
    /// </summary>
    public void setUnlockCarLv(int num) {
        m_UserInfo.UnlockCarLv = num;
        // 添加汽车等级埋点
        MUmeng.Car_up();
        Sender.UnlockCarLv = null;
    }
    public int getUnlockCarLv() {
        return m_UserInfo.UnlockCarLv;
    }

    public void setSecondGold(double num) {
        m_UserInfo.SecondGold = num;
    }
    public double getSecondGold() {
        return m_UserInfo.SecondGold;
    }

    public void setSpeedUpTime(int num) {
        m_UserInfo.SpeedUpTime = num;
    }
    public int getSpeedUpTime() {
        return m_UserInfo.SpeedUpTime;
    }

    public void setRealTimeStamp(long num) {
        m_UserInfo.RealTimeStamp = num;
    }
    public long getRealTimeStamp() {
        return m_UserInfo.RealTimeStamp;
    }

    /// <summary>
    /// Stores the caller's array reference, so later changes to that array show up in m_UserInfo.
    /// </summary>
    public void setBuyCarCount(int[] array) {
        m_UserInfo.BuyCarCount = array;
    }
    public int[] getBuyCarCount() {
        return m_UserInfo.BuyCarCount;
    }



    /* 新主题 */

    public void setBeachGold(double num) {
        // Unlike setGold, BeachGold is not mirrored to Sender.
        m_UserInfo.BeachGold = num;
    }
    public double getBeachGold() {
        return m_UserInfo.BeachGold;
    }

    public void setBeachExp(int num) {
        m_UserInfo.BeachExp = num;
    }
    public int getBeachExp() {
        return m_UserInfo.BeachExp;
    }

    public void setBeachLv(int num) {
        m_UserInfo.BeachLv = num;
    }
    public int getBeachLv() {
        return m_UserInfo.BeachLv;
    }

    public void setBeachUnlockCarLv(int num) {
        m_UserInfo.BeachUnlockCarLv = num;
    }
    public int getBeachUnlockCarLv() {
        return m_UserInfo.BeachUnlockCarLv;
    }

    public void setBeachSecondGold(double num) {
        m_UserInfo.BeachSecondGold = num;
    }
    public double getBeachSecondGold() {
        return m_UserInfo.BeachSecondGold;
    }

    public void setBeachSpeedUpTime(int num) {
        m_UserInfo.BeachSpeedUpTime = num;
    }
    public int getBeachSpeedUpTime() {
        return m_UserInfo.BeachSpeedUpTime;
    }

    public void setBeachRealTimeStamp(long num) {
        m_UserInfo.BeachRealTimeStamp = num;
    }
    public long getBeachRealTimeStamp() {
        return m_UserInfo.BeachRealTimeStamp;
    }

    public void setBeachBuyCarCount(int[] array) {
        m_UserInfo.BeachBuyCarCount = array;
    }
    public int[] getBeachBuyCarCount() {
        return m_UserInfo.BeachBuyCarCount;
    }



    public void setAdsState(bool state) {
        m_UserInfo.AdsState = state;
    }
    public bool getAdsState() {
        return m_UserInfo.AdsState;
    }



    /// <summary>
    /// One switch drives both background music and effects: both volumes go to 1 or 0 and
    /// GameSet.m_toggleMusicEffect mirrors it as 1 or 0.
    /// </summary>
    public void setSoundState(bool state) {
        m_UserInfo.SoundState = state;
        if (state)
        {
            AudioManager.SetBGMVolume(1);
            AudioManager.SetEffectVolum(1);
            GameSet.m_toggleMusicEffect = 1;
        }
        else
        {
            AudioManager.SetBGMVolume(0);
            AudioManager.SetEffectVolum(0);
            GameSet.m_toggleMusicEffect = 0;
        }
    }
    public bool getSoundState() {
        return m_UserInfo.SoundState;
    }


    /// <summary>
    /// Only stores the flag; nothing in this class reads it to act.
    /// </summary>
    public void setVibrationState(bool state) {
        m_UserInfo.VibrationState = state;
    }
    public bool getVibrationState() {
        
        return m_UserInfo.VibrationState;
    }


    public void setGuideStep(int step) {
        m_UserInfo.GuideStep = step;
    }
    public int getGuideStep() {
        return m_UserInfo.GuideStep;
    }
}
