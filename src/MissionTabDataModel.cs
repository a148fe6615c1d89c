using System.Collections.Generic;
using LitJson;

/// <summary>
/// The player's missions by tab: plain tabs keyed by tab type, activity tabs keyed by activity
/// id. Task/TaskList and Task/TaskTabList reply {list: [task entries]}; an entry is {task_id,
/// type (tab type), refresh_type, finish, schedule: [], total: []} (see MissionModel), plus
/// act_id for an activity's task (an activity_task row, type its tab there).
/// </summary>
public class MissionTabDataModel : BaseDataModel
{
    private readonly Dictionary<int, MissionTabModel> tabs = new Dictionary<int, MissionTabModel>();

    internal override void Initialization()
    {
        base.Initialization();
        tabs.Clear();
    }

    public MissionTabModel Get(int id)
    {
        MissionTabModel tab;
        tabs.TryGetValue(id, out tab);
        return tab;
    }

    public List<MissionTabModel> GetAllTaskTabs()
    {
        return new List<MissionTabModel>(tabs.Values);
    }

    /// <summary>
    /// With needInit the reply replaces every tab; otherwise it replaces the tabs it names.
    /// </summary>
    public void UpdateTaskInfos(JsonData reply, bool needInit)
    {
        if (needInit)
        {
            tabs.Clear();
        }
        HashSet<MissionTabModel> refreshed = new HashSet<MissionTabModel>();
        JsonData list = JsonField.Get(reply, "list");
        for (int i = 0; list != null && list.IsArray && i < list.Count; i++)
        {
            JsonData entry = list[i];
            JsonData actId = JsonField.Get(entry, "act_id");
            int tabId = actId != null ? actId.ToInt() : entry["type"].ToInt();
            MissionTabModel tab = Get(tabId);
            if (tab == null)
            {
                tab = new MissionTabModel { tab_id = tabId, IsActivityTab = actId != null };
                tabs[tabId] = tab;
            }
            if (refreshed.Add(tab))
            {
                tab.Clear();
            }
            if (actId != null)
            {
                tab.AddActivityTask(ActivityTaskModel.FromJson(entry));
            }
            else
            {
                tab.Tasks.Add(MissionModel.GetModel(entry));
            }
        }
    }
}
