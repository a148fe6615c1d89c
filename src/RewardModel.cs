using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// One thing the player just got, and the pending rewards of the last server reply, which the
/// reward dialogs show and ResetData clears.
/// A reply that changes the player's state carries it under "changed": {user_base (as in
/// User/IntoGame), user_role, user_trump, user_memory, user_item (entry lists), reward}; a reward
/// block is {exp, gold, soul, faith, faith_free, friendly, rolecoin, ap: n, item: {id: n},
/// trump: {id: n}, role: {id: n}, skin: {id: n}, memory_id: [ids]}.
/// </summary>
public class RewardModel
{
    public static List<RewardModel> Rewards = new List<RewardModel>();
    public static List<RewardModel> MemoryRewards = new List<RewardModel>();
    public static List<string> Tips = new List<string>();
    public static string NeedWarning;
    public static bool HasTownFriendly;
    public static RewardModel VELDEBEXFriendlyReward;
    public static string friendlyTip;

    private static readonly string[] Currencies = { "exp", "gold", "soul", "faith", "faith_free", "friendly", "rolecoin", "ap" };
    private static readonly string[] Things = { "item", "trump", "role", "skin" };

    public RewardType type;
    public int id;
    public string uuid;
    public int num;

    /// <summary>
    /// Whether the last replies left rewards or tips to show.
    /// </summary>
    public static bool NeedShow
    {
        get { return Rewards.Count > 0 || MemoryRewards.Count > 0 || Tips.Count > 0; }
    }

    public static void ResetData()
    {
        Rewards.Clear();
        MemoryRewards.Clear();
        Tips.Clear();
    }

    public static void LoadResponseData(JsonData reply)
    {
        LoadChangedData(JsonField.Get(reply, "changed"));
    }

    /// <summary>
    /// Applies a changed block to the player's state and adds its rewards to the pending ones.
    /// </summary>
    public static void LoadChangedData(JsonData changed)
    {
        if (changed == null || !changed.IsObject)
        {
            return;
        }
        LoadChangedState(changed);
        ParserRewards(changed);
    }

    /// <summary>
    /// Applies the state part of a changed block (currencies and the user_* entries); Request does
    /// this for every reply before its callback, so applying it again is harmless.
    /// </summary>
    public static void LoadChangedState(JsonData changed)
    {
        if (changed == null || !changed.IsObject)
        {
            return;
        }
        JsonData userBase = JsonField.Get(changed, "user_base");
        if (userBase != null)
        {
            PlayerModel.I.UpdateCommonValues(userBase);
        }
        UserModel<RoleModel, RoleConfig>.UpdateFromJsonList(JsonField.Get(changed, "user_role"), "role_id");
        UserModel<TrumpModel, TrumpConfig>.UpdateFromJsonList(JsonField.Get(changed, "user_trump"), "trump_uuid");
        UserModel<MemoryModel, MemoryConfig>.UpdateFromJsonList(JsonField.Get(changed, "user_memory"), "memory_id");
        UserModel<ItemModel, ItemConfig>.UpdateFromJsonList(JsonField.Get(changed, "user_item"), "item_id");
    }

    /// <summary>
    /// Adds the reply's reward block to the pending rewards; memories also go to MemoryRewards.
    /// </summary>
    public static void ParserRewards(JsonData reply)
    {
        JsonData reward = JsonField.Get(reply, "reward");
        if (reward == null || !reward.IsObject)
        {
            return;
        }
        foreach (string key in Currencies)
        {
            JsonData value = JsonField.Get(reward, key);
            if (value != null && value.ToInt() != 0)
            {
                Add(Rewards, key, 0, value.ToInt());
            }
        }
        foreach (string key in Things)
        {
            JsonData list = JsonField.Get(reward, key);
            if (list == null || !list.IsObject)
            {
                continue;
            }
            foreach (string thing in list.Keys)
            {
                Add(Rewards, key, int.Parse(thing), list[thing].ToInt());
            }
        }
        JsonData memories = JsonField.Get(reward, "memory_id");
        if (memories != null && memories.IsArray)
        {
            for (int i = 0; i < memories.Count; i++)
            {
                Add(MemoryRewards, "memory", memories[i].ToInt(), 1);
            }
        }
    }

    /// <summary>
    /// A mail reply's "tips" (texts about rewards that could not be taken); with no reward to show
    /// the first becomes the warning.
    /// </summary>
    public static void ParseMailTips(JsonData reply)
    {
        JsonData tips = JsonField.Get(reply, "tips");
        if (tips != null && tips.IsArray)
        {
            for (int i = 0; i < tips.Count; i++)
            {
                Tips.Add(tips[i].ToString());
            }
        }
        if (Rewards.Count == 0 && Tips.Count > 0)
        {
            NeedWarning = Tips[0];
        }
    }

    /// <summary>
    /// The town's "friendly" {num, friendly}: friendly points its visitors left since last time.
    /// </summary>
    public static void ParseVELDEBEXFriendly(JsonData town)
    {
        JsonData friendly = JsonField.Get(town, "friendly");
        HasTownFriendly = friendly != null && friendly.IsObject && JsonField.Get(friendly, "friendly") != null;
        if (!HasTownFriendly)
        {
            return;
        }
        int visitors = JsonField.Get(friendly, "num") != null ? friendly["num"].ToInt() : 0;
        VELDEBEXFriendlyReward = new RewardModel { type = RewardType.friendly, num = friendly["friendly"].ToInt() };
        friendlyTip = TextConfig.Tr(10102013, visitors, VELDEBEXFriendlyReward.num);
    }

    private static void Add(List<RewardModel> list, string typeName, int id, int num)
    {
        list.Add(new RewardModel { type = (RewardType)Enum.Parse(typeof(RewardType), typeName == "faith_free" ? "faith" : typeName), id = id, num = num });
    }

    /// <summary>
    /// The same thing as a unit (mat is an item).
    /// </summary>
    private CRUnit ToUnit()
    {
        CRUnit unit = new CRUnit { id = id, num = num };
        unit.type = type == RewardType.mat ? CRUnit.Type.item : (CRUnit.Type)Enum.Parse(typeof(CRUnit.Type), type.ToString());
        if (unit.type != CRUnit.Type.item && unit.type != CRUnit.Type.trump && unit.type != CRUnit.Type.memory
            && unit.type != CRUnit.Type.role && unit.type != CRUnit.Type.skin)
        {
            unit.id = unit.GetItemId();
        }
        return unit;
    }

    public SpriteInfo GetIcon()
    {
        return ToUnit().GetIcon();
    }

    public string GetName()
    {
        return ToUnit().GetName();
    }

    public string GetDescribe()
    {
        return ToUnit().GetDescribe();
    }

    public long GetMax()
    {
        return ToUnit().GetMax();
    }
}
