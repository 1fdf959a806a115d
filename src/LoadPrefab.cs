/*
 * Wraps one asset load: the constructor stores a callback and caller data, then starts the load,
 * and the finished asset is handed to the callback with that data.
 */
using Engine;
using UnityEngine;


public class LoadPrefab
{
    public LoadPrefab(string resPath, object data = null, LoadOverCall callback = null)
    {
        m_onLoadOver = callback;
        m_callBackData = data;
        AssetLoadManager.Instance.LoadAssetObject(resPath, CallBackLoadPrefab);
    }

    public void CallBackLoadPrefab(AssetLoadData data)
    {
        // With no callback the load still runs, but its result is dropped.
        if (m_onLoadOver != null)
        {
            m_onLoadOver(data.m_assetObject, m_callBackData);
        }
    }
    LoadOverCall m_onLoadOver;
    object m_callBackData;
}
