/*
 * Base for incoming messages, holding a type and an action id that both start at 0. The base
 * setData discards its argument and getData returns null, so subclasses must override both.
 */
using UnityEngine;

public class ResponseMsgBase
{
	protected int m_Type;
	protected int m_ActionId;

	public ResponseMsgBase()
	{
		m_Type = 0;
		m_ActionId = 0;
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
		
	public virtual void setData(object obj)
	{
	}
	public virtual object getData()
	{
		return null;
	}
}
