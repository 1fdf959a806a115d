/*
 * Base for outgoing messages, holding a type, an action id and a data object behind set and get
 * pairs. They start as 0, 0 and null. getData is virtual, so subclasses can reshape the payload.
 */
using UnityEngine;

public class RequestMsgBase
{
	protected int m_Type;
	protected int m_ActionId;
	protected object m_Data;

	public RequestMsgBase()
	{
		m_Type = 0;
		m_ActionId = 0;
		m_Data = null;
	}
	public void setType(int type)
	{
		m_Type = type;
	}
	public int getType()
	{
		return m_Type;
	}
	public void setActionId(int id)
	{
		m_ActionId = id;
	}
	public int getActionId()
	{
		return m_ActionId;
	}
	public void setData(object data)
	{
		m_Data = data;
	}
	public virtual object getData()
	{
		return m_Data;
	}
}
