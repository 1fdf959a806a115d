/*
 * Fills one vertical layout with rows for either daily tasks or achievements, and a pair of tab
 * buttons switches between the two. Start wires the close and tab buttons, builds the current tab
 * through CreatList and sets the two claim markers with CheckIsCouldGet; ChangeType repeats the
 * build and the marker update whenever the tab flips. Daily rows are read from DayTask and
 * achievement rows from AchieveTask, and each row's button opens a chain of reward panels whose
 * final callback records the claim and redraws. RefreshView and ClickGetReward form a separate
 * path that rebuilds the same layout from TaskControl definitions and the player's stored task
 * slots, chosen by the current theme.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;
using UnityEngine.Events;
using System.Collections.Generic;

public class TaskView : BasePanel
{
    /// <summary>
    /// Selects which tab CreatList builds and whose marker CheckIsCouldGet hides. It starts true,
    /// so the daily list is shown first, and only ChangeType flips it.
    /// </summary>
    bool IsDayTaskList = true;
    /// <summary>
    /// Achievement rows in creation order. AchieveTaskView maps position 0, 1 and 2 to the
    /// unlock-car, merge-car and ads tasks and every later position to the level task, so the order
    /// of this list decides each row's content.
    /// </summary>
    private List<GameObject> mItemList = new List<GameObject>(4);
    /// <summary>
    /// Marker for the daily tab. It is shown from TaskInfo.CheckDayTask while the achievement tab
    /// is open and hidden while the daily tab is open.
    /// </summary>
    public Transform Point1;
    /// <summary>
    /// Marker for the achievement tab. It is shown from TaskInfo.AchieveTaskView while the daily
    /// tab is open and hidden while the achievement tab is open.
    /// </summary>
    public Transform Point2;
    public Button CloseBtn;
    /// <summary>
    /// Parent of every row built by both tabs and by RefreshView. Each rebuild clears its children
    /// and sets its local y back to 0, so the list starts at the top.
    /// </summary>
    public VerticalLayoutGroup m_Layout;

    public override void OnEnter()
    {
        base.OnEnter();
        SpeedUpView.HideMessAD();
    }

    public override void OnExit()
    {
        base.OnExit();
        // The exit path calls base.OnExit first and then asks UIPanelManager to destroy the
        // TaskView panel type.
        UIPanelManager.Instance.DestroyPanel(PanelType.TaskView);
    }
    // Use This For Initialization
    void Start()
    {
        // Closing goes through UIPanelManager.PopPanel and does not call OnExit here directly.
        CloseBtn.onClick.AddListener(() => { UIPanelManager.Instance.PopPanel(); });
        // The order matters. CreatList builds the daily list because IsDayTaskList starts true.
        // ChangeTaskBtn is called only from here, so each tab button gets its listener once per
        // Start. The markers are set last, once the tab state is known.
        CreatList();
        ChangeTaskBtn();
        CheckIsCouldGet();
    }

    /// <summary>
    /// The marker of the tab being viewed is always hidden. The other tab's marker is shown only
    /// when its check returns true; when the check is false, that marker keeps whatever visibility
    /// it already had. Both checks run on every call, whichever tab is open.
    /// </summary>
    void CheckIsCouldGet()
    {
        bool IsGetDayTask = TaskInfo.CheckDayTask();
        bool IsGetBaseAchieve = TaskInfo.AchieveTaskView();
        if (IsDayTaskList)
        {
            Point1.HideCanvasGroup();
            if (IsGetBaseAchieve) { Point2.ShowCanvasGroup(); }
        }
        else
        {
            Point2.HideCanvasGroup();
            if (IsGetDayTask) { Point1.ShowCanvasGroup(); }
        }
    }
    /// <summary>
    /// Reward icons indexed by reward type minus one, so type 1 uses entry 0 and type 3 uses entry
    /// 2. Daily rows with reward type 2 always take entry 1. The array therefore needs at least as
    /// many entries as the highest reward type in the data.
    /// </summary>
    public Sprite[] RewardIcons;
    /// <summary>
    /// Button backgrounds. Entry 0 is used for a claimable task, and entry 1 for an unfinished or
    /// already claimed one.
    /// </summary>
    public Sprite[] BtnIcons;
    /// <summary>
    /// Status images placed on the button. Entry 0 marks a reached target, whether claimable or
    /// claimed, and entry 1 marks an unfinished task.
    /// </summary>
    public Sprite[] BtnStatueIcons;

    /// <summary>
    /// Rebuilds the layout from TaskControl.m_dictTaskData using the task_item prefab. Under the
    /// 新手主题 theme it lists only unclaimed type-1 tasks, read from TaskState and GetCarCount. Under
    /// any other theme it lists the picked type-2 and type-3 tasks followed by unclaimed type-1
    /// tasks, all read from the Beach fields. ClickGetReward calls it after every claim, so claimed
    /// rows drop out.
    /// </summary>
    public void RefreshView()
    {
        // GetComponentsInChildren returns the layout's own RectTransform and every active one
        // beneath it, including pieces inside rows. Objects named Content are skipped. Destroy
        // only takes effect at the end of the frame, so the array stays valid while the loop
        // destroys rows and their parts.
        foreach (RectTransform item in m_Layout.GetComponentsInChildren<RectTransform>())
        {
            if (item.name != "Content")
            {
                Destroy(item.gameObject);
            }
        }

        //普通模式
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
        {
            // Collects type-1 definitions in the dictionary's enumeration order. A row's position
            // in this list is also the index it reads from TaskState.
            List<TaskDefine> TaskList = new List<TaskDefine>();
            foreach (KeyValuePair<int, TaskDefine> item in ControlsBase<TaskControl>.Instance.m_dictTaskData)
            {
                if (item.Value.type == 1)
                {
                    TaskList.Add(item.Value);
                }

            }

            for (int i = 0; i < TaskList.Count; i++)
            {
                // Copied so each button lambda captures its own value. The loop variable i is one
                // variable shared by every iteration and would read TaskList.Count by the time a
                // button is clicked.
                int index = i;
                // State 1 means claimed, and the row is skipped. ClickGetReward writes
                // TaskState[ID - 1], so the two refer to the same slot only when the type-1 tasks
                // enumerate with IDs 1, 2, 3 and so on, in that order.
                if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TaskState[index] != 1)
                {
                    GameObject TaskItem = GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/New/task_item"));
                    TaskItem.transform.SetParent(m_Layout.transform, false);

                    TaskItem.transform.Find("content").Find("daily").gameObject.SetActive(false);
                    TaskItem.transform.Find("content").GetComponent<Text>().text = ControlsBase<TaskControl>.Instance.m_dictTaskData[TaskList[index].ID].content;
                    // The condition is split on '-'. Field 1 is a car type id and field 2 is the
                    // target count. For example, fields 1 and 2 of 3 and 5 give typeid 3 and
                    // carNum 5, and progress then reads GetCarCount[2].
                    string[] con = ControlsBase<TaskControl>.Instance.m_dictTaskData[TaskList[index].ID].condition.Split(new char[] { '-' });

                    int carNum = int.Parse(con[2]);
                    int typeid = int.Parse(con[1]);
                    // The count is cast to float before dividing, so 2 of 5 fills 0.4 instead of
                    // the integer result 0.
                    TaskItem.transform.Find("progress").Find("fill").GetComponent<Image>().fillAmount = (float)ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetCarCount[typeid - 1] / carNum;
                    TaskItem.transform.Find("progress").Find("Text").GetComponent<Text>().text = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetCarCount[typeid - 1] + "/" + carNum; TaskItem.transform.Find("num").GetComponent<Text>().text = "X" + ControlsBase<TaskControl>.Instance.m_dictTaskData[TaskList[index].ID].reward;
                    // Below the target the claim button is hidden. At or above it, the button
                    // claims this ID through ClickGetReward, which then rebuilds the whole list.
                    if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetCarCount[typeid - 1] < carNum)
                    {
                        TaskItem.transform.Find("get").gameObject.SetActive(false);
                    }
                    else
                    {
                        TaskItem.transform.Find("get").GetComponent<Button>().onClick.AddListener(() => { ClickGetReward(TaskList[index].ID); });
                    }
                }


            }
        }
        else
        {
            //每日任务
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDailyTask[0] != 1)
            {
                // Slot 0 of BeachDailyTask encodes three states. 0 means no task has been picked
                // yet, 1 means the task was claimed, and any other value is the ID of the picked
                // type-2 task.
                if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDailyTask[0] == 0)
                {
                    List<TaskDefine> TaskList = new List<TaskDefine>();
                    foreach (KeyValuePair<int, TaskDefine> item in ControlsBase<TaskControl>.Instance.m_dictTaskData)
                    {
                        if (item.Value.type == 2)
                        {
                            TaskList.Add(item.Value);
                        }
                    }
               
                    // The int overload of Random.Range excludes the upper bound, so with 4
                    // candidates it returns 0 to 3. With no candidates it returns 0 and
                    // TaskList[0] throws, so at least one type-2 definition is required. The pick
                    // is stored in user info, so later refreshes show the same task.
                    int task = UnityEngine.Random.Range(0, TaskList.Count);
                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDailyTask[0] = TaskList[task].ID;
                }
                GameObject giftTask = GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/New/task_item"));
                giftTask.transform.SetParent(m_Layout.transform, false);
                giftTask.transform.Find("content").GetComponent<Text>().text = ControlsBase<TaskControl>.Instance.m_dictTaskData[ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDailyTask[0]].content;
                // Only field 2 of the condition is used here, as the target count of watched ads.
                int watchnum = int.Parse(ControlsBase<TaskControl>.Instance.m_dictTaskData[ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDailyTask[0]].condition.Split(new char[] { '-' })[2]);
                // Both operands are floats, so 3 of 5 fills 0.6. Beach rows write their progress
                // text to the schedule child, while beginner rows write to Text.
                giftTask.transform.Find("progress").Find("fill").GetComponent<Image>().fillAmount = (float)ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTodayWatchAd / (float)watchnum;
                giftTask.transform.Find("progress").Find("schedule").GetComponent<Text>().text = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTodayWatchAd + "/" + watchnum;
                giftTask.transform.Find("num").GetComponent<Text>().text = "X" + ControlsBase<TaskControl>.Instance.m_dictTaskData[ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDailyTask[0]].reward;
                if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTodayWatchAd < watchnum)
                {
                    giftTask.transform.Find("get").gameObject.SetActive(false);
                }
                else
                {
                    // The lambda reads BeachDailyTask[0] when the button is clicked, not when the
                    // row is built.
                    giftTask.transform.Find("get").GetComponent<Button>().onClick.AddListener(() => { ClickGetReward(ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDailyTask[0]); });
                }
            }

            //合并任务
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDailyTask[1] != 1)
            {
                // Slot 1 uses the same encoding as slot 0: 0 means none picked, 1 means claimed,
                // and any other value is the ID of a picked type-3 task.
                if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDailyTask[1] == 0)
                {
                    List<TaskDefine> TaskList = new List<TaskDefine>();
                    foreach (KeyValuePair<int, TaskDefine> item in ControlsBase<TaskControl>.Instance.m_dictTaskData)
                    {
                        if (item.Value.type == 3)
                        {
                            TaskList.Add(item.Value);
                        }
                    }

                    int task = UnityEngine.Random.Range(0, TaskList.Count);
                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDailyTask[1] = TaskList[task].ID;
                }
                GameObject MergeCarTask = GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/New/task_item"));
                MergeCarTask.transform.SetParent(m_Layout.transform, false);
                MergeCarTask.transform.Find("content").GetComponent<Text>().text = ControlsBase<TaskControl>.Instance.m_dictTaskData[ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDailyTask[1]].content;
                int mergenum = int.Parse(ControlsBase<TaskControl>.Instance.m_dictTaskData[ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDailyTask[1]].condition.Split(new char[] { '-' })[2]);
                MergeCarTask.transform.Find("progress").Find("fill").GetComponent<Image>().fillAmount = (float)ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTodayMergeCar / (float)mergenum;
                MergeCarTask.transform.Find("progress").Find("schedule").GetComponent<Text>().text = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTodayMergeCar + "/" + mergenum;
                // Only this merge row replaces the reward icon, using the gold icon. This matches
                // ClickGetReward, which pays type-3 tasks in gold.
                MergeCarTask.transform.Find("reward").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/new/icon_gain_gold");
                MergeCarTask.transform.Find("num").GetComponent<Text>().text = "X" + ControlsBase<TaskControl>.Instance.m_dictTaskData[ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDailyTask[1]].reward;
                if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTodayMergeCar < mergenum)
                {
                    MergeCarTask.transform.Find("get").gameObject.SetActive(false);
                }
                else
                {
                    // As in the ad row, the task ID is read from slot 1 at click time.
                    MergeCarTask.transform.Find("get").GetComponent<Button>().onClick.AddListener(() => { ClickGetReward(ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDailyTask[1]); });
                }
            }

            //主线任务
            List<TaskDefine> TaskList1 = new List<TaskDefine>();
            // Main tasks for the non-beginner theme follow the same rules as the beginner list,
            // but read BeachTaskState and BeachGetCarCount.
            foreach (KeyValuePair<int, TaskDefine> item in ControlsBase<TaskControl>.Instance.m_dictTaskData)
            {
                if (item.Value.type == 1)
                {
                    TaskList1.Add(item.Value);
                }

            }

            for (int i = 0; i < TaskList1.Count; i++)
            {
                // Copied for the same closure reason as the beginner loop, since the claim lambda
                // below uses TaskList1[index].
                int index = i;
                // The list position is used as the BeachTaskState index. ClickGetReward writes
                // BeachTaskState[ID - 1], so the ordering rule of the beginner list applies here
                // too.
                if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTaskState[index] != 1)
                {
                    GameObject TaskItem = GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/New/task_item"));
                    TaskItem.transform.SetParent(m_Layout.transform, false);

                    TaskItem.transform.Find("content").Find("daily").gameObject.SetActive(false);
                    TaskItem.transform.Find("content").GetComponent<Text>().text = ControlsBase<TaskControl>.Instance.m_dictTaskData[TaskList1[index].ID].content;
                    string[] con = ControlsBase<TaskControl>.Instance.m_dictTaskData[TaskList1[index].ID].condition.Split(new char[] { '-' });

                    int carNum = int.Parse(con[2]);
                    int typeid = int.Parse(con[1]);
                    TaskItem.transform.Find("progress").Find("fill").GetComponent<Image>().fillAmount = (float)ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGetCarCount[typeid - 1] / carNum;
                    TaskItem.transform.Find("progress").Find("schedule").GetComponent<Text>().text = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGetCarCount[typeid - 1] + "/" + carNum; 
                    TaskItem.transform.Find("num").GetComponent<Text>().text = "X" + ControlsBase<TaskControl>.Instance.m_dictTaskData[TaskList1[index].ID].reward;
                    // Example: BeachGetCarCount[typeid - 1] of 4 against carNum 5 hides the claim
                    // button; 5 or more wires it to ClickGetReward.
                    if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGetCarCount[typeid - 1] < carNum)
                    {
                        TaskItem.transform.Find("get").gameObject.SetActive(false);
                    }
                    else
                    {
                        TaskItem.transform.Find("get").GetComponent<Button>().onClick.AddListener(() => { ClickGetReward(TaskList1[index].ID); });
                    }
                }


            }
        }

        // Moves the layout back to y 0 after the rebuild so the list shows from its top row.
        m_Layout.transform.localPosition = new Vector3(m_Layout.transform.localPosition.x, 0);
    }

    /// <summary>
    /// Pays the reward for task ID ind. The theme chooses between TaskState/DailyTask and
    /// BeachTaskState/BeachDailyTask, and the task type chooses the slot. Types 1 and 2 pay
    /// diamonds and type 3 pays gold, each shown in the ShowReward dialog. Any other type only
    /// plays the sound and vibration and redraws.
    /// </summary>
    public void ClickGetReward(int ind)
    {
        AudioManager.PlayEffectAudio("lvup", false);
        ViewBase<GameView>.Instance.Vibration();
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == (int)ThemeObject.新手主题)
        {
            if (ControlsBase<TaskControl>.Instance.m_dictTaskData[ind].type == 1)
            {

                // Type-1 claims are stored at ID minus one, so task ID 4 marks slot 3.
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TaskState[ind - 1] = 1;
                ControlsBase<UserBaseInfoControl>.Instance.addDiamond(ControlsBase<TaskControl>.Instance.m_dictTaskData[ind].reward);

                // The dialog's reward image gets the diamond sprite. Its scale is reset to one
                // before SetNativeSize, so the sprite shows at its own pixel size.
                GameObject window = ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/New/ShowReward");
                window.transform.Find("background/reward").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/new/icon_diamond_02");
                window.transform.Find("background/reward").localScale = Vector3.one;
                window.transform.Find("background/reward").GetComponent<Image>().SetNativeSize();
                window.transform.Find("background/num").GetComponent<Text>().text = "X" + ControlsBase<TaskControl>.Instance.m_dictTaskData[ind].reward;
            }
            else if (ControlsBase<TaskControl>.Instance.m_dictTaskData[ind].type == 2)
            {
                // Writing 1 uses the claimed value of the daily-slot encoding.
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.DailyTask[0] = 1;
                ControlsBase<UserBaseInfoControl>.Instance.addDiamond(ControlsBase<TaskControl>.Instance.m_dictTaskData[ind].reward);

                GameObject window = ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/New/ShowReward");
                window.transform.Find("background/reward").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/new/icon_diamond_02");
                window.transform.Find("background/reward").localScale = Vector3.one;
                window.transform.Find("background/reward").GetComponent<Image>().SetNativeSize();
                window.transform.Find("background/num").GetComponent<Text>().text = "X" + ControlsBase<TaskControl>.Instance.m_dictTaskData[ind].reward;
            }
            else if (ControlsBase<TaskControl>.Instance.m_dictTaskData[ind].type == 3)
            {
                // Type 3 pays gold. The dialog text is formatted through GoldConversion and not
                // prefixed with "X".
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.DailyTask[1] = 1;
                GameObject window = ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/New/ShowReward");
                window.transform.Find("background/reward").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/new/icon_gain_gold");
                window.transform.Find("background/reward").GetComponent<Image>().SetNativeSize();
                window.transform.Find("background/num").GetComponent<Text>().text = ViewBase<GameView>.Instance.GoldConversion(ControlsBase<TaskControl>.Instance.m_dictTaskData[ind].reward);
                ControlsBase<UserBaseInfoControl>.Instance.addGold(ControlsBase<TaskControl>.Instance.m_dictTaskData[ind].reward);
            }
        }
        else
        {
            if (ControlsBase<TaskControl>.Instance.m_dictTaskData[ind].type == 1)
            {
                // This is the Beach counterpart of the type-1 branch. RefreshView skips this index
                // once it holds 1.
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTaskState[ind - 1] = 1;
                ControlsBase<UserBaseInfoControl>.Instance.addDiamond(ControlsBase<TaskControl>.Instance.m_dictTaskData[ind].reward);

                GameObject window = ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/New/ShowReward");
                window.transform.Find("background/reward").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/new/icon_diamond_02");
                window.transform.Find("background/reward").localScale = Vector3.one;
                window.transform.Find("background/reward").GetComponent<Image>().SetNativeSize();
                window.transform.Find("background/num").GetComponent<Text>().text = "X" + ControlsBase<TaskControl>.Instance.m_dictTaskData[ind].reward;
            }
            else if (ControlsBase<TaskControl>.Instance.m_dictTaskData[ind].type == 2)
            {
                // Setting the slot to 1 marks the picked ad task as claimed, and RefreshView stops
                // building its row.
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDailyTask[0] = 1;
                ControlsBase<UserBaseInfoControl>.Instance.addDiamond(ControlsBase<TaskControl>.Instance.m_dictTaskData[ind].reward);

                GameObject window = ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/New/ShowReward");
                window.transform.Find("background/reward").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/new/icon_diamond_02");
                window.transform.Find("background/reward").localScale = Vector3.one;
                window.transform.Find("background/reward").GetComponent<Image>().SetNativeSize();
                window.transform.Find("background/num").GetComponent<Text>().text = "X" + ControlsBase<TaskControl>.Instance.m_dictTaskData[ind].reward;
            }
            else if (ControlsBase<TaskControl>.Instance.m_dictTaskData[ind].type == 3)
            {
                // Marks the picked merge task as claimed. Gold is added after the dialog text is
                // set.
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDailyTask[1] = 1;

                GameObject window = ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/New/ShowReward");
                window.transform.Find("background/reward").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/new/icon_gain_gold");
                window.transform.Find("background/reward").GetComponent<Image>().SetNativeSize();
                window.transform.Find("background/num").GetComponent<Text>().text = ViewBase<GameView>.Instance.GoldConversion(ControlsBase<TaskControl>.Instance.m_dictTaskData[ind].reward);
                ControlsBase<UserBaseInfoControl>.Instance.addGold(ControlsBase<TaskControl>.Instance.m_dictTaskData[ind].reward);
            }
        }



        // GameView is redrawn first, then this list. The rebuild drops claimed rows because their
        // slots now hold 1.
        ViewBase<GameView>.Instance.RefreshView();

        RefreshView();

    }

    private void ChangeTaskBtn()
    {
        // Each tab button ignores clicks while its own tab is shown, so ChangeType runs only on a
        // real switch. This keeps the flag, the tab visuals and the visible list in step.
        UIExtension.GetButton(transform.Find("background/DayBtn")).onClick.AddListener(() => { if (IsDayTaskList == true) return; ChangeType(); });
        UIExtension.GetButton(transform.Find("background/AchieveBtn")).onClick.AddListener(() => { if (IsDayTaskList == false) return; ChangeType(); });
    }
    private void ChangeType()
    {
        // The flag must flip before CreatList, which reads it. The markers are refreshed
        // afterwards for the new tab.
        IsDayTaskList = !IsDayTaskList;
        CreatList();
        CheckIsCouldGet();
    }

    private void CreatList()
    {
        // The daily branch clears the layout itself before CreatDayTaskList. The achievement
        // branch relies on CreatItem to clear it. In both branches the active tab's inner Image is
        // shown and its own background is made fully transparent, while the other tab's background
        // is white.
        if (IsDayTaskList)
        {
            // The count is taken once. Destroy is deferred to the end of the frame, so GetChild(i)
            // still sees the old children at the same indices, and new rows are appended after
            // them until they go.
            int ChildCount = m_Layout.transform.childCount;
            Transform parentDestroy = m_Layout.transform;
            for (int i = 0; i < ChildCount; i++)
            {
                Destroy(parentDestroy.GetChild(i).gameObject);
            }
            CreatDayTaskList();
            transform.Find("background/DayBtn/Image").ShowCanvasGroup();
            transform.Find("background/AchieveBtn/Image").HideCanvasGroup();
            UIExtension.GetImage(transform.Find("background/DayBtn")).color = new Color(1f, 1f, 1f, 0f);
            UIExtension.GetImage(transform.Find("background/AchieveBtn")).color = Color.white;
        }
        else
        {
            transform.Find("background/DayBtn/Image").HideCanvasGroup();
            transform.Find("background/AchieveBtn/Image").ShowCanvasGroup();
            UIExtension.GetImage(transform.Find("background/DayBtn")).color = Color.white;
            UIExtension.GetImage(transform.Find("background/AchieveBtn")).color = new Color(1f, 1f, 1f, 0f);
            // CreatItem must run first, because AchieveTaskView only fills rows already stored in
            // mItemList.
            CreatItem();
            AchieveTaskView();
        }
        m_Layout.transform.localPosition = new Vector3(m_Layout.transform.localPosition.x, 0);
    }

    #region 成就任务

    /// <summary>
    /// Clears the layout and mItemList, then instantiates one DayTaskItem per entry of
    /// AchieveTask.Instance.GetCountList(). Rows stay empty until AchieveTaskView fills them. The
    /// prefab is loaded with Resources.Load here, not through ResourcesLoad.
    /// </summary>
    private void CreatItem()
    {
        GameObject TaskItem = Resources.Load<GameObject>("Prefab/New/DayTaskItem");
        VerticalLayoutGroup mParent = m_Layout;
        for (int i = 0; i < mParent.transform.childCount; i++)
        {
            Destroy(mParent.transform.GetChild(i).gameObject);
        }
        // Cleared so AchieveTaskView never reaches rows that are being destroyed.
        mItemList.Clear();

        int Count = AchieveTask.Instance.GetCountList().Count;
        for (int i = 0; i < Count; i++)
        {
            GameObject go = Instantiate(TaskItem, mParent.transform, false);
            mItemList.Add(go);
        }
    }

    /// <summary>
    /// Fills each row in mItemList. Position chooses the source: 0 is unlock car, 1 is merge car, 2
    /// is ads, and every later position is the level achievement. A null result hides the row. It
    /// also calls itself from the reward callback to redraw after a claim.
    /// </summary>
    private void AchieveTaskView()
    {
        for (int i = 0; i < mItemList.Count; i++)
        {
            TaskData.TaskInfo mAchieveTaskInfoInfo;
            //设置信息
            if (i == 0)
            {
                mAchieveTaskInfoInfo = AchieveTask.Instance.UnlockCar_GetTargetLV();
            }
            else if (i == 1)
            {
                mAchieveTaskInfoInfo = AchieveTask.Instance.MergeCar_GetTargetLv();
            }
            else if (i == 2)
            {
                mAchieveTaskInfoInfo = AchieveTask.Instance.Ads_GetTargetLv();
            }
            else
            {
                mAchieveTaskInfoInfo = AchieveTask.Instance.AchieveLv_GetTargetLv();
                Debug.Log(mAchieveTaskInfoInfo?.TaskNumber);
            }

            if (mAchieveTaskInfoInfo != null)
            {
                Transform m_Trans = mItemList[i].transform;
                //设置标题
                UIExtension.GetText(m_Trans.Find("Title")).text = mAchieveTaskInfoInfo.Title;
                //设置奖励
                int type1 = mAchieveTaskInfoInfo.RewardType - 1;
                // Reward type 1 to 3 selects RewardIcons entry 0 to 2.
                UIExtension.GetImage(m_Trans.Find("Reward/type")).sprite = RewardIcons[type1];
                UIExtension.GetText(m_Trans.Find("Reward/type/Text")).text = mAchieveTaskInfoInfo.RewardNumber.ToString();
                UIExtension.GetImage(m_Trans.Find("Reward/type")).SetNativeSize();
                // A RewardType2 of 0 means there is no second reward, and its group is hidden.
                if (mAchieveTaskInfoInfo.RewardType2 == 0)
                {
                    m_Trans.Find("Reward/type2").HideCanvasGroup();
                }
                else
                {
                    m_Trans.Find("Reward/type2").ShowCanvasGroup();
                    int type2 = mAchieveTaskInfoInfo.RewardType2 - 1;
                    UIExtension.GetImage(m_Trans.Find("Reward/type2")).sprite = RewardIcons[type2];
                    UIExtension.GetText(m_Trans.Find("Reward/type2/Text")).text = mAchieveTaskInfoInfo.Rewardnumber2.ToString();
                    UIExtension.GetImage(m_Trans.Find("Reward/type2")).SetNativeSize();
                }
                //设置进度与按钮状态
                int scheduleNum = 0;
                // scheduleNum stays 0 when TaskType matches no case, or when a LockCar title
                // contains none of the listed numbers.
                UserInfo uif = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo;
                switch (mAchieveTaskInfoInfo.TaskType)
                {
                    case (int)AchieveTask.TaskType.Ads:
                        scheduleNum = uif.CountAds;
                        break;
                    case (int)AchieveTask.TaskType.MergeCar:
                        scheduleNum = uif.CountMergeCar;
                        break;
                    case (int)AchieveTask.TaskType.Lv:
                        scheduleNum = ControlsBase<UserBaseInfoControl>.Instance.getLv();
                        break;
                    case (int)AchieveTask.TaskType.LockCar:
                        // The car tier is picked by searching the title for a number, checked in
                        // the order listed; "10" must exclude "100", since "100" contains "10".
                        if (mAchieveTaskInfoInfo.Title.Contains("10") && !mAchieveTaskInfoInfo.Title.Contains("100"))
                            scheduleNum = uif.UnlockCar_10;
                        else if (mAchieveTaskInfoInfo.Title.Contains("20"))
                            scheduleNum = uif.UnlockCar_20;
                        else if (mAchieveTaskInfoInfo.Title.Contains("30"))
                            scheduleNum = uif.UnlockCar_30;
                        else if (mAchieveTaskInfoInfo.Title.Contains("40"))
                            scheduleNum = uif.UnlockCar_40;
                        else if (mAchieveTaskInfoInfo.Title.Contains("50"))
                            scheduleNum = uif.UnlockCar_50;
                        else if (mAchieveTaskInfoInfo.Title.Contains("60"))
                            scheduleNum = uif.UnlockCar_60;
                        else if (mAchieveTaskInfoInfo.Title.Contains("70"))
                            scheduleNum = uif.UnlockCar_70;
                        else if (mAchieveTaskInfoInfo.Title.Contains("80"))
                            scheduleNum = uif.UnlockCar_80;
                        else if (mAchieveTaskInfoInfo.Title.Contains("90"))
                            scheduleNum = uif.UnlockCar_90;
                        else if (mAchieveTaskInfoInfo.Title.Contains("100"))
                            scheduleNum = uif.UnlockCar_100;
                        break;
                }
                // Example: scheduleNum 7 against TaskNumber 10 fills 0.7 and shows 7/10.
                UIExtension.GetImage(m_Trans.Find("progress/fill")).fillAmount = (float)scheduleNum / mAchieveTaskInfoInfo.TaskNumber;
                UIExtension.GetText(m_Trans.Find("progress/Text")).text = string.Format("{0}/{1}", scheduleNum, mAchieveTaskInfoInfo.TaskNumber);

                Transform mBtn = m_Trans.Find("Button");
                // 0 means the target is reached and the reward can be claimed; 1 means not yet.
                // The value picks entries from BtnIcons and BtnStatueIcons.
                int btnStatus = scheduleNum >= mAchieveTaskInfoInfo.TaskNumber ? 0 : 1;
                UIExtension.GetImage(mBtn).sprite = BtnIcons[btnStatus];
                if (btnStatus == 0)
                {
                    // Claimable rows move to the top. Rows are processed in order, so the last
                    // claimable one ends up first: if rows 0 and 2 are both claimable, row 2 ends
                    // above row 0.
                    m_Trans.SetAsFirstSibling();
                }
                UIExtension.GetImage(mBtn).SetNativeSize();

                //按钮状态显示
                UIExtension.GetImage(mBtn.Find("Image")).sprite = BtnStatueIcons[btnStatus];
                UIExtension.GetImage(mBtn.Find("Image")).SetNativeSize();
                //按钮监听
                int mIndex = i;
                // btnStatus is shared by this listener and the callbacks. It is set to 1 on the
                // first click so a second tap is ignored while the reward panels are open. The
                // previous draw's listener is removed first, so a redraw leaves one per button.
                UIExtension.GetButton(mBtn).onClick.RemoveAllListeners();
                UIExtension.GetButton(mBtn).onClick.AddListener(() =>
                {
                    if (btnStatus == 1) return;
                    btnStatus = 1;
                    // dele is the last step of every reward chain. On success it advances the
                    // row's achievement stage through mAchievedata, chosen by mIndex just as the
                    // info was chosen above, and then redraws every row. On failure it resets
                    // btnStatus to 0 so the button works again.
                    Action<bool> dele = ((bool isGet) =>
                    {
                        Debug.Log("成就:" + isGet);
                        if (isGet)
                        {
                            if (mIndex == 0)
                            {
                                AchieveTask.Instance.mAchievedata.AddUnlockCar();
                            }
                            else if (mIndex == 1)
                            {
                                AchieveTask.Instance.mAchievedata.Add_MergeCar();
                            }
                            else if (mIndex == 2)
                            {
                                AchieveTask.Instance.mAchievedata.Add_Ads();
                            }
                            else
                            {
                                AchieveTask.Instance.mAchievedata.Add_LvInfo();
                            }
                            Debug.Log(string.Format("奖励内容:\n{0}:{1}\n{2}:{3}", mAchieveTaskInfoInfo.RewardType, mAchieveTaskInfoInfo.RewardNumber, mAchieveTaskInfoInfo.RewardType2, mAchieveTaskInfoInfo.Rewardnumber2));

                            // The redraw replaces the listeners on the same buttons.
                            AchieveTaskView();
                        }
                        else
                        {
                            btnStatus = 0;
                        }
                    });

                    //设置奖励
                    switch (mAchieveTaskInfoInfo.RewardType)
                    {
                        // Coin reward first. When its panel reports success and a second reward
                        // exists, the second reward's panel opens from inside the callback and its
                        // result goes to dele. Otherwise the first result goes straight to dele.
                        case 1:
                            AddCoinPanel.SettingPanel(mAchieveTaskInfoInfo.RewardNumber, 1, PanelType.TaskView, ((bool callback) =>
                            {
                                if (callback && mAchieveTaskInfoInfo.RewardType2 > 0)
                                {
                                    switch (mAchieveTaskInfoInfo.RewardType2)
                                    {
                                        case 1:
                                            AddCoinPanel.SettingPanel(mAchieveTaskInfoInfo.Rewardnumber2, 1, PanelType.TaskView, ((bool callback2) =>
                                            {
                                                dele(callback2);
                                            }), false);
                                            break;
                                        case 2:
                                            ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four, ConvertCoinGetPanel.ShowType.Task, PanelType.TaskView, new ConverCoin.ConverCoinInfo()
                                            {
                                                Describe = "任务奖励",
                                                Data = DateTime.Now.ToString(),
                                                number = mAchieveTaskInfoInfo.Rewardnumber2
                                            }, ((bool callback2) =>
                                            {
                                                dele(callback2);
                                            }), false);
                                            break;
                                        case 3:
                                            AddFlowerPanel.SetInfo(mAchieveTaskInfoInfo.Rewardnumber2, 2, ((bool callback2) =>
                                            {
                                                dele(callback2);
                                            }));
                                            break;
                                    }
                                }
                                else
                                {
                                    dele(callback);
                                }
                            }), false);
                            break;
                        case 2:
                            // Convertible-coin reward first. On success, the second reward's panel
                            // is chained by RewardType2. The default case covers RewardType2 0 and
                            // calls dele(true) at once. A failure calls dele(false), which
                            // releases the button.
                            ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four, ConvertCoinGetPanel.ShowType.Task, PanelType.TaskView, new ConverCoin.ConverCoinInfo()
                            {
                                Describe = "任务奖励",
                                Data = DateTime.Now.ToString(),
                                number = mAchieveTaskInfoInfo.RewardNumber
                            }, ((bool callback) =>
                            {
                                if (callback)
                                {
                                    switch (mAchieveTaskInfoInfo.RewardType2)
                                    {
                                        case 1:
                                            AddCoinPanel.SettingPanel(mAchieveTaskInfoInfo.Rewardnumber2, 2, PanelType.TaskView, ((bool callback2) =>
                                            {
                                                dele(callback2);
                                            }), false);
                                            break;
                                        case 2:
                                            ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four, ConvertCoinGetPanel.ShowType.Task, PanelType.TaskView, new ConverCoin.ConverCoinInfo()
                                            {
                                                Describe = "任务奖励",
                                                Data = DateTime.Now.ToString(),
                                                number = mAchieveTaskInfoInfo.Rewardnumber2
                                            }, ((bool callback2) =>
                                            {
                                                dele(callback2);
                                            }), false);
                                            break;
                                        case 3:
                                            AddFlowerPanel.SetInfo(mAchieveTaskInfoInfo.Rewardnumber2, 2, ((bool callback2) =>
                                            {
                                                dele(callback2);
                                            }));
                                            break;
                                        default:
                                            dele(true);
                                            break;
                                    }
                                }
                                else
                                {
                                    dele(false);
                                }
                            }), false);
                            break;
                        case 3:
                            // A flower reward passes its panel's result directly to dele.
                            AddFlowerPanel.SetInfo(mAchieveTaskInfoInfo.RewardNumber, 2, ((bool callback2) =>
                            {
                                dele(callback2);
                            }));
                            break;
                    }
                });
            }
            else
            {
                // Rows without info are hidden, not destroyed, so mItemList positions stay aligned
                // with their categories.
                mItemList[i].SetActive(false);
            }
        }
    }
    #endregion

    #region 每日任务
    /// <summary>
    /// Builds one DayTaskItem per DayTask entry in dictionary order, each configured by
    /// DayItemSetting. These rows are not added to mItemList. The caller clears the layout first.
    /// </summary>
    private void CreatDayTaskList()
    {
        GameObject TaskItem = Resources.Load<GameObject>("Prefab/New/DayTaskItem");

        foreach (var item in DayTask.Instance.GetmDic_taskInof)
        {
            GameObject go = Instantiate(TaskItem, m_Layout.transform, false);
            DayItemSetting(go.transform, item.Value);
        }
    }

    /// <summary>
    /// Configures one daily row: title, rewards, progress, button state and the click chain. Gold
    /// amounts are recomputed from LvInfo each time the row is built.
    /// </summary>
    private void DayItemSetting(Transform mTrans, DayTask.TaskInfo info)
    {
        UIExtension.GetText(mTrans.Find("Title")).text = info.Title;
        // The click lambda below captures this local variable. Whatever value it holds after the
        // doubling step is what the coin panel receives.
        double RewardtypeGold = LvInfo.Instance.GetTaskCoin();
        if (info.RewardType == 1)
        {
            // IDs 3 and 8 use the base gold and IDs 1 and 5 double it. If GetTaskCoin returns 500,
            // ID 5 shows GoldConversion(1000) and its panel gets 1000, while ID 3 uses 500 for
            // both. Other IDs with reward type 1 keep their stored RewardNumber text, but their
            // panel still gets the base value.
            if (info.ID == 3 || info.ID == 8)
                info.RewardNumber = ViewBase<GameView>.Instance.GoldConversion(RewardtypeGold);
            else if (info.ID == 1 || info.ID == 5)
            {
                RewardtypeGold *= 2;
                info.RewardNumber = ViewBase<GameView>.Instance.GoldConversion(RewardtypeGold);
            }
        }
        // Only reward type 2 replaces the prefab's icon, using RewardIcons[1]. Types 1 and 3 keep
        // the prefab sprite.
        if (info.RewardType == 2)
        {
            UIExtension.GetImage(mTrans.Find("Reward/type")).sprite = RewardIcons[1];
            UIExtension.GetImage(mTrans.Find("Reward/type")).SetNativeSize();
        }
        UIExtension.GetText(mTrans.Find("Reward/type/Text")).text = info.RewardNumber;
        if (info.RewardType2 == 0)
        {
            // The second reward group is removed from the row entirely when there is no second
            // reward.
            mTrans.Find("Reward/type2").DestroyTrans();
        }
        else
        {
            //设置页面
            UIExtension.GetText(mTrans.Find("Reward/type2/Text")).text = info.Rewardnumber2;
        }
        //进度
        int scheduleNum = DayTask.Instance.GetSchedule(info.ID);
        int targetNum = info.TaskNumber;
        // The float divisor keeps the fraction: 1 of 3 fills about 0.33.
        UIExtension.GetImage(mTrans.Find("progress/fill")).fillAmount = scheduleNum / (float)targetNum;
        UIExtension.GetText(mTrans.Find("progress/Text")).text = scheduleNum + "/" + targetNum;
        Transform mBtn = mTrans.Find("Button");
        // There are three outcomes. Reached and claimed gives state 3, which destroys the row.
        // Reached but not claimed gives state 2 and moves the row to the top. Not reached gives
        // state 1 with the button disabled.
        if (scheduleNum >= targetNum)
        {
            if (DayTask.Instance.IsReceiveReward(info.ID))
            {
                Debug.Log("已经领取:" + info.Title);
                ButtonSetting(mBtn, 3);
            }
            else
            {
                Debug.Log("可领取:" + info.Title);
                ButtonSetting(mBtn, 2);
                // The button was found as a direct child of mTrans, so its parent is this row.
                mBtn.parent.SetAsFirstSibling();
            }
        }
        else
        {
            ButtonSetting(mBtn, 1);
        }
        //绑定按钮
        UIExtension.GetButton(mBtn).onClick.AddListener(() =>
        {
            // dele runs only after every reward panel in the chain reports success. It logs the
            // rewards, records the claim with ReceiveReward, and removes the row through
            // ButtonSetting state 3. If any panel reports false, dele is not called and the
            // still-enabled button can be tapped again.
            Action dele = (() =>
            {
                //领取之后的操作
                DayTaskReward(info.RewardType, info.RewardNumber);
                if (info.RewardType2 != 0)
                {
                    DayTaskReward(info.RewardType2, info.Rewardnumber2);
                }
                DayTask.Instance.ReceiveReward(info.ID);
                //提示玩家已经领取
                ButtonSetting(mBtn, 3);
            });
            //设置奖励
            switch (info.RewardType)
            {
                case 1:
                    // The panel gets the numeric RewardtypeGold, not the formatted RewardNumber
                    // text.
                    AddCoinPanel.SettingPanel(RewardtypeGold, 2, PanelType.TaskView, ((bool callback) =>
                    {
                        if (callback)
                        {
                            // A one-second UniRx timer separates the first panel's success from
                            // the second reward. dele also waits for it when there is no second
                            // reward.
                            Observable.Timer(TimeSpan.FromSeconds(1f)).Subscribe(_ =>
                            {
                                if (info.RewardType2 > 0)
                                {
                                    switch (info.RewardType2)
                                    {
                                        case 1:
                                            // Second reward amounts are stored as strings and
                                            // parsed here with TryParseDouble, or TryParseInt for
                                            // flowers.
                                            AddCoinPanel.SettingPanel(info.Rewardnumber2.TryParseDouble(), 2, PanelType.TaskView, ((bool callback2) =>
                                            {
                                                if (callback2)
                                                    dele();
                                            }), false);
                                            break;
                                        case 2:
                                            ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four, ConvertCoinGetPanel.ShowType.Task, PanelType.TaskView, new ConverCoin.ConverCoinInfo()
                                            {
                                                Describe = "任务奖励",
                                                Data = DateTime.Now.ToString(),
                                                number = info.Rewardnumber2.TryParseDouble()
                                            }, ((bool callback2) =>
                                            {
                                                if (callback2)
                                                    dele();
                                            }), false);
                                            break;
                                        case 3:
                                            AddFlowerPanel.SetInfo(info.Rewardnumber2.TryParseInt(), 2, ((bool callback2) =>
                                            {
                                                if (callback2)
                                                    dele();
                                            }));
                                            break;
                                    }
                                }
                                else
                                {
                                    dele();
                                }
                            });
                        }
                    }), false);
                    break;
                case 2:
                    //添加UI
                    ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four, ConvertCoinGetPanel.ShowType.Task, PanelType.TaskView, new ConverCoin.ConverCoinInfo()
                    {
                        Describe = "任务奖励",
                        Data = DateTime.Now.ToString(),
                        number = info.RewardNumber.TryParseDouble()
                    }, ((bool callback) =>
                    {
                        if (callback)
                        {
                            Observable.Timer(TimeSpan.FromSeconds(1f)).Subscribe(_ =>
                            {
                                // The default case covers RewardType2 0 and finishes the claim
                                // with dele right after the timer.
                                switch (info.RewardType2)
                                {
                                    case 1:
                                        AddCoinPanel.SettingPanel(info.Rewardnumber2.TryParseDouble(), 2, PanelType.TaskView, ((bool callback2) =>
                                        {
                                            if (callback2)
                                                dele();

                                        }), false);
                                        break;
                                    case 2:
                                        ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four, ConvertCoinGetPanel.ShowType.Task, PanelType.TaskView, new ConverCoin.ConverCoinInfo()
                                        {
                                            Describe = "任务奖励",
                                            Data = DateTime.Now.ToString(),
                                            number = info.Rewardnumber2.TryParseDouble()
                                        }, ((bool callback2) =>
                                        {
                                            if (callback2)
                                                dele();
                                        }), false);
                                        break;
                                    case 3:
                                        AddFlowerPanel.SetInfo(info.Rewardnumber2.TryParseInt(), 2, ((bool callback2) =>
                                        {
                                            if (callback2)
                                                dele();
                                        }));
                                        break;
                                    default:
                                        dele();
                                        break;
                                }
                            });

                        }
                    }), false);
                    break;
                case 3:
                    // A flower reward calls dele only when its panel reports success.
                    AddFlowerPanel.SetInfo(info.RewardNumber.TryParseInt(), 2, ((bool callback2) =>
                    {
                        if (callback2)
                            dele();
                    }));
                    break;
            }
        });
    }
    /// <summary>
    /// Sets a button by state. State 2 is claimable: the button is enabled with BtnStatueIcons[0]
    /// and BtnIcons[0]. State 1 is unfinished: the button is disabled with entries 1 and 1. Any
    /// other value is treated as claimed: the button is disabled with entries 0 and 1, and the
    /// button's parent row is destroyed. A null transform returns with no change.
    /// </summary>
    private void ButtonSetting(Transform mTrans, int statue)
    {
        if (mTrans == null) return;
        if (statue == 2)//完成
        {
            //当前任务已完成
            UIExtension.GetButton(mTrans).enabled = true;
            UIExtension.GetImage(mTrans.Find("Image")).sprite = BtnStatueIcons[0];
            UIExtension.GetImage(mTrans.Find("Image")).SetNativeSize();
            UIExtension.GetImage(mTrans).sprite = BtnIcons[0];
        }
        else if (statue == 1)//未完成
        {
            // Disabling the Button component blocks clicks while the button's image stays visible.
            UIExtension.GetButton(mTrans).enabled = false;
            //当前任务未完成
            UIExtension.GetImage(mTrans.Find("Image")).sprite = BtnStatueIcons[1];
            UIExtension.GetImage(mTrans.Find("Image")).SetNativeSize();
            UIExtension.GetImage(mTrans).sprite = BtnIcons[1];
        }
        else
        {
            UIExtension.GetButton(mTrans).enabled = false;
            //完成任务并已经领取
            UIExtension.GetImage(mTrans.Find("Image")).sprite = BtnStatueIcons[0];
            UIExtension.GetImage(mTrans.Find("Image")).SetNativeSize();
            UIExtension.GetImage(mTrans).sprite = BtnIcons[1];
            // Destroy is deferred, so DayItemSetting still finishes wiring a row it has just
            // marked as claimed during this frame.
            Destroy(mTrans.parent.gameObject);
        }
    }
    /// <summary>
    /// Only writes a log line with the reward type's label and the amount. It changes no player
    /// state. Types outside 1 to 3 log an empty label.
    /// </summary>
    private void DayTaskReward(int type, string number)
    {
        string s = "";
        switch (type)
        {
            case 1:
                s = "金币";
                break;
            case 2:
                s = "兑换币";
                break;
            case 3:
                s = "玫瑰花";
                break;
        }
        Debug.Log(string.Format("获得{0}{1}个", s, number));
    }

    #endregion
}
