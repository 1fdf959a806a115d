/*
 * Keeps one lazily created manager that loads screen prefabs from Resources on first request,
 * caches one instance per PanelType, and stacks the open ones. Pushing pauses the current top
 * screen and enters the new one; popping exits the top screen and resumes the one beneath. Panels
 * are parented under Canvas/UIPanelCavas, which the constructor finds once, so that object must
 * exist before Instance is first read. DestroyPanel drops a cached instance so the next request
 * loads a fresh copy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class UIPanelManager
{
    //单例模式
    private static UIPanelManager mInstance;
    public static UIPanelManager Instance
    {
        get {
            if (mInstance == null)
            {
                mInstance = new UIPanelManager();
            }
            return mInstance;
        }
    }
    private UIPanelManager()
    {
        mCanvas = GameObject.Find("Canvas").transform.Find("UIPanelCavas");
    }

    //父物体对象
    private Transform mCanvas;

    //分字典进行存储，对面板预设体路径的存储
    private Dictionary<PanelType, string> mDic_panelPath;
    /// <summary>
    /// Map from PanelType to Resources path, filled on first read; a type missing here cannot be
    /// loaded, and GetPanel logs an error and returns null for it.
    /// </summary>
    private Dictionary<PanelType, string> mGetDic_PanelPath
    {
        get {
            if (mDic_panelPath == null)
            {
                mDic_panelPath = new Dictionary<PanelType, string>();
                mDic_panelPath.Add(PanelType.HelperPanel, "UIPanel/HelperPanel");
                mDic_panelPath.Add(PanelType.VideoPanel, "UIPanel/VideoPanel");
                mDic_panelPath.Add(PanelType.MapPanel, "UIPanel/MapPanel");
                mDic_panelPath.Add(PanelType.InvestPanel, "UIPanel/InvestPanel");
                mDic_panelPath.Add(PanelType.CarShopPanel, "UIPanel/CarShopPanel");
                mDic_panelPath.Add(PanelType.WealPanel, "UIPanel/WealPanel");
                mDic_panelPath.Add(PanelType.SettingPanel, "UIPanel/SettingPanel");
                mDic_panelPath.Add(PanelType.WithdrawPanel, "UIPanel/WithdrawPanel");
                mDic_panelPath.Add(PanelType.ConvertCoinGetPanel, "UIPanel/ConvertCoinGetPanel");
                mDic_panelPath.Add(PanelType.AddCoinPanel, "UIPanel/AddCoinPanel");
                mDic_panelPath.Add(PanelType.AddCoinsAdPanel, "UIPanel/AddCoinsAdPanel");
                mDic_panelPath.Add(PanelType.AddFlowerPanel, "UIPanel/AddFlowerPanel");
                mDic_panelPath.Add(PanelType.RedPackPanel, "UIPanel/RedPackPanel");
                mDic_panelPath.Add(PanelType.SurpriseBox, "UIPanel/SurpriseBox");
                mDic_panelPath.Add(PanelType.UpPeopleLvPanel, "UIPanel/UpPeopleLvPanel");
                mDic_panelPath.Add(PanelType.LuckyWheelView, "UIPanel/LuckyWheelView");
                mDic_panelPath.Add(PanelType.TaskView, "UIPanel/TaskView");
                mDic_panelPath.Add(PanelType.MergeTargetPanel, "UIPanel/MergeTargetPanel");
                mDic_panelPath.Add(PanelType.WalletPanel, "UIPanel/WalletPanel");
                mDic_panelPath.Add(PanelType.SpeedUpView, "UIPanel/SpeedUpView");
                mDic_panelPath.Add(PanelType.FreeUpgrade, "UIPanel/FreeUpgrade");
                mDic_panelPath.Add(PanelType.ContinueInverstPanel, "UIPanel/ContinueInverstPanel");
                mDic_panelPath.Add(PanelType.RedpackRain, "UIPanel/RedpackRain");
                mDic_panelPath.Add(PanelType.OffLinePanel, "UIPanel/OffLinePanel");
                mDic_panelPath.Add(PanelType.QuitPanel, "UIPanel/QuitPanel");

            }
            return mDic_panelPath;
        }
    }

    //用于存储管理所有面板的对象
    private Dictionary<PanelType, BasePanel> mDic_panel;
    //记录UI面板的栈结构
    private Stack<BasePanel> mPanelStack;
    //获取该栈结构
    public Stack<BasePanel> GetPanelStakc {
        // Created lazily; PushPanel reads this property before pushing onto mPanelStack directly,
        // which is what ensures the field is set by then.
        get { 
            if(mPanelStack == null)
            {
                mPanelStack = new Stack<BasePanel>();
            }
            return mPanelStack;
        }
    }
    /*
    添加入栈的方法
    在进入下一个界面的时候需要失活上一个界面的状态
    */
    public void PushPanel(PanelType type)
    {
        BasePanel panel = GetPanel(type);
        //判断栈里面是否有界面存在
        if(GetPanelStakc.Count > 0)
        {
            BasePanel topPanel = GetPanelStakc.Peek();
            //如果入栈的界面和栈顶的界面一致，直接return;
            if(panel == topPanel)
            {
                return;
            }
            // The covered screen is hidden but stays in the stack, ready to be resumed by
            // PopPanel.
            topPanel.OnPause();
        }
        panel.OnEnter();
        
        Debug.Log("进入面板:" + panel.transform.name);
        mPanelStack.Push(panel);
    }
    /// <summary>
    /// Overlay variant: with isHidePeek false the screen beneath stays visible and the new one is
    /// moved with SettingLast; unlike the one-argument overload, it does not check whether the
    /// screen is already on top.
    /// </summary>
    public void PushPanel(PanelType type,bool isHidePeek)
    {
        if(GetPanelStakc.Count > 0)
        {
            BasePanel topPanel = GetPanelStakc.Peek();
            if (isHidePeek)
            {
                topPanel.OnPause();
            }
        }
        BasePanel panel = GetPanel(type);
        panel.OnEnter();
        
        Debug.Log("进入面板:" + panel.transform.name);
        if (!isHidePeek)
        {
            panel.transform.SettingLast();
        }
        mPanelStack.Push(panel);
    }
    /*
    出栈方法:
    界面退出我们需要保存当前的状态，然后去加载上一个界面状态
    */
    public void PopPanel()
    {
        // Popping an empty stack is a no-op.
        if(GetPanelStakc.Count == 0)
        {
            return;
        }
        BasePanel topPanel = GetPanelStakc.Pop();
        // OnExit hides the screen and saves progress; the instance stays cached in mDic_panel for
        // reuse by later pushes.
        topPanel.OnExit();
        Debug.Log("退出面板:" + topPanel.transform.name);
        if(GetPanelStakc.Count > 0)
        {
            BasePanel topPanel2 = GetPanelStakc.Peek();
            // The screen now on top is shown again through OnSume.
            topPanel2.OnSume();
            Debug.Log("恢复面板:" + topPanel2.transform.name);
        }
    }
    /// <summary>
    /// 得到栈顶界面
    /// </summary>
    public BasePanel GetPeekPanel()
    {
        // Returns null when no screen is open.
        BasePanel peekPanel = null;
        if (GetPanelStakc.Count>0)
        {
             peekPanel = GetPanelStakc.Peek();
        }
        return peekPanel;
    }
    //加载面板的方法
    public BasePanel GetBasePanel(PanelType type)
    {
        // Gives callers the cached or newly loaded instance without pushing it or showing it.
        return GetPanel(type);
    }
    /// <summary>
    /// Cache first, then load: the first request for MapPanel loads UIPanel/MapPanel, instantiates
    /// it under mCanvas and stores its BasePanel; later requests return that same instance.
    /// </summary>
    private BasePanel GetPanel(PanelType type)
    {
        if (mDic_panel == null)
        {
            mDic_panel = new Dictionary<PanelType, BasePanel>();
        }
         BasePanel panel = mDic_panel.TryGet(type);
        //如果从字典中没有得到该面板的相关信息
        if (panel == null)
        {
            //加载预设体对象
            string path = mGetDic_PanelPath.TryGet(type);
            if (string.IsNullOrEmpty(path))
            {
                Debug.LogError(string.Format("没有该面板{0}路径", type));
                return null;
            }
            Object panelPrefab = Resources.Load(path);
            GameObject panelObj = (GameObject)Object.Instantiate(panelPrefab);
            //放在mCanvas内部
            panelObj.transform.SetParent(mCanvas, false);
            // The prefab's root must carry a BasePanel component, or a null is cached and
            // returned.
            mDic_panel.Add(type, panelObj.GetComponent<BasePanel>());
            return panelObj.GetComponent<BasePanel>();
        }
        return panel;
    }
    public void DestroyPanel(PanelType type) {

        BasePanel panel = mDic_panel.TryGet(type);
        // Removing the cache entry first means the next GetPanel loads a new copy; the stack
        // itself is not changed here.
        mDic_panel.Remove(type);
        Debug.Log("UI框架_销毁面板:" + type);
        Object.Destroy(panel.gameObject);
    }
}
