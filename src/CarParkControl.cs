/*
 * Singleton registry of parking-space objects keyed by an integer tag: the first object added for
 * a tag is kept, lookups return null for unknown tags, and all entries can be copied into a new
 * list or cleared.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarParkControl : ControlsBase<CarParkControl>
{
    public Dictionary<int, ParkSpace> m_dictParkSpaceObj = new Dictionary<int, ParkSpace>();

    /// <summary>
    /// 爱好者车辆保存
    /// </summary>
    public void AddParkSpace(int tag, ParkSpace parkSpace)
    {
        // A repeated tag is ignored, so the space registered first stays.
        if (!m_dictParkSpaceObj.ContainsKey(tag))
            m_dictParkSpaceObj.Add(tag, parkSpace);
    }

    /// <summary>
    /// 获得角色
    /// </summary>
    /// <param name="tag"></param>
    /// <returns></returns>
    public ParkSpace GetParkSpaceObj(int tag)
    {
        if (!m_dictParkSpaceObj.ContainsKey(tag))
            return null;
        return m_dictParkSpaceObj[tag];
    }

    /// <summary>
    /// 获得角色
    /// </summary>
    public List<ParkSpace> GetAllParkSpaceObj()
    {
        // A fresh list each call, so changing it does not change the registry.
        List<ParkSpace> parkSpaces = new List<ParkSpace>();
        foreach (KeyValuePair<int, ParkSpace> kv in m_dictParkSpaceObj)
        {
            parkSpaces.Add(kv.Value);
        }
        return parkSpaces;
    }

    /// <summary>
    /// 清理
    /// </summary>
    public void Clear()
    {
        m_dictParkSpaceObj.Clear();
    }
}
