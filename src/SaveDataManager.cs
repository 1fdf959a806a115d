/*
 * Saves and loads the player through PlayerPrefs. Three keys, each a JsonUtility string:
 *   GAME_USERINFO      the whole UserInfo (gold, levels, counters, settings, and the speed-up time
 *                      and real time stamp of both themes that GameView resumes at start);
 *   GAME_CARINFO       the parked cars of the normal theme, Serialization<int, CarInfo>
 *                      ({"keys":[id,...],"values":[{"Id":..,"Lv":..,"isRun":..,"parkId":..,"price":..},...]});
 *   GAME_BEACHCARINFO  the same for the beach theme.
 * ReadData re-reads all three (a new player gets UserInfo's starting values and no cars);
 * SaveDate writes them back, rebuilding each theme's car table from the live Car objects once
 * that theme's cars are on the board.
 */
using System.Collections.Generic;
using UnityEngine;

public class SaveDataManager : Util.Singleton<SaveDataManager>
{
    public const string KEY_USERINFO = "GAME_USERINFO";
    public const string KEY_CARINFO = "GAME_CARINFO";
    public const string KEY_BEACHCARINFO = "GAME_BEACHCARINFO";

    private UserInfo m_UserInfo;

    /// <summary>
    /// Theme that was in play at the last ReadData: GameView builds its board (and resumes its
    /// speed-up) for that theme, so its live speed-up belongs there even after setThemeId.
    /// </summary>
    private int m_LoadedThemeId;

    /// <summary>
    /// Per theme (0 normal, 1 beach): the Car objects in CarControl stand for that theme's cars.
    /// Cleared by ReadData (GameView rebuilds the board after it) and set once a car of that theme
    /// is seen while it is the theme in play, so an empty board that was not loaded yet, or the
    /// other theme's board being torn down on a switch, never wipes the saved cars.
    /// </summary>
    private bool[] m_CarsLive = new bool[2];

    /// <summary>
    /// 读取存档
    /// </summary>
    public void ReadData()
    {
        m_UserInfo = null;
        string json = PlayerPrefs.GetString(KEY_USERINFO, "");
        if (!string.IsNullOrEmpty(json))
        {
            try
            {
                m_UserInfo = JsonUtility.FromJson<UserInfo>(json);
            }
            catch (System.Exception e)
            {
                Debug.LogError("SaveDataManager: unreadable " + KEY_USERINFO + ", starting anew: " + e.Message);
                m_UserInfo = null;
            }
        }
        if (m_UserInfo == null)
        {
            // 新玩家: UserInfo's own starting values
            m_UserInfo = new UserInfo();
            Debug.Log("SaveDataManager: no saved player, new UserInfo");
        }
        m_LoadedThemeId = m_UserInfo.ThemeId;

        CarControl carControl = ControlsBase<CarControl>.Instance;
        carControl.m_dictCarInfo = ReadCars(KEY_CARINFO);
        carControl.m_dictBeachCarInfo = ReadCars(KEY_BEACHCARINFO);
        m_CarsLive[0] = false;
        m_CarsLive[1] = false;
    }

    public UserInfo getUserInfo()
    {
        if (m_UserInfo == null)
        {
            ReadData();
        }
        return m_UserInfo;
    }

    /// <summary>
    /// 保存存档
    /// </summary>
    public void SaveDate()
    {
        UserInfo info = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo;
        if (info == null)
        {
            info = getUserInfo();
        }
        m_UserInfo = info;

        SaveSpeedUp(info);

        CarControl carControl = ControlsBase<CarControl>.Instance;
        carControl.m_dictCarInfo = CollectCars(0, carControl.m_dictCarObj, carControl.m_dictCarInfo);
        carControl.m_dictBeachCarInfo = CollectCars(1, carControl.m_dictBeachCarObj, carControl.m_dictBeachCarInfo);

        PlayerPrefs.SetString(KEY_USERINFO, JsonUtility.ToJson(info));
        PlayerPrefs.SetString(KEY_CARINFO, JsonUtility.ToJson(new Serialization<int, CarInfo>(carControl.m_dictCarInfo)));
        PlayerPrefs.SetString(KEY_BEACHCARINFO, JsonUtility.ToJson(new Serialization<int, CarInfo>(carControl.m_dictBeachCarInfo)));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// While a speed-up runs, its remaining real seconds and the time stamp now go to the theme
    /// it runs in; GameView resumes "saved time - (now - stamp)" at the next start. With no
    /// speed-up running the last pair stays, which already resolves to nothing left.
    /// </summary>
    private void SaveSpeedUp(UserInfo info)
    {
        GameView gameView = ViewBase<GameView>.Instance;
        if (gameView == null || !gameView.m_IsSpeedUp)
        {
            return;
        }
        int remain = System.Math.Max(0, (int)gameView.m_SpeedUpTime);
        long stamp = TimeUtil.GetTimeStamp(true);
        if (m_LoadedThemeId == (int)ThemeObject.新手主题)
        {
            info.SpeedUpTime = remain;
            info.RealTimeStamp = stamp;
        }
        else
        {
            info.BeachSpeedUpTime = remain;
            info.BeachRealTimeStamp = stamp;
        }
    }

    private Dictionary<int, CarInfo> CollectCars(int theme, Dictionary<int, Car> cars, Dictionary<int, CarInfo> saved)
    {
        if (cars.Count > 0 && theme == m_UserInfo.ThemeId)
        {
            m_CarsLive[theme] = true;
        }
        if (!m_CarsLive[theme])
        {
            return saved ?? new Dictionary<int, CarInfo>();
        }

        Dictionary<int, CarInfo> result = new Dictionary<int, CarInfo>();
        foreach (KeyValuePair<int, Car> kv in cars)
        {
            Car car = kv.Value;
            if (car == null)
            {
                continue;
            }
            CarInfo carInfo = new CarInfo();
            carInfo.Id = car.m_CarId;
            carInfo.Lv = car.m_CarLv;
            carInfo.isRun = car.m_IsRun;
            carInfo.parkId = car.m_ParkSpaceId;
            carInfo.price = car.m_CarPrice;
            result[kv.Key] = carInfo;
        }
        return result;
    }

    private Dictionary<int, CarInfo> ReadCars(string key)
    {
        string json = PlayerPrefs.GetString(key, "");
        if (!string.IsNullOrEmpty(json))
        {
            try
            {
                Dictionary<int, CarInfo> cars = JsonUtility.FromJson<Serialization<int, CarInfo>>(json).ToDictionary();
                if (cars != null)
                {
                    return cars;
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError("SaveDataManager: unreadable " + key + ": " + e.Message);
            }
        }
        return new Dictionary<int, CarInfo>();
    }
}
