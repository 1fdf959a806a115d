/*
 * Keeps the scene's RoadCar objects in a dictionary keyed by an integer tag, and caches
 * CarRGBDefine rows from the "RGB" config by their ID. Callers register cars with AddRoadCar or
 * UpdateRoadCar, look them up one at a time or as a list, and empty the car registry with Clear,
 * which leaves the colour cache loaded.
 */
using DG.Tweening;
using System.Collections.Generic;

public class RoadControl : ControlsBase<RoadControl> {
    public Dictionary<int, RoadCar> m_dictRoadCarObj = new Dictionary<int, RoadCar>();
    public Dictionary<int, CarRGBDefine> m_dictCarRgb = new Dictionary<int, CarRGBDefine>();

    public void LoadCarRgbDefine() {

        // A non-empty cache means the config was loaded already; a duplicate ID in the data would
        // make Add throw.
        if( m_dictCarRgb.Count > 0 ) {
            return;
        }
        List<CarRGBDefine> lvArray = Util.Singleton<ConfigDataManager>.Instance.LoadJson<CarRGBDefine>("RGB");
        for( int i = 0; i < lvArray.Count; i++ ) {
            m_dictCarRgb.Add(lvArray[i].ID, lvArray[i]);
        }

    }

    public void AddRoadCar( int tag, RoadCar car ) {
        // First registration wins, so a repeated tag is ignored here; UpdateRoadCar overwrites
        // instead.
        if( !m_dictRoadCarObj.ContainsKey(tag) ) {
            m_dictRoadCarObj.Add(tag, car);
        }
    }
    public void UpdateRoadCar( int tag, RoadCar car ) {
        if (!m_dictRoadCarObj.ContainsKey(tag)) {
            m_dictRoadCarObj.Add(tag, car);
        }
        else
        {
            m_dictRoadCarObj[tag] = car;
        }
    }

    public RoadCar GetRoadCarObj( int tag ) {
        if( !m_dictRoadCarObj.ContainsKey(tag) ) {
            return null;
        }
        return m_dictRoadCarObj[tag];
    }

    public List<RoadCar> GetAllRoadCarObj() {
        // A fresh list, so callers can change it without touching the registry.
        List<RoadCar> tmp = new List<RoadCar>();
        foreach (KeyValuePair<int, RoadCar> item in m_dictRoadCarObj)
        {
            tmp.Add(item.Value);
        }
        return tmp;
    }

    public void Clear() {
        m_dictRoadCarObj.Clear();
    }
}
