/*
 * Sends the gacha draw requests and turns each draw response into static state that the lottery
 * screens read. Each draw method posts the current action_id and bumps that action's count in
 * LotteryModel.LotteryUsed. It then calls UpdateNewRoles before ParseLotteryResult. That order
 * matters because UpdateNewRoles fills NewRoles and ParseLotteryResult uses it up to flag which
 * drawn trumps came with a role. Results land in the shared static fields LotteryTrumps,
 * LotteryTips, AllLotteryTips and HaveNewRole, so action_id must be set before a draw and each new
 * response overwrites the last one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LitJson;
using UnityEngine;

public class LotteryRequest : Request
{
    public static bool isLottery = false;
    /// <summary>
    /// Filled by ParseLotteryResult with one entry per id in the response's reward.trump array, in
    /// response order, and cleared at the start of each parse.
    /// </summary>
    public static List<TrumpLottery> LotteryTrumps = new List<TrumpLottery>();
    /// <summary>
    /// Role ids granted by the latest draw. UpdateNewRoles fills it and ParseLotteryResult drains
    /// it, removing each id the first time a drawn trump's role_id matches.
    /// </summary>
    private static List<int> NewRoles = new List<int>();
    /// <summary>
    /// True only when the latest response's changed.reward.role held at least one entry. It is
    /// reset to false only after the null and array checks in UpdateNewRoles pass, so an early
    /// return there leaves the previous value.
    /// </summary>
    public static bool HaveNewRole = false;

    /// <summary>
    /// Either the trump tip alone, or the new role names joined by '、' followed by the role tip and
    /// the trump tip.
    /// </summary>
    public static string LotteryTips;

    /// <summary>
    /// UpdateNewRoles fills these formats as follows: RoleTipFormat takes role name, skin name and
    /// first default skill; SkinTipFormat takes skin name, role name and skill; SKillTipFormat
    /// takes skill name and role name.
    /// </summary>
    private static string RoleTipFormat = "#$9ef78164$#{0}({1}、{2})";
    private static string SkinTipFormat = "#$5c0c5b66$#{0}({1}、{2})";
    private static string SKillTipFormat = "#$62b096ab$#{0}({1})";

    /// <summary>
    /// Sent as action_id by all four draw methods and used as the key into
    /// LotteryModel.LotteryUsed, so it must be set before calling them.
    /// </summary>
    public static int action_id;
    public static GachaActionConfig action_config;

    private const string RoleTip = "#$1a01aa6d$#";
    private const string TrumpTip = "#$467faee1$#";
    /// <summary>
    /// Holds one line per granted role, skin and skill, each ending in '\n'. It is null from the
    /// start of UpdateNewRoles until that method finishes, and stays null if the method returns
    /// early.
    /// </summary>
    public static string AllLotteryTips;

    public static void GetMemoryList(Callback cb)
    {
        Post("lottery/GetMemoryList", null, (data) =>
        {
            UserModel<MemoryLotteryModel, MemoryGroupConfig>.UpdateFromJsonObject(data, null);
            cb();
        });
    }

    /// <summary>
    /// Keeps no callback: the response goes only to MemoryLotteryModel.UpdateResult.
    /// </summary>
    public static void LotteryMemory(string actionId, int type)
    {
        PostData data = new PostData();
        data.Add("action_id", actionId);
        data.Add("type", type.ToString());
        Post("lottery/Memory", data, json =>
        {
            MemoryLotteryModel.UpdateResult(json);
        });
    }

    public static void List(Callback cb)
    {
        Post("Lottery/GetList", null, (json) => { LotteryModel.FromJsonList(json); cb(); });
    }

    /// <summary>
    /// Single draw; Get1ByItem, Get10 and Get10ByItem differ only in endpoint. The usage count
    /// grows by one per request, so a ten-draw also adds just 1.
    /// </summary>
    public static void Get1()
    {
        // Set while the request is pending; UpdateNewRoles clears it as its first steps when the
        // response arrives.
        isLottery = true;
        PostData data = new PostData();
        data.Add("action_id", action_id.ToString());
        Post("Lottery/GetOne", data, (JsonData json) =>
        {
            // The first success for an action_id creates the entry at 1, and each later success
            // adds 1.
            if(LotteryModel.LotteryUsed.ContainsKey(action_id))
            {
                LotteryModel.LotteryUsed[action_id]++;
            }else
            {
                LotteryModel.LotteryUsed[action_id] = 1;
            }
            // Must run before ParseLotteryResult so that NewRoles is filled when the trumps are
            // flagged.
            UpdateNewRoles(json);
            ParseLotteryResult(json);
        });
    }

    public static void Get1ByItem()
    {
        isLottery = true;
        PostData data = new PostData();
        data.Add("action_id", action_id.ToString());
        Post("Lottery/GetOneByItem", data, (JsonData json) =>
        {
            if(LotteryModel.LotteryUsed.ContainsKey(action_id))
            {
                LotteryModel.LotteryUsed[action_id]++;
            }else
            {
                LotteryModel.LotteryUsed[action_id] = 1;
            }
            UpdateNewRoles(json);
            ParseLotteryResult(json);
        });
    }

    public static void Get10()
    {
        isLottery = true;
        PostData data = new PostData();
        data.Add("action_id", action_id.ToString());
        Post("Lottery/GetTen", data, (JsonData json) =>
        {
            if (LotteryModel.LotteryUsed.ContainsKey(action_id))
            {
                LotteryModel.LotteryUsed[action_id]++;
            }
            else
            {
                LotteryModel.LotteryUsed[action_id] = 1;
            }
            UpdateNewRoles(json);
            ParseLotteryResult(json);
        });
    }

    public static void Get10ByItem()
    {
        isLottery = true;
        PostData data = new PostData();
        data.Add("action_id", action_id.ToString());
        Post("Lottery/GetTenByItem", data, (JsonData json) =>
        {
            if (LotteryModel.LotteryUsed.ContainsKey(action_id))
            {
                LotteryModel.LotteryUsed[action_id]++;
            }
            else
            {
                LotteryModel.LotteryUsed[action_id] = 1;
            }
            UpdateNewRoles(json);
            ParseLotteryResult(json);
        });
    }

    /// <summary>
    /// Updates owned items from changed.reward.changed.item only when every level of that path
    /// exists and is an object rather than an array. It then rebuilds LotteryTrumps from
    /// reward.trump, which is read without checks and so must be present in the response.
    /// </summary>
    private static void ParseLotteryResult(JsonData data)
    {
        if (data["changed"] != null && !data["changed"].IsArray &&
            data["changed"]["reward"] != null && !data["changed"]["reward"].IsArray &&
            data["changed"]["reward"]["changed"] != null && !data["changed"]["reward"]["changed"].IsArray)
            UserModel<ItemModel, ItemConfig>.UpdateFromJsonList(data["changed"]["reward"]["changed"]["item"], "item_id", null);
        LotteryTrumps.Clear();
        var list = data["reward"]["trump"].ToArray();
        TrumpModel.UpdateTrumpCounts();
        foreach (var trump in list)
        {
            int id = trump.ToInt();
            TrumpLottery item = new TrumpLottery();
            item.config = ConfigModel<TrumpConfig>.Get(id, true);
            LotteryTrumps.Add(item);
            // The record is added here, so an id repeated within one ten-draw is marked new the
            // first time and not new afterwards.
            if (!LotteryModel.HaveRecord(id))
            {
                LotteryModel.AddRecord(id);
                item.isnew = true;
            }
            else
            {
                item.isnew = false;
            }
            // Removing the id means only the first trump of that role in this draw gets haveRole.
            // For example, two trumps of role 5 with NewRoles [5] give true, then false.
            if(NewRoles.Contains(item.config.role_id))
            {
                NewRoles.Remove(item.config.role_id);
                item.haveRole = true;
            }
            else
            {
                item.haveRole = false;
            }
        }
    }

    /// <summary>
    /// Resets all tip and role state, then reads changed.reward.role, lottery_skin and
    /// lottery_skill in that order, appending one formatted line per entry.
    /// </summary>
    public static void UpdateNewRoles(JsonData data)
    {
        AllLotteryTips = null;
        LotteryTips = TrumpTip;
        RoleModel.modelsAdd.Clear();
        NewRoles.Clear();
        isLottery = false;
        // A null response, or a changed or changed.reward that is missing or is an array, stops
        // here. LotteryTips is then the trump tip alone and AllLotteryTips stays null.
        if (data == null)
            return;
        if (data["changed"] == null || data["changed"].IsArray)
            return;
        if (data["changed"]["reward"] == null || data["changed"]["reward"].IsArray)
            return;
        IList<JsonData> list = null;
        StringBuilder builder = new StringBuilder();
        JsonData role = data["changed"]["reward"]["role"];
        HaveNewRole = false;
        string roleName = string.Empty;
        if (role != null)
        {
            list = role.ToArray();
            foreach (var d in list)
            {
                int id = d["role_id"].ToInt();
                NewRoles.Add(id);
                // The role is read from the user's role models by id. The skill text uses
                // defaultSkills[0], so that list must not be empty.
                RoleModel model = UserModel<RoleModel, RoleConfig>.Get(id.ToString());
                string name = model.Config.role_name;
                string skin = model.skin.name;
                string skill = model.defaultSkills[0].GetSkillName();
                string tip = string.Format(RoleTipFormat, name, skin, skill);
                builder.Append(tip).Append('\n');
                // The first role sets roleName and later ones are appended after '、'; roles A then
                // B give "A、B".
                if (HaveNewRole)
                {
                    roleName += "、" + name;
                }
                else
                {
                    HaveNewRole = true;
                    roleName = name;
                }
            }
        }
        if (HaveNewRole)
        {
            LotteryTips = roleName + RoleTip + TrumpTip;
        }
        else
        {
            LotteryTips = TrumpTip;
        }
        // Skin and skill entries are resolved from config tables by id, not from the user's
        // models. They add lines to AllLotteryTips only and never change LotteryTips or
        // HaveNewRole.
        role = data["changed"]["reward"]["lottery_skin"];
        if (role != null)
        {
            list = role.ToArray();
            foreach (var d in list)
            {
                int roleId = d["role_id"].ToInt();
                int skinId = d["skin_id"].ToInt();
                int skillId = d["skill_id"].ToInt();
                RoleConfig roleConfig = ConfigModel<RoleConfig>.Get(roleId, true);
                string roleName1 = roleConfig.role_name;
                string skin = ConfigModel<SkinConfig>.Get(skinId, true).name;
                string skill = ConfigModel<SkillConfig>.Get(skillId, true).skill_name;
                string tip = string.Format(SkinTipFormat, skin, roleName1, skill);
                builder.Append(tip).Append('\n');
            }
        }
        role = data["changed"]["reward"]["lottery_skill"];
        if (role != null)
        {
            list = role.ToArray();
            foreach (var d in list)
            {
                int roleId = d["role_id"].ToInt();
                int skillId = d["skill_id"].ToInt();
                RoleConfig roleConfig = ConfigModel<RoleConfig>.Get(roleId, true);
                string roleName1 = roleConfig.role_name;
                string skill = ConfigModel<SkillConfig>.Get(skillId, true).skill_name;
                string tip = string.Format(SKillTipFormat, skill, roleName1);
                builder.Append(tip).Append('\n');
            }
        }
        AllLotteryTips = builder.ToString();
    }
}
