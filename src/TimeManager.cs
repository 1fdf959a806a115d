/*
 * Describes a timed task: an id, an interval in whole units and the tick at which it is next due.
 * The work is kept as an Action that DoAction runs. TimeTask keeps that Action in a plain field,
 * and nothing here advances NextTick.
 */
using UnityEngine;
using System;

public abstract class AbstractTimeTask
{
    public abstract Action Action
    {
        get;
        set;
    }

    private uint m_uiTimeId;
    public uint TimeId
    {
        get { return m_uiTimeId; }
        set { m_uiTimeId = value; }
    }

    private int m_iInterval;
    public int Interval
    {
        get { return m_iInterval; }
        set { m_iInterval = value; }
    }

    private UInt64 m_ulNextTick;
    public UInt64 NextTick
    {
        get { return m_ulNextTick; }
        set { m_ulNextTick = value; }
    }

    public abstract void DoAction();
}

public class TimeTask : AbstractTimeTask
{
    private Action m_action;

    public override Action Action
    {
        get
        {
            return m_action;
        }
        set
        {
            this.m_action = value;
        }
    }
    
    public override void DoAction()
    {
        // Throws NullReferenceException if Action was never set.
        m_action();
    }
}
