/*
 * The place of the scheduler of the TimeTasks (TimeManager.cs). Nothing adds a task, so there is
 * nothing to run: start() (called by AppInit) does nothing.
 */

public class TimeTaskManager : Util.Singleton<TimeTaskManager>
{
    /// <summary>
    /// 启动计时
    /// </summary>
    public void start()
    {
    }
}
