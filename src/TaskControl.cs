/*
 * Loads TaskDefine rows from the "Task" config into a dictionary keyed by ID, once; later calls
 * return early while the dictionary holds entries.
 */
using DG.Tweening;
using System.Collections.Generic;

public class TaskControl : ControlsBase<TaskControl> {
    public Dictionary<int, TaskDefine> m_dictTaskData = new Dictionary<int, TaskDefine>();

    public void LoadTaskDefine() {
        if (m_dictTaskData.Count > 0) {
            return;
        }
        List<TaskDefine> lvArray = Util.Singleton<ConfigDataManager>.Instance.LoadJson<TaskDefine>("Task");
        for (int i = 0; i < lvArray.Count; i++) {
            m_dictTaskData.Add(lvArray[i].ID, lvArray[i]);
        }
    }
}
