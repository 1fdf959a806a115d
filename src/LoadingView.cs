/*
 * Loading screen that shows a splash ad and keeps Car.IsLoaded false until m_deltaTime reaches 5 ×
 * Time.timeScale. It then opens the Collect panel under the UI canvas once, sets IsLoaded and
 * destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingView : ViewBase<LoadingView>
{
    public Image m_Fill;
    private bool m_IsOver = false;
    private float m_deltaTime;

    // Start is called before the first frame update
    void Start()
    {
        Util.Singleton<AdControl>.Instance.ShowSplash();
        Car.IsLoaded = false;
    }


    // Update is called once per frame
    void Update()
    {
        m_deltaTime += Time.deltaTime ;
        if (m_deltaTime >= 5.0f * Time.timeScale)
        {
            if (!m_IsOver)
            {
                m_IsOver = true;
                GameObject obj = GameObject.Instantiate(Resources.Load<GameObject>("Prefab/Collect/Collect"), GameObject.Find("Canvas/UIPanelCavas").transform, false);
                Car.IsLoaded = true;
                GameObject.Destroy(gameObject);
            }
        }
        else
        {
            // Grows per frame, not per second: at 60 frames a second, 300 frames add 1.2, and
            // Image clamps fillAmount at 1.
            m_Fill.fillAmount += 0.004f;
        }
    }
}
