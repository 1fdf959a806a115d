/*
 * Startup component: Start starts the time-task and update singletons, and the first Update
 * schedules the login scene to load asynchronously two seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class AppConst
{
    public static int SocketPort = 1155;
    public static string SocketAddress = "192.168.1.41";
}

public class AppInit : MonoBehaviour
{
    bool m_isLoad;

    void Start()
    {
        Util.Singleton<TimeTaskManager>.Instance.start();
        Util.Singleton<UpdateManager>.Instance.CheckRes();
        Invoke("LoadPool", 2.0f);
    }

    void LoadPool()
    {
    }


    void ToLogin()
    {
        Util.Singleton<SceneManager>.Instance.LoadSceneAsync("login");
    }

    void Update()
    {
        // The flag lets only the first frame schedule ToLogin, so the scene load is requested
        // once.
        if (m_isLoad == false)
        {
            m_isLoad = true;
            Invoke("ToLogin", 2.0f);
        }
    }
}
