/*
 * Asset loader. InitAssetBundlePath fixes the folder of the asset list (AssetBundles under
 * Application.persistentDataPath); LoadAssetData reads the list file there, one asset path a line,
 * and calls back once it is read (no file gives an empty list). HasDicAssetData tells whether a
 * path is in the list. LoadAssetObject loads a path and hands the result to the callback. There
 * are no asset bundles here: every load goes through Resources.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Engine
{
    /// <summary>
    /// 资源加载完成 (LoadManager / LoadPrefab): the asset and the caller's data.
    /// </summary>
    public delegate void LoadOverCall(UnityEngine.Object obj, object data);

    /// <summary>
    /// LoadAssetObject 的回调
    /// </summary>
    public delegate void AssetLoadCallback(AssetLoadData data);

    public class AssetLoadManager : Util.Singleton<AssetLoadManager>
    {
        /// <summary>
        /// 资源列表所在目录
        /// </summary>
        private string m_assetBundlePath;

        /// <summary>
        /// 资源列表: asset path → list file it came from.
        /// </summary>
        private Dictionary<string, string> m_dicAssetData;

        protected override void Init()
        {
            m_dicAssetData = new Dictionary<string, string>();
        }

        public void InitAssetBundlePath()
        {
            m_assetBundlePath = Path.Combine(Application.persistentDataPath, "AssetBundles");
        }

        /// <summary>
        /// Reads the list file (e.g. "AssetsTotal.txt") into the asset list, then calls onOver.
        /// Blank lines are skipped; a missing file adds nothing.
        /// </summary>
        public void LoadAssetData(Action onOver, string file)
        {
            if (m_assetBundlePath == null)
            {
                InitAssetBundlePath();
            }
            string fullPath = Path.Combine(m_assetBundlePath, file);
            if (File.Exists(fullPath))
            {
                foreach (string line in File.ReadAllLines(fullPath))
                {
                    string path = line.Trim();
                    if (path.Length > 0)
                    {
                        m_dicAssetData[path] = file;
                    }
                }
            }
            Debug.Log("AssetLoadManager: " + file + " read, " + m_dicAssetData.Count + " asset(s) listed");
            if (onOver != null)
            {
                onOver();
            }
        }

        public bool HasDicAssetData(string path)
        {
            return path != null && m_dicAssetData.ContainsKey(path);
        }

        /// <summary>
        /// Loads path through Resources and calls back at once with the result (null object when
        /// nothing is there).
        /// </summary>
        public void LoadAssetObject(string path, AssetLoadCallback callback)
        {
            AssetLoadData data = new AssetLoadData();
            data.m_assetObject = Resources.Load(path);
            if (data.m_assetObject == null)
            {
                Debug.LogWarning("AssetLoadManager: nothing to load at " + path);
            }
            if (callback != null)
            {
                callback(data);
            }
        }
    }
}
