/*
 * Startup check: begins resource loading, then fills the config table name map.
 */
using UnityEngine;
using Util;



public class UpdateManager : Singleton<UpdateManager> 
{

	protected override void Init()
	{

	}

	public void CheckRes()
	{
		LoadResManager.Instance.LoadRes();
		
		ConfigDataManager.Instance.Init();
	}
}
