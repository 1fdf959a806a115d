/*
 * Starts loading asset bundles from the asset list. m_bComplete turns true only inside the
 * loader's callback, while m_bLoadRes only records that LoadRes has run.
 */
using UnityEngine;
using Util;

//加载资源管理器

public class LoadResManager :Singleton<LoadResManager>  {



	public bool m_bLoadRes = false;
	public bool m_bComplete = false;
	
	protected override void Init()
	{

	}
	public void LoadRes()
	{
		Engine.AssetLoadManager.Instance.InitAssetBundlePath();

		Engine.AssetLoadManager.Instance.LoadAssetData(LoadCsvOver, "AssetsTotal.txt");

		if (!m_bLoadRes)
		{
			m_bLoadRes = true;
		}
	}
	
	void LoadCsvOver()
	{
		m_bComplete = true;
	}

}
