// Stand-in for the game's server: the missions (Task).
using System.Collections.Generic;
using LitJson;

public partial class GameServer
{
    public const int TaskNotDone = 32;

    /// <summary>The missions (task rows, and activity_task rows by their activity) each account has claimed; the day the
    /// daily ones (refresh_type 2) were last cleared.</summary>
    class TaskState
    {
        public HashSet<int> Claimed = new HashSet<int>();
        public int Day;
    }

    readonly Dictionary<Account, TaskState> tasks = new Dictionary<Account, TaskState>();

    TaskState Tasks(Account a)
    {
        TaskState s;
        if (!tasks.TryGetValue(a, out s))
        {
            s = new TaskState();
            tasks[a] = s;
        }
        if (s.Day != Now / 86400)
        {
            s.Day = Now / 86400;
            s.Claimed.RemoveWhere(id => Int(Row("task", "task_id", id), "refresh_type") == 2);
        }
        return s;
    }

    /// <summary>Where the account stands on a condition unit {type (ConditionType), values}: user level (20), login
    /// days (40), roles held (8), missions claimed (49); other kinds count 0.</summary>
    int TaskCount(Account a, JsonData unit)
    {
        switch (Int(unit, "type"))
        {
            case 20: return a.Level;
            case 40: return a.LoginDays;
            case 8: return a.Roles.Count;
            case 49: return Tasks(a).Claimed.Count;
            default: return 0;
        }
    }

    /// <summary>A mission entry {task_id, type, refresh_type, finish, schedule, total} (activity tasks add act_id), or
    /// null when claimed or out of its time. finish is 1 when every condition is met.</summary>
    JsonData TaskEntry(Account a, JsonData row, bool act)
    {
        int id = Int(row, "task_id");
        int start = Int(row, "start_time"), end = Int(row, "end_time");
        if (Tasks(a).Claimed.Contains(id) || (act && (start > Now || (end > 0 && end <= Now))))
        {
            return null;
        }
        JsonData schedule = Arr(), total = Arr(), cond = Units(Field(row, "Condition"));
        bool finish = true;
        for (int i = 0; i < cond.Count; i++)
        {
            JsonData values = Field(cond[i], "values");
            int need = values != null && values.Count > 0 ? (int)Num(values[0]) : 0;
            int have = TaskCount(a, cond[i]);
            schedule.Add(have < need ? have : need);
            total.Add(need);
            finish &= have >= need;
        }
        JsonData e = Obj("task_id", id, "type", Int(row, act ? "tab_type" : "type"), "refresh_type", Int(row, "refresh_type"),
            "finish", finish ? 1 : 0, "schedule", schedule, "total", total);
        if (act)
        {
            e["act_id"] = Int(row, "activity_id");
        }
        return e;
    }

    /// <summary>The account's open missions of a tab (a task row's type), or of an activity when tab is an activity id;
    /// every one when tab is 0.</summary>
    List<JsonData> TaskList(Account a, int tab)
    {
        List<JsonData> list = new List<JsonData>();
        foreach (JsonData row in Rows("task"))
        {
            JsonData e = tab == 0 || Int(row, "type") == tab ? TaskEntry(a, row, false) : null;
            if (e != null) list.Add(e);
        }
        foreach (JsonData row in Rows("activity_task"))
        {
            JsonData e = tab == 0 || Int(row, "activity_id") == tab ? TaskEntry(a, row, true) : null;
            if (e != null) list.Add(e);
        }
        return list;
    }

    /// <summary>Finished missions the account has not claimed (the red dot).</summary>
    int TaskDone(Account a)
    {
        return TaskList(a, 0).FindAll(t => Int(t, "finish") == 1).Count;
    }

    /// <summary>{list: [every open mission of the account]}.</summary>
    JsonData Task_TaskList(Call c)
    {
        return Obj("list", Arr(TaskList(c.User, 0)));
    }

    /// <summary>tab_type (a tab, or an activity id): {list: [its open missions]}.</summary>
    JsonData Task_TaskTabList(Call c)
    {
        return Obj("list", Arr(TaskList(c.User, c.Int("tab_type"))));
    }

    /// <summary>task_id: claims a finished mission's Reward: {changed}.</summary>
    JsonData Task_CompletedTask(Call c)
    {
        Account a = c.User;
        JsonData t = TaskList(a, 0).Find(e => Str(e, "task_id") == c["task_id"]);
        if (t == null || Int(t, "finish") == 0)
        {
            throw new GameError(TaskNotDone, "mission not finished");
        }
        return Obj("changed", TaskClaim(a, new List<JsonData> { t }));
    }

    /// <summary>tab_type: claims every finished mission of the tab: {changed}.</summary>
    JsonData Task_BatchCompletedTask(Call c)
    {
        return TaskClaimAll(c.User, c.Int("tab_type"), false);
    }

    /// <summary>act_id, tab_type: claims every finished mission of the activity (of that tab of it): {changed}.</summary>
    JsonData Task_BatchCompletedTaskAct(Call c)
    {
        return TaskClaimAll(c.User, c.Int("act_id"), true, c.Int("tab_type"));
    }

    JsonData TaskClaimAll(Account a, int tab, bool act, int actTab = 0)
    {
        List<JsonData> done = TaskList(a, tab).FindAll(e => Int(e, "finish") == 1 && (e.ContainsKey("act_id") == act)
            && (actTab == 0 || Int(e, "type") == actTab));
        if (done.Count == 0)
        {
            throw new GameError(TaskNotDone, "no finished mission");
        }
        return Obj("changed", TaskClaim(a, done));
    }

    JsonData TaskClaim(Account a, List<JsonData> done)
    {
        JsonData units = Arr();
        foreach (JsonData e in done)
        {
            int id = Int(e, "task_id");
            JsonData row = e.ContainsKey("act_id") ? Row("activity_task", "task_id", id) : Row("task", "task_id", id);
            Tasks(a).Claimed.Add(id);
            JsonData reward = Units(Field(row, "Reward"));
            for (int i = 0; i < reward.Count; i++)
            {
                units.Add(reward[i]);
            }
        }
        return SocialGive(a, units);
    }

    /// <summary>Gives units (exp levels the player up through user_lvup) and returns the changed block.</summary>
    JsonData SocialGive(Account a, JsonData units)
    {
        ShopMark mark = Mark(a);
        JsonData block = Obj();
        ShopGive(a, units, 1, block);
        JsonData lv;
        while ((lv = Row("user_lvup", "level_id", a.Level)) != null && Row("user_lvup", "level_id", a.Level + 1) != null
            && a.Exp >= Num(lv, "exp"))
        {
            a.Exp -= Int(lv, "exp");
            a.Level++;
        }
        return ShopChanged(a, mark, block);
    }
}
