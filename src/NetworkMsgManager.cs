/*
 * Queues outgoing requests and incoming responses and works through them on even frames, while
 * ticking the net layer every frame. sendMsg sorts requests into a socket queue or an HTTP queue,
 * and each response goes to the handler registered for its action id. A repeating heartbeat loop
 * runs only when m_sceneInd is 1. It advances the beat index every other tick, relies on HeartRec
 * to refill m_LiftNum, and calls ReConnect when that count is zero. ReConnect clears all queues
 * and sets m_IsReconnect until Reset restores the counters. Instance finds the scene object lazily
 * and forgets it on destroy.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Net;

public class NetworkMsgManager : MonoBehaviour
{
	
	[HideInInspector]
	public delegate void ParseCommand(ResponseMsgBase msgBase);
	/// <summary>
	/// One handler per action id. A new registration for the same id replaces the old one.
	/// </summary>
	private Dictionary<int,ParseCommand> m_parser = new Dictionary<int,ParseCommand>();
	/// <summary>
	/// Requests whose getType is not 0 are sent over the socket, and only while connected.
	/// </summary>
	private List<RequestMsgBase> m_listSedMsg = new List<RequestMsgBase> ();
	/// <summary>
	/// Requests of type 0 are drained only in frames where the socket is not connected.
	/// </summary>
	private List<RequestMsgBase> m_listHttpSedMsg = new List<RequestMsgBase> ();
	/// <summary>
	/// Responses waiting to be dispatched, oldest first.
	/// </summary>
	private List<ResponseMsgBase> m_listRecMsg = new List<ResponseMsgBase> ();
	
    //自动心跳数
    public int m_LiftNumMax = 5;
    /// <summary>
    /// Liveness count. HeartRec raises it by one up to m_LiftNumMax, and HeartLoop starts a
    /// reconnect once it is zero or below.
    /// </summary>
    public int m_LiftNum = 5;
    /// <summary>
    /// Scene 0 blocks reconnecting, and scene 1 is the only scene where HeartLoop does work.
    /// </summary>
    public int m_sceneInd = 0;

	//重连时间
	public bool m_isLogout = false;
	/// <summary>
	/// Number of HeartLoop ticks a reconnect may run before m_isBackLogin is set.
	/// </summary>
	public long m_ReconnectTimeMax = 20;
	public long m_HeartCount = 0;
	

	//重连参数
	public bool m_IsReconnect = false;
	public long m_ReconnectTime = 0;
	public long m_HeartSendIndex = 0;

    /// <summary>
    /// Read once in Awake, so changing it later does not change the loop rate.
    /// </summary>
    public int m_HeartLoopDis = 1;

    private static NetworkMsgManager myInstance;
	
	//从外部访问管理器的静态成员
	public static NetworkMsgManager Instance  {
		get {
			if(myInstance == null)
			{
				// Returns null if no NetworkMsgManager is in the scene.
				myInstance = FindObjectOfType(typeof(NetworkMsgManager)) as NetworkMsgManager;
			}
			return myInstance;
		}
	}

	void Awake()
    {
        // HeartLoop first runs after 5 seconds and then every m_HeartLoopDis seconds. With 1, it
        // runs once a second.
        InvokeRepeating("HeartLoop", 5, m_HeartLoopDis);
    }

    private void checkInit()
	{
		NetManager.Instance.Init();
        NetManager.Instance.SendConnect();
	}

	void Start () 
	{
	}

	void OnDisable()
	{
		Debug.LogError("NetworkMsgManager OnDisable:");
	}
	
	void OnEnable()
	{
		Debug.LogError("NetworkMsgManager OnEnabled:");
	}


	void OnDestroy()
	{
        NetManager.Instance.OnRemove();
        // Clearing the static makes the next Instance access search the scene again.
        myInstance = null;
    }
	
	void Update()
	{
        NetManager.Instance.OnUpdate();

        // Queue work happens on even frames only, which halves its rate.
        if (Time.frameCount % 2 != 0)
		{
            return;
		}
		int maxCount = 0;

		while(m_listRecMsg.Count > 0)
		{
			++maxCount;
			// maxCount reaches 20 on the twentieth pass and breaks before handling it, so at most
			// 19 messages go per frame. The rest wait for the next even frame.
			if(maxCount >= 20)
			{
				break;
			}
			try
			{
				if(null != m_listRecMsg[0])
					DistributedResponse( m_listRecMsg[0]);
				else
					Debug.LogError("DistributedResponse null");
			}
			catch(Exception)
			{
				// A throwing handler is only logged, and the message is still removed below, so
				// one bad message cannot stall the queue.
				Debug.LogError("DistributedResponse error"+m_listRecMsg[0].getActionId());
			}
			
			m_listRecMsg.RemoveAt(0);
		}
		// The send loops get their own budget of 19.
		maxCount = 0;
		if(NetManager.Instance.IsConnected())
		{
			while(m_listSedMsg.Count > 0)
			{
				++maxCount;
				if(maxCount >= 20)
				{
					break;
				}
				try
				{
					if(null != m_listSedMsg[0])
						ParseRequest(m_listSedMsg[0]);
					else
						Debug.LogError("ParseRequest null");
				}
				catch(Exception)
				{
					Debug.LogError("ParseRequest error"+m_listSedMsg[0].getActionId());
				}
			     m_listSedMsg.RemoveAt(0);
			}
            // Returning here means HTTP requests go out only in frames where the socket is down.
            return;
        }
       
        while (m_listHttpSedMsg.Count > 0)
		{
			++maxCount;
			if(maxCount >= 20)
			{
				break;
			}
            try
            {
				if(null != m_listHttpSedMsg[0])
					ParseRequest(m_listHttpSedMsg[0]);
				else
					Debug.LogError("ParseRequest null");
			}
            catch (Exception)
            {
				Debug.LogError("ParseRequest error"+m_listHttpSedMsg[0].getActionId());
			}
            m_listHttpSedMsg.RemoveAt(0);
        }
          
    }

    public void clear()
	{
		m_listRecMsg.Clear();
		m_listSedMsg.Clear();
		m_listHttpSedMsg.Clear();
	}
	
	//处理消息
    public void DistributedResponse(ResponseMsgBase msgBase)
    {
		// 处理协议
		int actionId = msgBase.getActionId();
		// Action id 110 is dropped before the handler lookup.
		if(actionId == 110)
		{
			return;
		}
		// Ids with no handler are ignored without a log.
		if(m_parser.ContainsKey(actionId))
		{	
			ParseCommand fun = m_parser[actionId];
			
			if(null != fun)
			{
				fun(msgBase);
			}	
		}	
	}

    //消息发送
    public void ParseRequest(RequestMsgBase msgBase)
	{
	    if (null != msgBase) 
		{
            NetManager.Instance.SendMessage(msgBase); 
        }
    }
    
	public void recMsg(int tmpId,object proto)
	{
		Debug.LogError("recMsg:"+tmpId);
		// 创建消息
		ResponseMsgBase msg = null;
	}

    public void sendMsg(RequestMsgBase requestBase)
	{
		Debug.LogError("sendMsg:"+requestBase.getActionId());
		if(requestBase.getType() == 0)//http
		{
			m_listHttpSedMsg.Add(requestBase);
		}
		else
		{
			m_listSedMsg.Add(requestBase);
		}
    }

	
	public bool RegParseFun(ParseCommand parse_fun,int actionId)
	{
		
		if (m_parser.ContainsKey(actionId)) 
		{
			m_parser.Remove(actionId);
		}
		//就算存在也要重新加载一次
		m_parser[actionId] = parse_fun;

        return true;
    }
    
	public void DetachParseFun(int actionId)
	{
		if(m_parser.ContainsKey(actionId))
		{
			m_parser[actionId] = null;
			m_parser.Remove(actionId);
		}
	}
    
    private bool canReconnect()
    {
		bool canRe = false;
		// Reconnect is allowed only outside scene 0 and when the player has not logged out.
		if(m_sceneInd != 0 && !m_isLogout)
		{
			canRe = true;
		}

		return canRe;
	}

    public void ReConnect()
    {
		if(!canReconnect())
		{
			return;
		}

        // Blocks repeated reconnects until Reset clears the flag.
        if(m_IsReconnect)
        {
            return;
        }
        // Queued messages are dropped so nothing from before the reconnect is dispatched or sent.
        clear();
        NetManager.Instance.ReConnect();
		m_IsReconnect = true;
    }

    public void Reset()
	{
		NetManager.Instance.m_isBackLogin = false;
		m_LiftNum = 5;
		m_HeartCount = 0;
		m_HeartSendIndex = 0;
		m_IsReconnect = false;
		m_ReconnectTime = 0;
	}

    public void ConnectTimeOut()
    {
        try
        {
            // Disconnects if the socket is not up, and also if checking the socket throws.
            if(!NetManager.Instance.IsConnected())
            {   
                NetManager.Instance.OnDisConnect();
            }
        }
        catch(Exception)
        {
            NetManager.Instance.OnDisConnect();
        }     
    }

   public void startLogin()
   {
		clear();
		checkInit();
   }

   public void startLoginWeChat(string code)
   {
       checkInit();
   }
    
    private void sendHeart()
    {
		++m_HeartSendIndex;
	}
    
    private void HeartLoop()
    {
        if(m_sceneInd == 1)
        {		
            if(m_IsReconnect)
            {
                ++m_ReconnectTime;
                // After m_ReconnectTimeMax ticks of reconnecting, the count stays at the max and
                // back-login is flagged. This blocks further automatic reconnects.
                if(m_ReconnectTime >= m_ReconnectTimeMax)
                {
                    m_ReconnectTime = m_ReconnectTimeMax;
                    NetManager.Instance.m_isBackLogin = true;
                }
            }

            // The count is checked before it is increased, so beats go on counts 0, 2, 4 and so
            // on. With a 1 s loop, that is every 2 seconds.
            if(m_HeartCount % 2 == 0)
            {
				sendHeart();
			}
			
			++m_HeartCount;
            if (m_LiftNum <= 0 && !NetManager.Instance.m_isBackLogin && !m_IsReconnect)
            {
                ReConnect();
            }
        }
       
    }
	
	private void HeartRec(long index)
	{
		// Only a reply carrying the latest beat index counts, so older replies are ignored.
		if(m_HeartSendIndex == index)
		{
            ++m_LiftNum;
            if(m_LiftNum > m_LiftNumMax)
            {
                m_LiftNum = m_LiftNumMax;
            }

		}
		
	}
	
    
}
