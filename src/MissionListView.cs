using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// The missions by tab (MissionTabDataModel): a plain tab's missions with their progress, or an
/// activity's tasks. A finished one is claimed with its row's button (Task/CompletedTask);
/// GetAllBtn claims every finished one of the tab (Task/BatchCompletedTask, or
/// Task/BatchCompletedTaskAct for an activity). The rewards show in BatchRewardListView.
/// </summary>
public class MissionListView : ViewController
{
    public ListRowCell TabRow;
    public ListRowCell TaskRow;
    public Button GetAllBtn;

    private readonly List<ListRowCell> mTabRows = new List<ListRowCell>();
    private readonly List<ListRowCell> mTaskRows = new List<ListRowCell>();
    private List<MissionTabModel> mTabs = new List<MissionTabModel>();
    private int mTabId = -1;
    private readonly List<string> mTaskIds = new List<string>();

    public override AidViewType MyAidType
    {
        get { return AidViewType.Top; }
    }

    protected override void Awake()
    {
        base.Awake();
        GetAllBtn.onClick.AddListener(OnGetAllClick);
    }

    /// <summary>
    /// One tab per tab the missions came in, in id order (the one shown has no button); the tab
    /// shown stays chosen if it is still there, else the first.
    /// </summary>
    public void CreateTabControl()
    {
        mTabs = ModelMgr.GetInstance().GetModel<MissionTabDataModel>().GetAllTaskTabs();
        mTabs.Sort((a, b) => a.tab_id.CompareTo(b.tab_id));
        ListRowCell.Show(TabRow, mTabRows, mTabs.Count, OnTabClick);
        if (CurrentTab == null)
        {
            mTabId = mTabs.Count > 0 ? mTabs[0].tab_id : -1;
        }
    }

    private MissionTabModel CurrentTab
    {
        get { return mTabs.Find(t => t.tab_id == mTabId); }
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        for (int i = 0; i < mTabs.Count; i++)
        {
            mTabRows[i].Set(mTabs[i].tab_id.ToString(), string.Empty, mTabs[i].tab_id != mTabId);
        }
        MissionTabModel tab = CurrentTab;
        mTaskIds.Clear();
        List<string> titles = new List<string>();
        List<string> infos = new List<string>();
        List<bool> finished = new List<bool>();
        if (tab != null && tab.IsActivityTab)
        {
            foreach (ActivityTaskModel task in tab.GetActivityTasks())
            {
                mTaskIds.Add(task.task_id.ToString());
                titles.Add(task.Config != null ? task.Config.title : task.task_id.ToString());
                infos.Add(task.Config != null ? RewardText(task.Config.Reward) : string.Empty);
                finished.Add(task.finish);
            }
        }
        else if (tab != null)
        {
            foreach (MissionModel task in tab.Tasks)
            {
                mTaskIds.Add(task.id);
                titles.Add(task.id);
                infos.Add(Progress(task) + (task.Config != null ? " | " + RewardText(task.Config.Reward) : string.Empty));
                finished.Add(task.finish);
            }
        }
        ListRowCell.Show(TaskRow, mTaskRows, mTaskIds.Count, OnTaskClick);
        for (int i = 0; i < mTaskIds.Count; i++)
        {
            mTaskRows[i].Set(titles[i], infos[i], finished[i]);
        }
        GetAllBtn.gameObject.SetActiveEx(finished.Contains(true));
    }

    /// <summary>
    /// Each goal as done/needed, e.g. "3/5 1/1".
    /// </summary>
    private static string Progress(MissionModel task)
    {
        List<string> parts = new List<string>();
        for (int i = 0; task.total != null && i < task.total.Length; i++)
        {
            int done = task.schedule != null && i < task.schedule.Length ? task.schedule[i] : 0;
            parts.Add(done + "/" + task.total[i]);
        }
        return string.Join(" ", parts.ToArray());
    }

    private static string RewardText(Reward reward)
    {
        List<string> parts = new List<string>();
        for (int i = 0; reward != null && i < reward.Count; i++)
        {
            parts.Add(reward[i].GetName() + " x" + reward[i].num);
        }
        return string.Join(", ", parts.ToArray());
    }

    private void OnTabClick(int index)
    {
        mTabId = mTabs[index].tab_id;
        RefreshUI();
    }

    private void OnTaskClick(int index)
    {
        RewardModel.ResetData();
        MissionRequest.CompletedTask(mTaskIds[index]);
    }

    private void OnGetAllClick()
    {
        MissionTabModel tab = CurrentTab;
        if (tab == null)
        {
            return;
        }
        RewardModel.ResetData();
        if (tab.IsActivityTab)
        {
            List<ActivityTaskModel> tasks = tab.GetActivityTasks();
            MissionRequest.BatchCompletedTaskAct(tab.tab_id, tasks.Count > 0 ? tasks[0].tab_type : 0);
        }
        else
        {
            MissionRequest.BatchCompletedTask(tab.tab_id);
        }
    }

    /// <summary>
    /// After a claim every tab is asked again: a claim can finish missions of other tabs (a level,
    /// a count of missions claimed).
    /// </summary>
    private void Reload()
    {
        BatchRewardListView.ShowPending();
        MissionRequest.GetTaskList(() =>
        {
            CreateTabControl();
            RefreshUI();
        });
    }

    void __Task_CompletedTask()
    {
        Reload();
    }

    void __Task_BatchCompletedTask()
    {
        Reload();
    }

    void __Task_BatchCompletedTaskAct()
    {
        Reload();
    }
}
