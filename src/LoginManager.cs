/*
 * Thin login front. startLogin and startLoginWeChat forward to NetworkMsgManager, which sets up
 * the net layer and connects. HandleLogin reads only the response's action id.
 */
using UnityEngine;
using Util;
public class LoginManager : Singleton<LoginManager>
{
	public bool m_IsUserLogout = false;

	protected override void Init()
	{
		test();
	}

	public	void RegParseFun()
	{


	}

	public	void DetachParseFun()
	{

	}

	public	void HandleLogin(ResponseMsgBase msgBase)
	{
		msgBase.getActionId();
	}

    public void startLogin()
    {
        NetworkMsgManager.Instance.startLogin();
    }

    public void startLoginWeChat(string code)
    {
        NetworkMsgManager.Instance.startLoginWeChat(code);
    }

    public void Send_GetHallInfo()
    {
    }

    private void	test()
	{

	}
	
}// LoginManager
