/*
 * Base for every pop-up screen, driven by UIPanelManager's stack: OnEnter shows it when pushed,
 * OnPause hides it when covered, OnSume shows it again when it is back on top, and OnExit hides it
 * and saves progress when popped. Subclasses override these hooks and Destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Util;

public class BasePanel : MonoBehaviour {
    
    // 入场动画速度
    public static float EnterTime = 0.2f;
    // 入场动画
    public static Vector3 ShowScale = new Vector3(1.1f, 1.1f, 1.1f);
    public static float EnterResTime = 0.1f;

    void Awake() {
        // Starts hidden, so a freshly instantiated panel stays invisible until OnEnter shows it.
        transform.HideCanvasGroup();
    }
   
    public bool IsBasePanel
    {
        get;
        protected set;
    }
   
    // 进入面板
    public virtual void OnEnter() {

        ShowPanel();
    }

    // 不在栈顶
    public virtual void OnPause() {
        HidePanel();
    }
    // 继续回到栈顶
    public virtual void OnSume() {
        ShowPanel();
    }
    // 退出界面
    public virtual void OnExit() {
        HidePanel();
        Singleton<SaveDataManager>.Instance.SaveDate();
    }
    protected void ShowPanel()
    {
        transform.ShowCanvasGroup();
    }
    protected void HidePanel()
    {
        transform.HideCanvasGroup();
    }

    protected virtual void Destroy()
    {
        Debug.Log("销毁面板");
    }
    void OnDestroy()
    {
        Destroy();
    }
}
