/*
 * Plain in-memory model of a user's state, with no loading or saving of its own. It keeps two
 * parallel sets of progress fields: unprefixed and Beach-prefixed. The sets share identical
 * starting values: 1000 gold, 0 experience, level 1, car unlock level 1, zero per-second gold and
 * speed-up time, a zero timestamp, and a 40-slot purchase count array. Ads, sound and vibration
 * start on, and the guide step starts at 0.
 */
using UnityEngine;

public class UserBaseModels : ModelsBase
{
    private string m_UserId = "";
    private string m_UserName = "";
    private int m_ThemeId = 0;
    /// <summary>
    /// Gold is a double, so large totals keep growing without integer overflow but lose exact
    /// whole-number precision past 2^53.
    /// </summary>
    private double m_Gold = 1000;
    private int m_Exp = 0;
    private int m_Lv = 1;
    private int m_UnlockCarLv = 1;
    /// <summary>
    /// The float literal 0.0f widens to exactly 0 as a double, so the starting value is unaffected.
    /// </summary>
    private double m_SecondGold = 0.0f;
    private int m_SpeedUpTime = 0;
    private long m_RealTimeStamp = 0;
    /// <summary>
    /// Fixed at 40 slots with indices 0 to 39, each starting at 0. Reading index 40 or above throws
    /// IndexOutOfRangeException.
    /// </summary>
    private int[] m_BuyCarCount = new int[40];
    private double m_BeachGold = 1000;
    private int m_BeachExp = 0;
    private int m_BeachLv = 1;
    private int m_BeachUnlockCarLv = 1;
    private double m_BeachSecondGold = 0.0f;
    private int m_BeachSpeedUpTime = 0;
    private long m_BeachRealTimeStamp = 0;
    /// <summary>
    /// A separate array from m_BuyCarCount, so counts in one set never change the other.
    /// </summary>
    private int[] m_BeachBuyCarCount = new int[40];
    private bool m_AdsState = true;
    private bool m_SoundState = true;
    private bool m_VibrationState = true;

    /// <summary>
    /// Starts at 0 and changes only through the GuideStep setter.
    /// </summary>
    private int m_GuideStep = 0;

    public string UserId
    {
        get { return m_UserId; }
        set { m_UserId = value; }
    }

    public string UserName
    {
        get { return m_UserName; }
        set { m_UserName = value; }
    }

    public int ThemeId
    {
        get { return m_ThemeId; }
        set { m_ThemeId = value; }
    }

    public double Gold
    {
        get { return m_Gold; }
        set { m_Gold = value; }
    }

    public int Exp
    {
        get { return m_Exp; }
        set { m_Exp = value; }
    }

    public int Lv
    {
        get { return m_Lv; }
        set { m_Lv = value; }
    }

    public int UnlockCarLv
    {
        get { return m_UnlockCarLv; }
        set { m_UnlockCarLv = value; }
    }

    public double SecondGold
    {
        get { return m_SecondGold; }
        set { m_SecondGold = value; }
    }

    public int SpeedUpTime
    {
        get { return m_SpeedUpTime; }
        set { m_SpeedUpTime = value; }
    }

    public long RealTimeStamp
    {
        get { return m_RealTimeStamp; }
        set { m_RealTimeStamp = value; }
    }

    /// <summary>
    /// The getter returns the live array, so writing to an element updates the model directly. The
    /// setter accepts an array of any length, which changes the valid index range from 40.
    /// </summary>
    public int[] BuyCarCount
    {
        get { return m_BuyCarCount; }
        set { m_BuyCarCount = value; }
    }

    public double BeachGold
    {
        get { return m_BeachGold; }
        set { m_BeachGold = value; }
    }

    public int BeachExp
    {
        get { return m_BeachExp; }
        set { m_BeachExp = value; }
    }

    public int BeachLv
    {
        get { return m_BeachLv; }
        set { m_BeachLv = value; }
    }

    public int BeachUnlockCarLv
    {
        get { return m_BeachUnlockCarLv; }
        set { m_BeachUnlockCarLv = value; }
    }

    public double BeachSecondGold
    {
        get { return m_BeachSecondGold; }
        set { m_BeachSecondGold = value; }
    }

    public int BeachSpeedUpTime
    {
        get { return m_BeachSpeedUpTime; }
        set { m_BeachSpeedUpTime = value; }
    }

    public long BeachRealTimeStamp
    {
        get { return m_BeachRealTimeStamp; }
        set { m_BeachRealTimeStamp = value; }
    }

    public int[] BeachBuyCarCount
    {
        get { return m_BeachBuyCarCount; }
        set { m_BeachBuyCarCount = value; }
    }

    public bool AdsState
    {
        set { m_AdsState = value; }
        get { return m_AdsState; }
    }

    public bool SoundState
    {
        set { m_SoundState = value; }
        get { return m_SoundState; }
    }

    public bool VibrationState
    {
        set { m_VibrationState = value; }
        get { return m_VibrationState; }
    }

    public int GuideStep
    {
        set { m_GuideStep = value; }
        get { return m_GuideStep; }
    }

}
