/*
 * The game's calls for its server (nothing on screen calls them) against the server stand-in
 * on loopback, in this process: login connects the socket, a sent message's reply reaches the parser
 * registered for its action id, an HTTP reply is dispatched through NetManager, and a refused login
 * shows its tip and fires GAME_LOGIN with the login state false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Services;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServerTests
{
    static readonly List<ResponseMsgBase> s_Replies = new List<ResponseMsgBase>();

    static ServerTests()
    {
        GameServer.Handler = (id, data) => id == 1001 ? null : data;
        AppConst.SocketAddress = GameServer.Address;
        AppConst.SocketPort = GameServer.Start();
        new GameObject("NetworkMsgManager").AddComponent<NetworkMsgManager>();
        new GameObject("SecPage");
        ControlsBase<LoginControl>.Instance.Init();
        NetworkMsgManager.Instance.RegParseFun(Received, 1002);
        NetworkMsgManager.Instance.RegParseFun(Received, 1003);
        Util.Singleton<LoginManager>.Instance.startLogin();
        RunUntil(() => Net.NetManager.Instance.IsConnected());
    }

    static void Received(ResponseMsgBase msg)
    {
        s_Replies.Add(msg);
    }

    static void RunUntil(Func<bool> done)
    {
        for (int i = 0; i < 500 && !done(); i++)
        {
            PlayerLoop.RunFrame(0.02f);
            Thread.Sleep(5);
        }
    }

    [Fact]
    public void LoginConnectsAndASocketReplyReachesItsParser()
    {
        Assert.True(Net.NetManager.Instance.IsConnected());
        RequestMsgBase request = new RequestMsgBase();
        request.setType(1);
        request.setActionId(1002);
        request.setData("{\"n\":1}");
        NetworkMsgManager.Instance.sendMsg(request);
        RunUntil(() => s_Replies.Any(r => r.getActionId() == 1002));
        Assert.Equal("{\"n\":1}", s_Replies.Single(r => r.getActionId() == 1002).getData());
    }

    [Fact]
    public void HttpReplyIsDispatchedAndRefusedLoginShowsItsTipAndFiresLogin()
    {
        new HttpClient().Init(GameServer.Url, "{\"n\":2}", 1003);
        RunUntil(() => s_Replies.Any(r => r.getActionId() == 1003));
        Assert.Equal("{\"n\":2}", s_Replies.Single(r => r.getActionId() == 1003).getData());

        bool fired = false;
        ControlsBase<LoginControl>.Instance.setLoginState(true);
        ControlsBase<LoginControl>.Instance.LoginCallback = () => fired = true;
        new HttpClient().Init(GameServer.Url, "{}", 1001);
        Func<bool> tip = () => GameObject.Find("SecPage").GetComponentsInChildren<Text>().Any(t => t.text == "当前无法登录该帐号");
        RunUntil(() => fired);
        Assert.True(tip());
        Assert.False(ControlsBase<LoginControl>.Instance.getLoginState());
    }
}
