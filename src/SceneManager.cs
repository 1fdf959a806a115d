/*
 * Wraps Unity's asynchronous scene load and returns the AsyncOperation so callers can track
 * progress. SceneTag starts at zero and has no setter.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Util;

public class SceneManager : Singleton<SceneManager> {
	
	private int m_SceneTag;
	
	public int SceneTag
	{
		get{
			return m_SceneTag;
		}
	}

	protected override void Init()
	{
		m_SceneTag = 0;
	}
	
	public AsyncOperation LoadSceneAsync(string sceneName)
	{
		// Fully qualified because this class hides Unity's own SceneManager name.
		return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
	}
}
