/*
 * Loads a prefab by path: if the asset loader already holds data for the path, loading goes
 * through LoadPrefab; otherwise the asset is loaded through ResourcesLoad and the callback runs at
 * once.
 */
using Engine;
using System;
using UnityEngine;
using UnityEngine.UI;

public class LoadManager
{
    //资源路径
    public static readonly string PATH_PREFAB_FISH = "Prefab/Pool/Fish/";
    public static readonly string PATH_PREFAB_POOL = "Prefab/Pool/";

    public static void LoadPrefab(string path, LoadOverCall callback = null, object data = null)
    {
        if (AssetLoadManager.Instance.HasDicAssetData(path))
        {
            new LoadPrefab(path, data, callback);
            return;
        }

        // In this branch the callback runs before LoadPrefab returns, with the same object and
        // data arguments as the other branch.
        UnityEngine.Object obj = ResourcesLoad.Load(path);

        if (callback != null)
        {
            callback(obj, data);
        }
    }
}
