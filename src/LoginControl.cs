/*
 * Keeps login and timeout flags in a LoginModel and forwards the GAME_LOGIN event to a single
 * callback that callers assign. Init must run first: it creates the model, and the state getters
 * and setters use it directly, so calling them earlier throws NullReferenceException.
 */
using UnityEngine;
using Engine;
using Engine.Utils;
using Util;
using DG.Tweening;

public class LoginControl : ControlsBase<LoginControl>
{

    public delegate void LoginCallBack();

    public LoginCallBack LoginCallback;

    private LoginModel m_LoginInfo;
    
    private bool m_IsInit = false;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        if (m_IsInit == false)
        {
            
            m_IsInit = true;
            m_LoginInfo = new LoginModel();
            InitEventListener();
        }
    }

    /// <summary>
    /// 初始化事件侦听
    /// </summary>
    public void InitEventListener()
    {
        EventsMgr.Instance.AttachEvent(GAME_EVENT_TYPE.GAME_LOGIN.ToString(), onLogin);
    }

    /// <summary>
    /// 移除事件侦听
    /// </summary>
    public void RemoveEventListener()
    {
        EventsMgr.Instance.DetachEvent(GAME_EVENT_TYPE.GAME_LOGIN.ToString(), onLogin);
    }

    private void onLogin(object data)
    {
        // The callback is optional; when none is assigned the login event is ignored.
        if(LoginCallback!=null)
        {
            LoginCallback();
        }
    }
	
	///登录状态
	public void setLoginState(bool state)
	{
		m_LoginInfo.IsLogin=state;
	}
	
    public bool getLoginState()
    {
        return m_LoginInfo.IsLogin;
    }
	
	///超时状态设置
	public void setTimeOutState(bool state)
	{
		m_LoginInfo.IsTimeOut=state;
	}
	
	public bool getTimeOutState()
    {
        return m_LoginInfo.IsTimeOut;
    }
}
