/*
 * A timer that compares wall-clock seconds from SystemManager instead of counting frames, so
 * Update must be polled by its owner. In countdown mode, Start arms it and the first Update after
 * the trigger time stops it and fires OnFinished, then onTimerOver with the stored args. In
 * count-up mode Update does nothing and GetElapsedTime reports time since the last reset.
 */
using Engine;
using UnityEngine;

public class TimerManager
{
    bool b_IsTricking = false;
    int m_TimeOffset = 0;//秒
    int m_CurrentTime;
    /// <summary>
    /// Absolute time at which the countdown fires; it is fixed when the timer is built, so time
    /// between construction and Start already counts down.
    /// </summary>
    int m_TriggerTime = 0;
    public EventHandler OnFinished;
    public delegate void EventHandler();
    public OnSpecialEvent onSpecialEvent;
    public delegate void OnSpecialEvent();

    bool bIsCountDown = true;

    public object[] m_Args;
    public OnTimerOver onTimerOver; // 计时结束。
    public delegate void OnTimerOver(params object[] args);

    public TimerManager(int second, bool iscountdown = true)
    {
        m_CurrentTime = SystemManager.GetLocSystemTime();
        m_TimeOffset = second;
        m_TriggerTime = SystemManager.GetLocSystemTime() + m_TimeOffset;
        bIsCountDown = iscountdown;
    }

    public TimerManager(int second, bool iscountdown, params object[] args)
    {
        m_CurrentTime = SystemManager.GetLocSystemTime();
        m_TimeOffset = second;
        m_TriggerTime = SystemManager.GetLocSystemTime() + m_TimeOffset;
        bIsCountDown = iscountdown;
        m_Args = args;
    }


    public void Start()
    {
        b_IsTricking = true;
    }

    public void Update()
    {
        // Count-up timers never fire, and a stopped timer fires nothing.
        if (b_IsTricking != true || bIsCountDown != true)
            return;

        m_CurrentTime = SystemManager.GetLocSystemTime();

        // Strictly greater: built at 100 with 5 seconds, the trigger is 105 and the timer fires at
        // the first Update that reads 106 or later.
        if (m_CurrentTime > m_TriggerTime)
        {
            // Ticking is cleared before the callbacks, so a callback can call Restart or
            // ResetTriggerTime to re-arm without being undone.
            b_IsTricking = false;
            if (OnFinished != null)
            {
                OnFinished();
            }
            if (onTimerOver != null)
            {
                onTimerOver(m_Args);
            }
        }
    }

    public void Stop()
    {
        b_IsTricking = false;
    }
    /// <summary>
    /// The trigger time is not moved, so seconds spent stopped still count toward the countdown.
    /// </summary>
    public void Continue()
    {
        b_IsTricking = true;
    }

    /// <summary>
    /// Re-arms with the same length measured from now, also resetting the count-up base.
    /// </summary>
    public void Restart()
    {
        b_IsTricking = true;
        m_CurrentTime = SystemManager.GetLocSystemTime();
        m_TriggerTime = SystemManager.GetLocSystemTime() + m_TimeOffset;
    }

    public void ResetTriggerTime(int second)
    {
        b_IsTricking = true;
        m_TimeOffset = second;
        m_CurrentTime = SystemManager.GetLocSystemTime();
        m_TriggerTime = SystemManager.GetLocSystemTime() + m_TimeOffset;

    }

    /// <summary>
    /// 是否计时完成
    /// </summary>
    /// <returns></returns>
    public bool IsTimeFinished()
    {
        // The time Update fired at stays past the trigger until Restart or ResetTriggerTime re-arms.
        return m_CurrentTime > m_TriggerTime;
    }
    /// <summary>
    /// 获取已经经过的时间(秒)
    /// </summary>
    /// <returns></returns>
    public int GetElapsedTime()
    {
        if (bIsCountDown)
        {
            if (b_IsTricking)
            {
                // Remaining seconds as of the last Update: trigger 105 and last read 102 give 3.
                return m_TriggerTime - m_CurrentTime;
            }
            else
            {
                return 0;
            }
        }
        else
        {
            // Counts up from the offset: built at 100 with 30, a read at 110 gives 40.
            return (SystemManager.GetLocSystemTime() - m_CurrentTime) + m_TimeOffset;
        }

    }

}
