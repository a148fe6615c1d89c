using System.Collections.Generic;
using LitJson;

/// <summary>
/// An open gacha (a gacha_group row) with its draw actions (gacha_action rows of the group, type
/// 1). Lottery/GetList's reply is the open groups' ids (an array, or an object keyed by them);
/// user_lottery is {action_id: draws used}; trump_gallery the trump ids ever drawn.
/// </summary>
public class LotteryModel
{
    /// <summary>
    /// How a draw is paid (GachaActionConfig.GetCost): with Cost, with Cost0, or not at all.
    /// </summary>
    public enum CostType
    {
        None = 0,
        Faith = 1,
        ItemAndFaith = 2,
    }

    public static List<LotteryModel> LotteryList = new List<LotteryModel>();
    public static Dictionary<int, int> LotteryUsed = new Dictionary<int, int>();
    private static readonly HashSet<int> trumpRecord = new HashSet<int>();

    public GachaGroupConfig Config;
    public List<GachaActionConfig> actions = new List<GachaActionConfig>();

    public static void FromJsonList(JsonData json)
    {
        LotteryList.Clear();
        if (json == null || !(json.IsArray || json.IsObject))
        {
            return;
        }
        List<int> ids = new List<int>();
        if (json.IsArray)
        {
            for (int i = 0; i < json.Count; i++)
            {
                ids.Add(json[i].ToInt());
            }
        }
        else
        {
            foreach (string key in json.Keys)
            {
                ids.Add(int.Parse(key));
            }
        }
        foreach (int id in ids)
        {
            GachaGroupConfig config = ConfigModel<GachaGroupConfig>.Get(id, true);
            if (config == null)
            {
                continue;
            }
            LotteryModel model = new LotteryModel { Config = config };
            foreach (GachaActionConfig action in ConfigModel<GachaActionConfig>.Datas.Values)
            {
                if (action.group_id == id && action.type == 1)
                {
                    model.actions.Add(action);
                }
            }
            model.actions.Sort((a, b) => a.id.CompareTo(b.id));
            LotteryList.Add(model);
        }
        LotteryList.Sort((a, b) => a.Config.sort.CompareTo(b.Config.sort));
    }

    public static void InitUsed(JsonData json)
    {
        LotteryUsed.Clear();
        if (json == null || !json.IsObject)
        {
            return;
        }
        foreach (string key in json.Keys)
        {
            LotteryUsed[int.Parse(key)] = json[key].ToInt();
        }
    }

    public static void InitTrumpRecord(JsonData json)
    {
        trumpRecord.Clear();
        for (int i = 0; json != null && json.IsArray && i < json.Count; i++)
        {
            trumpRecord.Add(json[i].ToInt());
        }
    }

    public static bool HaveRecord(int trumpId)
    {
        return trumpRecord.Contains(trumpId);
    }

    public static void AddRecord(int trumpId)
    {
        trumpRecord.Add(trumpId);
    }
}
