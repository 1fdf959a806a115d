/*
 * Scheduler of the TimeTasks (TimeManager.cs). Ticks are milliseconds of real time since start-up
 * (Time.realtimeSinceStartup), a task's Interval is in milliseconds. start() puts a small runner
 * object in the scene (kept across scene loads) whose Update drives the scheduler once a frame:
 * every task whose NextTick has come runs its action and is due again Interval later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TimeTaskManager : Util.Singleton<TimeTaskManager>
{
    /// <summary>
    /// 计时任务, in the order they were added.
    /// </summary>
    private List<AbstractTimeTask> m_listTask;

    private uint m_uiNextTimeId;

    private TimeTaskRunner m_runner;

    protected override void Init()
    {
        m_listTask = new List<AbstractTimeTask>();
        m_uiNextTimeId = 1;
    }

    /// <summary>
    /// 启动计时: creates the runner once; later calls do nothing while it exists.
    /// </summary>
    public void start()
    {
        if (m_runner != null)
        {
            return;
        }
        GameObject runnerObj = new GameObject("TimeTaskManager");
        UnityEngine.Object.DontDestroyOnLoad(runnerObj);
        m_runner = runnerObj.AddComponent<TimeTaskRunner>();
    }

    /// <summary>
    /// 添加计时任务: action runs every interval milliseconds, the first time interval from now.
    /// Returns the task's TimeId.
    /// </summary>
    public uint AddTimeTask(int interval, Action action)
    {
        TimeTask task = new TimeTask();
        task.TimeId = m_uiNextTimeId++;
        task.Interval = Math.Max(0, interval);
        task.NextTick = CurrentTick + (UInt64)task.Interval;
        task.Action = action;
        m_listTask.Add(task);
        return task.TimeId;
    }

    /// <summary>
    /// 删除计时任务
    /// </summary>
    public void DelTimeTask(uint timeId)
    {
        m_listTask.RemoveAll(task => task.TimeId == timeId);
    }

    private static UInt64 CurrentTick
    {
        get { return (UInt64)(Time.realtimeSinceStartup * 1000.0); }
    }

    /// <summary>
    /// Runs the due tasks. Tasks added while it runs wait for the next frame; a task removed
    /// while it runs is not run.
    /// </summary>
    private void Tick()
    {
        if (m_listTask.Count == 0)
        {
            return;
        }
        UInt64 now = CurrentTick;
        AbstractTimeTask[] tasks = m_listTask.ToArray();
        for (int i = 0; i < tasks.Length; i++)
        {
            AbstractTimeTask task = tasks[i];
            if (task.NextTick > now || !m_listTask.Contains(task))
            {
                continue;
            }
            task.NextTick = now + (UInt64)Math.Max(0, task.Interval);
            try
            {
                task.DoAction();
            }
            catch (Exception e)
            {
                Debug.LogError("TimeTaskManager: task " + task.TimeId + " failed: " + e);
            }
        }
    }

    /// <summary>
    /// The scene object that gives the scheduler its frames.
    /// </summary>
    private class TimeTaskRunner : MonoBehaviour
    {
        void Update()
        {
            Util.Singleton<TimeTaskManager>.Instance.Tick();
        }
    }
}
