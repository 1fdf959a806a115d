/*
 * Singleton store for car data, built on ControlsBase. It keeps two sets, regular and beach, each
 * with car objects registered by tag and CarInfo entries rebuilt from JSON strings. It also loads
 * gain definitions from the Gain config once and keeps them by ID. Lookups return null for unknown
 * keys, and the list getters return copies.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CarControl : ControlsBase<CarControl>
{
    public Dictionary<int, Car> m_dictCarObj = new Dictionary<int, Car>();
    public Dictionary<int, CarInfo> m_dictCarInfo = new Dictionary<int, CarInfo>();

    public Dictionary<int, Car> m_dictBeachCarObj = new Dictionary<int, Car>();
    public Dictionary<int, CarInfo> m_dictBeachCarInfo = new Dictionary<int, CarInfo>();
    public Dictionary<int, GainDefine> m_dictGainData = new Dictionary<int, GainDefine>();

    public float[] m_SecondPrice = new float[] { 107, 1763, 5642, 17489, 54202,168026,520880,1614728,5167130,17051528,57975196,202913180,730487500,2629755000,7889264600f,22089940000,61851832000,185555000000,575222050000,1840710500000,6074344700000,20652772000000,70219427000000,210658280000000,674106500000000,1685266200000000,3539059200000000,8847647700000000,19464826000000000,50608545000000000,156886500000000000,407904860000000000,897390740000000000,1794781500000000000,4486953600000000000,9871298000000000000,2.5665374E+19f,7.956266E+19f,1.5912532E+20f,5.25113559999999E+20f };

    public void LoadCarGainDefine()
    {
        // Loads at most once: a filled dictionary means the config was already read. IDs in the
        // Gain config must be unique, since Dictionary.Add throws on a repeated key.
        if (m_dictGainData.Count > 0)
            return;

        List<GainDefine> pDefineArray = Util.Singleton<ConfigDataManager>.Instance.LoadJson<GainDefine>("Gain");
        for (int i = 0; i < pDefineArray.Count; ++i)
        {
            m_dictGainData.Add(pDefineArray[i].ID, pDefineArray[i]);
        }
    }

    /// <summary>
    /// 爱好者数据
    /// </summary>
    public void setData(string data, string beachData)
    {
        // Each string replaces its whole dictionary, and a null or empty string leaves the
        // previous one in place. JsonUtility cannot read a Dictionary directly, so the JSON goes
        // through Serialization<int, CarInfo> and is then turned into one.
        if (!string.IsNullOrEmpty(data))
            m_dictCarInfo = UnityEngine.JsonUtility.FromJson<Serialization<int, CarInfo>>(data).ToDictionary();

        if (!string.IsNullOrEmpty(beachData))
            m_dictBeachCarInfo = UnityEngine.JsonUtility.FromJson<Serialization<int, CarInfo>>(beachData).ToDictionary();
    }

    /// <summary>
    /// 爱好者车辆保存
    /// </summary>
    public void AddCar(int tag, Car car)
    {
        // The first car registered under a tag wins; a later one with the same tag is ignored, not
        // replaced.
        if (!m_dictCarObj.ContainsKey(tag))
            m_dictCarObj.Add(tag, car);
    }

    /// <summary>
    /// 沙滩车保存
    /// </summary>
    public void AddBeachCar(int tag, Car car)
    {
        if (!m_dictBeachCarObj.ContainsKey(tag))
            m_dictBeachCarObj.Add(tag, car);
    }

    /// <summary>
    /// 获得角色
    /// </summary>
    /// <param name="tag"></param>
    /// <returns></returns>
    public Car GetCarObj(int tag)
    {
        // Returns null for an unknown ID instead of throwing, so callers must check the result.
        if (!m_dictCarObj.ContainsKey(tag))
            return null;
        return m_dictCarObj[tag];
    }

    /// <summary>
    /// 获得角色
    /// </summary>
    /// <param name="tag"></param>
    /// <returns></returns>
    public Car GetBeachCarObj(int tag)
    {
        if (!m_dictBeachCarObj.ContainsKey(tag))
            return null;
        return m_dictBeachCarObj[tag];
    }

    /// <summary>
    /// 获得角色
    /// </summary>
    public List<Car> GetAllCarObj()
    {
        // Builds a new list each call, so callers may change it without touching the stored cars;
        // the order follows dictionary enumeration.
        List<Car> cars = new List<Car>();
        foreach (KeyValuePair<int, Car> kv in m_dictCarObj)
        {
            cars.Add(kv.Value);
        }
        return cars;
    }

    /// <summary>
    /// 获得角色
    /// </summary>
    public List<Car> GetAllBeachCarObj()
    {
        List<Car> cars = new List<Car>();
        foreach (KeyValuePair<int, Car> kv in m_dictBeachCarObj)
        {
            cars.Add(kv.Value);
        }
        return cars;
    }

    /// <summary>
    /// 清理
    /// </summary>
    public void Clear()
    {
        // Clears only the car objects; CarInfo data and gain definitions stay loaded, so
        // LoadCarGainDefine still returns early afterward.
        m_dictCarObj.Clear();
        m_dictBeachCarObj.Clear();
    }
}
