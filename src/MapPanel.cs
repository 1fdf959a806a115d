/*
 * MapContral is a lazily created singleton that holds three fixed maps with unlock levels. Its
 * constructor seeds each map's unlock state, house level and in-use flag from the player's level
 * and saved map ID. It also subscribes to Sender.PlayerLv so that each level change grows the
 * in-use map's house and unlocks the others. MapChange switches the active map and raises
 * Sender.IsUpdateScense. MapPanel builds one button per map, tracks the selected row in a parallel
 * list of flags, and colours each row: black when locked, white when unlocked, yellow when in use.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class MapContral : IMap
{
    /// <summary>
    /// 地图list以及对应数据
    /// </summary>
    public Dictionary<int, Map_hourse> mDic_map { get; private set; }

    private static MapContral mInstace;

    /// <summary>
    /// 当前房屋等级
    /// </summary>
    public int HourseLv;

    /// <summary>
    /// 当前地图ID
    /// </summary>
    public int UsingMapID;

    /// <summary>
    /// The first access runs the constructor, which reads the player's level and map ID, so that
    /// user data must already be loaded.
    /// </summary>
    public static MapContral Intance
    {
        get
        {
            if (mInstace == null)
            {
                mInstace = new MapContral();
            }

            return mInstace;
        }
    }

    public MapContral()
    {
        Dic_mapData();
        // The subscription lasts as long as the singleton. HourseUpdate runs before MapUpdate on
        // each new level.
        Sender.PlayerLv.Subscribe(lv =>
        {
            //升级更新地图房屋等级
            HourseUpdate();
            MapUpdate();
        });
    }

    /// <summary>
    /// Has no body; calling it only makes sure the singleton exists.
    /// </summary>
    public void Init()
    {
    }

    /// <summary>
    /// 保存地图数据
    /// </summary>
    void Dic_mapData()
    {
        mDic_map = new Dictionary<int, Map_hourse>();
        mDic_map.AddData(1, new Map_hourse()
        {
            ID = 1,
            MapUnlockLv = 0,
            IsUnlock = true,
            HourseLv = 1,
            Using = true
        });
        mDic_map.AddData(2, new Map_hourse()
        {
            ID = 2,
            MapUnlockLv = 10,
            IsUnlock = false,
            HourseLv = 1,
            Using = false
        });
        mDic_map.AddData(3, new Map_hourse()
        {
            ID = 3,
            MapUnlockLv = 20,
            IsUnlock = false,
            HourseLv = 1,
            Using = false
        });

        //初始化进度
        int PlayerLv = ControlsBase<UserBaseInfoControl>.Instance.getLv();
        int MapID = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.MapID;
        foreach (var item in mDic_map)
        {
            if (PlayerLv >= item.Value.MapUnlockLv)
            {
                item.Value.IsUnlock = true;
            }

            if (item.Value.IsUnlock)
            {
                // House level is the player's level minus the unlock level. At level 25, map 1
                // gets 25 and map 2 (unlock 10) gets 15; map 3 (unlock 20) gets 5.
                item.Value.HourseLv = PlayerLv - item.Value.MapUnlockLv;
            }

            // If the saved MapID matches no entry, no map is in use, and UsingMapID and HourseLv
            // keep their default of 0.
            if (item.Value.ID == MapID)
            {
                item.Value.Using = true;
            }
            else
            {
                item.Value.Using = false;
            }
        }

        //获取当前设置数据
        foreach (var item in mDic_map)
        {
            if (item.Value.Using)
            {
                UsingMapID = item.Value.ID;
                HourseLv = item.Value.HourseLv;
            }
        }
    }

    /// <summary>
    /// While the stored house level differs from the player's level, each call adds exactly one,
    /// whatever the size of the level jump. Map 2 at house level 15 becomes 16 when the player
    /// reaches 26.
    /// </summary>
    public void HourseUpdate()
    {
        int lv = Sender.PlayerLv.Value;
        if (HourseLv == lv)
        {
            return;
        }

        foreach (var item in mDic_map)
        {
            if (item.Value.Using)
            {
                item.Value.HourseLv += 1;
                //是否更新场景
                Sender.IsUpdateScense.Value = true;
                HourseLv = item.Value.HourseLv;
            }
        }
    }

    /// <summary>
    /// Unlocks every map whose unlock level the player has reached. It never locks a map again.
    /// </summary>
    public void MapUpdate()
    {
        int lv = Sender.PlayerLv.Value;
        foreach (var item in mDic_map)
        {
            if (lv >= item.Value.MapUnlockLv)
            {
                item.Value.IsUnlock = true;
                // A map not in use keeps the house level a restart gives it; the map in use grows
                // in HourseUpdate.
                if (!item.Value.Using)
                    item.Value.HourseLv = lv - item.Value.MapUnlockLv;
            }
        }
    }

    /// <summary>
    /// An unknown or locked ID leaves UsingMapID unchanged, so the final loop just re-marks the
    /// current map. Choosing the map already in use returns early and changes nothing.
    /// </summary>
    public void MapChange(int id)
    {
        foreach (var item in mDic_map)
        {
            if (id == item.Value.ID && item.Value.IsUnlock)
            {
                if (item.Value.Using)
                {
                    return;
                }

                //是否更新场景
                Sender.IsUpdateScense.Value = true;
                HourseLv = item.Value.HourseLv;
                UsingMapID = item.Value.ID;
                Debug.Log(string.Format("地图切换{0},房屋等级{1}", UsingMapID, HourseLv));
            }
        }
        // Only the map now in use is marked so.
        foreach (var item in mDic_map)
        {
            item.Value.Using = item.Value.ID == UsingMapID;
        }
    }
}


/// <summary>
/// State of one map: the level that unlocks it, whether it is unlocked, its house level and whether
/// it is the current map.
/// </summary>
public class Map_hourse
{
    public int ID;
    public int MapUnlockLv;
    public bool IsUnlock;
    public int HourseLv;
    public bool Using;
}

public class MapPanel : BasePanel
{
    /// <summary>
    /// Both lists are indexed by map ID minus one, in step with each other.
    /// </summary>
    private List<Transform> mlist = new List<Transform>(3);
    private List<bool> mUsingList = new List<bool>(3);

    private void Awake()
    {
        MapContral.Intance.Init();
    }

    private void Start()
    {
        transform.Find("Close").GetButton().onClick.AddListener(() =>
        {
            UIPanelManager.Instance.PopPanel();
        });
        var dic_map = MapContral.Intance.mDic_map;
        // The first child of Content is the template; the other rows are cloned from it.
        Transform mtrans = transform.Find("Scroll View/Viewport/Content").GetChild(0);
        //生成item
        for (int i = 0; i < dic_map.Keys.Count; i++)
        {
            Transform mMap;
            if (i == 0)
            {
                mMap = mtrans;
            }
            else
            {
                mMap = Instantiate(mtrans, mtrans.parent);
            }

            mlist.Add(mMap);
            mUsingList.Add(false);
        }

        //默认位置
        foreach (var item in dic_map)
        {
            // Map ID 1 maps to index 0, so the IDs must run 1..count to stay inside mlist.
            int SelfID = item.Value.ID - 1;
            Transform mMap = mlist[SelfID];
            if (item.Value.Using)
            {
                mUsingList[SelfID] = true;
            }
            else
            {
                mUsingList[SelfID] = false;
            }

            // Runs once per map inside the loop; only the last pass sees every flag set.
            UpdatePanel();
            //添加按钮
            mMap.GetButton().onClick.AddListener(() =>
            {
                if (mUsingList[SelfID])
                {
                    return;
                }

                mUsingList[SelfID] = true;
                // Locked rows have their button disabled by UpdatePanel, so this runs only for
                // unlocked maps, which MapChange accepts.
                MapContral.Intance.MapChange(item.Value.ID);
                for (int i = 0; i < mUsingList.Count; i++)
                {
                    if (i != SelfID)
                    {
                        mUsingList[i] = false;
                    }
                }
                UpdatePanel();
            });
        }
    }


    public override void OnExit()
    {
        base.OnExit();
        UIPanelManager.Instance.DestroyPanel(PanelType.MapPanel);
    }

    /// <summary>
    /// The first pass sets each row's button and colour from its lock state. The second pass turns
    /// the in-use row yellow and rebuilds the other colours from the button's enabled state, which
    /// the first pass has just set.
    /// </summary>
    void UpdatePanel()
    {
        foreach (var item in MapContral.Intance.mDic_map)
        {
            int SelfID = item.Value.ID - 1;
            if (!item.Value.IsUnlock)
            {
                mlist[SelfID].GetButton().enabled = false;
                mlist[SelfID].GetImage().color = Color.black;
            }
            else
            {
                mlist[SelfID].GetButton().enabled = true;
                mlist[SelfID].GetImage().color = Color.white;
            }
        }

        for (int i = 0; i < mUsingList.Count; i++)
        {
            if (mUsingList[i])
            {
                Transform mtrans = mlist[i];
                mtrans.GetImage().color = Color.yellow;
                mtrans.transform.Find("Using").ShowCanvasGroup();
            }
            else
            {
                Transform mtrans = mlist[i];
                mtrans.transform.Find("Using").HideCanvasGroup();
                mtrans.GetImage().color = mtrans.GetButton().enabled ? Color.white : Color.black;
            }
        }
    }
}
