/*
 * Keeps the player's running auto quests in a static dictionary keyed by explore_id. Init fills it
 * from server JSON, and SetAutoQuest and CancelAutoQuest change it while also adding or removing
 * the role's auto quest state. AutoQuestCellState is the per-slot view state that the list view
 * builds from these entries.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// UI state for one slot: its lowest unlock level, whether the player has reached that level, its
/// quest if any, and the duration used for the progress bar.
/// </summary>
public class AutoQuestCellState
{
    public AutoQuestModel autoQuest;
    public int Level;
    public bool openState;
    public float timeStep;

    /// <summary>
    /// Level 0 means not yet set, so the first call always takes its level and later calls can only
    /// lower it. Rows with levels 5 then 3 end at 3, and a level 4 player then sees the slot open.
    /// openState uses the player level at the moment of the call.
    /// </summary>
    public void CheckLevel(int level)
    {
        if (level < Level || Level == 0)
        {
            Level = level;
            openState = PlayerModel.I.level >= Level;
        }
    }
}

public class AutoQuestModel
{
    public int explore_id;
    public string role_id;
    public int endtime;
    public int time_index;
    public int cd;
    public static int quest_total_time;
    public static Dictionary<int, AutoQuestModel> AutoQuestDict = new Dictionary<int, AutoQuestModel>();

    public static string LastAutoQuestRoleId = "0";

    /// <summary>
    /// When the JSON is null, all fields keep their previous values.
    /// </summary>
    private void Update(JsonData value)
    {
        if (value == null)
            return;
        
        explore_id = value["explore_id"].ToInt();
        role_id = value["role_id"].ToString();
        endtime = value["endtime"].ToInt();
        time_index = value["time_index"].ToInt();
        cd = value["cd"].ToInt();
    }

    /// <summary>
    /// Replaces every entry with the server list; Dictionary.Add throws if two entries share an
    /// explore_id.
    /// </summary>
    public static void Init(JsonData data, JsonData user_base)
    {
        quest_total_time = user_base["auto_quest_time"].ToInt();
        var values = data.ToArray();

        AutoQuestDict.Clear();
        foreach (var value in values)
        {
            var autoQuest = new AutoQuestModel();
            autoQuest.Update(value);
            AutoQuestDict.Add(autoQuest.explore_id, autoQuest);
        }
    }

    /// <summary>
    /// Keyed by the explore_id argument rather than the parsed one; Add throws if that key is
    /// already present.
    /// </summary>
    public static void SetAutoQuest(int explore_id, JsonData data)
    {
        var autoQuest = new AutoQuestModel();
        autoQuest.Update(data["auto_quest"]);
        AutoQuestDict.Add(explore_id, autoQuest);
        
        RoleStateHelper.AddState(int.Parse(AutoQuestDict[explore_id].role_id), RoleUseFor.AutoQuest);
    }

    public static void CancelAutoQuest(int explore_id)
    {
        // The role id is saved before removal so it can still be read after the entry is gone. An
        // unknown explore_id throws KeyNotFoundException.
        LastAutoQuestRoleId = AutoQuestDict[explore_id].role_id;
        RoleStateHelper.RemoveState(int.Parse(AutoQuestDict[explore_id].role_id));
        AutoQuestDict.Remove(explore_id);
    }

    public static bool RoleInAutoQuest(string role_id)
    {
        foreach (var pair in AutoQuestDict)
        {
            if (pair.Value.role_id == role_id)
            {
                return true;
            }
        }

        return false;
    }

    public static bool CheckQuestMax()
    {
        // The map_explore value of the current level's config row is how many quests may run at
        // once.
        var currUserLvupCfg = ConfigModel<UserLvupConfig>.Get(PlayerModel.I.level);
        var max = currUserLvupCfg.map_explore;
        return AutoQuestDict.Count >= max;
    }

    public static bool HaveCompleted()
    {
        if (AutoQuestDict.Count > 0)
        {
            var serverTime = GameTimeTool.ServerTime();
            foreach (var autoQuest in AutoQuestDict.Values)
            {
                if (autoQuest.endtime <= serverTime)
                {
                    return true;
                }
            }

            return false;
        }
        return false;
    }
}
