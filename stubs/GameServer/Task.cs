// Stand-in for the game's server: the missions (Task).
using System.Collections.Generic;
using LitJson;

public partial class GameServer
{
    /// <summary>Each account's missions: {task_id, type (tab), refresh_type, finish, schedule: [], total: []}.</summary>
    readonly Dictionary<Account, List<JsonData>> tasks = new Dictionary<Account, List<JsonData>>();

    List<JsonData> Tasks(Account a)
    {
        List<JsonData> list;
        if (!tasks.TryGetValue(a, out list))
        {
            list = new List<JsonData>();
            tasks[a] = list;
        }
        return list;
    }

    /// <summary>{list: [every mission of the account]}.</summary>
    JsonData Task_TaskList(Call c)
    {
        return Obj("list", Arr(Tasks(c.User)));
    }

    /// <summary>tab_type: {list: [the missions of that tab]}.</summary>
    JsonData Task_TaskTabList(Call c)
    {
        return Obj("list", Arr(Tasks(c.User).FindAll(t => Int(t, "type") == c.Int("tab_type"))));
    }
}
