/*
 * Builds a signed JSON POST with BestHTTP and routes the reply. Init wraps the caller's data and
 * action id in an HttpRequestHead and sends it. BestHTTP later calls OnRequestFinished, which
 * parses an HttpResponseHead. On result 0 it passes the action id and data to NetManager. Any
 * other result shows a tip dialog, and a failed login also resets the login state and fires the
 * login event.
 */
using System;
using UnityEngine;
using BestHTTP;

public class HttpClient
{
	[Serializable]
	public class HttpRequestHead
	{
		public int msgId;
		public string sid;
		public int uid;
		public int actionId;
		public string sign;
		public string data;
	}
	
	public class HttpResponseHead
	{
		public int result;
		public int msgId;
		public string errMsg;
		public int actionId;
		public string data;
		public string sign;
	}

	public HttpClient()
    {}
	
	public void Init(string url, string data, int actionId)
	{
		// The callback is bound here, so each reply returns to OnRequestFinished on this instance.
		HTTPRequest request = new HTTPRequest(new Uri(url), HTTPMethods.Post, OnRequestFinished);
		
		HttpRequestHead requestdata = new HttpRequestHead();
		requestdata.sid = "";
		requestdata.actionId = actionId;
		requestdata.data = data;
		// The signature covers only the data field with a fixed suffix appended. msgId and uid are
		// never set, so they serialize as 0.
		requestdata.sign = EncryptionAlgorithm.UserMd5 (requestdata.data + "YOUR_SIGN_SECRET");
		String jsonStr = JsonUtility.ToJson(requestdata);
		request.RawData = System.Text.Encoding.UTF8.GetBytes(jsonStr);
		request.AddHeader("Content-type", "application/json; charset=utf-8");
		request.SetHeader ("Accept", "application/json");
		request.Send();
	}
	
	private void OnRequestFinished(HTTPRequest request, HTTPResponse response)
	{
		#region OnRequestFinished
		if(response != null)
		{
			// Only 200 and 400 bodies are parsed. A null response or any other status code ends
			// silently.
			if(response.StatusCode == 400 || response.StatusCode == 200)
			{
				// The try also wraps the dispatch call, so an exception thrown inside a handler is
				// logged the same way as a parse failure.
				try
				{
					HttpResponseHead responseHead = JsonUtility.FromJson<HttpResponseHead>(response.DataAsText);
					if(responseHead.result == 0)
					{
						Net.NetManager.Instance.DispatchHttpProto(responseHead.actionId, responseHead.data);
					}
					else if(responseHead.actionId == (int)vmessllage.Mtype.MSG_LOGIN_REQUEST)
					{
						ControlsBase<PopDialogControl>.Instance.popTipsDialog("当前无法登录该帐号", null ,null );
						ControlsBase<LoginControl>.Instance.setLoginState(false);
						Engine.EventsMgr.Instance.TriggerEvent(GAME_EVENT_TYPE.GAME_LOGIN.ToString(), null);
					}
					else
					{
						ControlsBase<PopDialogControl>.Instance.popTipsDialog("code:" + responseHead.result + "," + responseHead.errMsg, null ,null );
					}
				}
				catch (Exception)
				{
					Debug.LogError("接收error");
				}
			}
		}
		#endregion
	}
}
