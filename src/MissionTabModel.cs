/*
 * Activity tasks are grouped by their tab_type into buckets that AddActivityTask makes on first
 * use. GetActivityTasks flattens the buckets into one list in the dictionary's order. Clear
 * empties both the plain tasks and the buckets, so the tab can be refilled.
 */
using System.Collections.Generic;

/// <summary>
/// One mission tab: a plain tab's missions, or an activity's tasks under its own tabs.
/// </summary>
public class MissionTabModel
{
    public int tab_id;
    public bool IsActivityTab;
    public List<MissionModel> Tasks = new List<MissionModel>();
    private readonly Dictionary<int, ActivityTaskTabModel> activityTabs = new Dictionary<int, ActivityTaskTabModel>();

    public ActivityTaskTabModel Get(int tabType)
    {
        ActivityTaskTabModel tab;
        activityTabs.TryGetValue(tabType, out tab);
        return tab;
    }

    /// <summary>
    /// Each call builds a new list, so changing it leaves the buckets as they are.
    /// </summary>
    public List<ActivityTaskModel> GetActivityTasks()
    {
        List<ActivityTaskModel> tasks = new List<ActivityTaskModel>();
        foreach (ActivityTaskTabModel tab in activityTabs.Values)
        {
            tasks.AddRange(tab.Tasks);
        }
        return tasks;
    }

    public void Clear()
    {
        Tasks.Clear();
        activityTabs.Clear();
    }

    public void AddActivityTask(ActivityTaskModel task)
    {
        ActivityTaskTabModel tab = Get(task.tab_type);
        if (tab == null)
        {
            tab = new ActivityTaskTabModel();
            activityTabs[task.tab_type] = tab;
        }
        tab.Tasks.Add(task);
    }
}
