/*
 * Evaluates unlock conditions and describes them. Each ConditionUnit pairs a ConditionType with
 * integer arguments in values, and their layout depends on the type. CanEnter checks those
 * arguments against the current state of models such as RoleModel, BuildingModel and the activity
 * data models fetched through ModelMgr. Cond handles battle checks: it uses HP ratios for some
 * types and sends the rest back to CanEnter. GetConditionDes turns the arguments into names and
 * passes them to ConditionConfig.Get for the text. Condition is a list of units combined as AND,
 * where an empty list counts as met, and GetViewName picks a view name from the first unit's type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using LitJson;
using DG.Tweening;
using BattleECS;

/// <summary>
/// The type chooses which branch runs in CanEnter, Cond and GetConditionDes. Most branches index
/// values without checking its length, so values must hold as many entries as the type reads,
/// usually an ID in values[0] and a threshold in values[1].
/// </summary>
public class ConditionUnit
{
    public ConditionType type;                      //条件类型
    /// <summary>
    /// In CanEnter, only the collect and world-boss cases check the length of values before
    /// indexing. RoleStoryDone iterates the list, so an empty list passes there.
    /// </summary>
    public List<int> values = new List<int>();      //方法的参数，目前全部为Int类型

    //cache
    static UserModel<RoleModel, RoleConfig>.ListWithCallback cfx;

    #region API
    //是否完成达成条件判定
    public bool CanEnter()
    {
        // Each case queries the models at call time, so the result follows the current player
        // state. Most comparisons use >=, so reaching the threshold exactly counts as met.
        switch (type)
        {
            // Role and skin IDs are stored as ints but are looked up by their string form.
            case ConditionType.Role:
                { return RoleModel.Get(values[0].ToString()) != null; }
            case ConditionType.Skin://需要拥有的皮肤ID
                { return SkinModel.Get(values[0].ToString()) != null; }
            // Counts every role RoleModel knows and treats values[0] as a minimum.
            case ConditionType.RoleNum://需要拥有的副将数量
                { return RoleModel.Count() >= values[0]; }
            // RoleSupLv, RoleEupLv, RoleBupLv and RoleAwakeLv share one layout: values[0] is the
            // role ID and values[1] the minimum level, star, broke or awakeLv. A role that
            // RoleModel.Get cannot find fails. For example, {12, 30} passes when role 12 exists at
            // level 30 or higher.
            case ConditionType.RoleSupLv:
                {
                    RoleModel role = RoleModel.Get(values[0].ToString ());
                    if (role == null)
                    {
                        return false;
                    }
                    return role.level >= values[1]; 
                }
            case ConditionType.RoleEupLv:
                {
                    RoleModel role = RoleModel.Get(values[0].ToString ());
                    if (role == null)
                    {
                        return false;
                    }
                    return role.star >= values[1]; 
                }
            case ConditionType.RoleBupLv:
                {
                    RoleModel role = RoleModel.Get(values[0].ToString ());
                    if (role == null)
                    {
                        return false;
                    }
                    return role.broke >= values[1]; 
                }
            case ConditionType.RoleAwakeLv://副将觉醒判定
                {
                    RoleModel role = RoleModel.Get(values[0].ToString ());
                    if (role == null)
                    {
                        return false;
                    }
                    return role.awakeLv >= values[1];
                }
            // Same layout as the role-level cases above, compared against love. A missing role
            // fails.
            case ConditionType.RoleLove:
                { RoleModel role = RoleModel.Get(values[0].ToString());
                    return (role != null && role.love >= values[1]);
                }
            // Counts the roles in RoleModel.List(false) whose story_line is set and compares the
            // count with values[0]. RoleCompleteNum below does the same with all_story_line.
            case ConditionType.RoleEndingNum:
                {
                    int n = 0;
                    foreach (RoleModel model in RoleModel.List(false))
                    {
                        if (model.story_line)
                            n++;
                    }
                    return n >= values[0];
                }
            case ConditionType.RoleCompleteNum:
                {
                    int n = 0;
                    foreach (RoleModel model in RoleModel.List(false))
                    {
                        if (model.all_story_line)
                            n++;
                    }
                    return n >= values[0];
                }
            // Every ID in values must name a story in the Done state, so one missing or unfinished
            // story fails the whole check. An empty list passes because the loop never runs.
            case ConditionType.RoleStoryDone:
                {
                    foreach (int id in values)
                    {
                        StoryModel story = RoleStoryHelper.GetRoleStory(id);
                        if (story == null || story.State != StoryState.Done)
                        {
                            return false;
                        }
                    }
                    return true;
                }
            // Scans every memory model and passes on the first one whose config_id equals
            // values[0].
            case ConditionType.Memory:
                {
                    foreach (MemoryModel model in MemoryModel.List(false))
                    {
                        if (model.config_id == values[0])
                        {
                            return true;
                        }
                    }
                    return false;
                }
            // Written with values first, but it is the usual minimum check: the town level must be
            // at least values[0].
            case ConditionType.TownLv:
                { return values[0] <= TownModel.User.level; }
            // UserLv and TrumpGallery are both minimum checks of a PlayerModel.I field against
            // values[0].
            case ConditionType.UserLv:
                { return PlayerModel.I.level >= values[0]; }
            case ConditionType.TrumpGallery:
                { return PlayerModel.I.trump_gallery >= values[0]; }
            case ConditionType.Map:
                { return MapModel.Get(values[0].ToString()).isFinished(); }
            case ConditionType.MapExplore:
                { return MapExploreModel.Get(values[0]).isExplored; }
            case ConditionType.MapEvent:
                {
                    // A missing event model counts as not explored.
                    MapEventModel model = MapEventModel.Get(values[0].ToString());
                    return model != null && model.isExplored;
                }
            // Infinity never passes, so any Condition that contains it stays unmet.
            case ConditionType.Infinity:
                { return false; }
            // values[0] is an element ID, and the check passes when at least one role has that
            // element. RoleElements below adds a minimum count in values[1]. RoleElementMore hands
            // the whole values list to RoleModel.IsHaveRoleByElements.
            case ConditionType.RoleElement:
                { return RoleModel.GetModelsByElement(values[0]).Count > 0; }
            case ConditionType.RoleElementMore:
                { return RoleModel.IsHaveRoleByElements(values); }
            case ConditionType.RoleElements:
                { return RoleModel.GetModelsByElement(values[0]).Count >= values[1]; }
            case ConditionType.BuildingSkill:
                {
                    // Met when BuildingModel.GetFirstSameID finds any building for values[0].
                    return BuildingModel.GetFirstSameID(values[0]) != null;
                }
            case ConditionType.BuildLv:
                {
                    // A building that is not yet built fails; otherwise its level must reach
                    // values[1].
                    BuildingModel model = BuildingModel.GetFromConfigId(values[0]);
                    return model != null && model.level >= values[1];
                }
            case ConditionType.BossLv:
                {
                    // values[0] is the event ID that selects the boss activity, and values[1] is
                    // the minimum boss level.
                    BossActivityModel model = BossActivityModel.GetModelByEventId(this.values[0]);
                    // Only the first boss in boss_list is compared; an empty list is not met.
                    if (model != null && model.boss_list != null && model.boss_list.Count > 0 && model.boss_list[0].level >= this.values[1])
                    {
                        return true;
                    }
                    return false;
                }
            // These three types run the same first-boss level comparison as BossLv, with the same
            // values layout.
            case ConditionType.BossActCount:
            case ConditionType.BossActFloor:
            case ConditionType.BossActNum:
                {
                    BossActivityModel model = BossActivityModel.GetModelByEventId(this.values[0]);
                    if (model != null && model.boss_list != null && model.boss_list.Count > 0 && model.boss_list[0].level >= this.values[1])
                    {
                        return true;
                    }
                    return false;
                }
            case ConditionType.BuildLvEqual:
                {
                    // This is an exact-level check. When values[1] is 0, a missing building also
                    // matches, so {id, 0} means either not built or at level 0. For any other
                    // target the building must exist at exactly that level; for example, {id, 3}
                    // fails at level 4.
                    BuildingModel model = BuildingModel.GetFromConfigId(values[0]);
                    if (values[1] == 0)
                    {
                        return model == null || model.level == values[1];
                    }
                    return model != null && model.level == values[1];
                }
            case ConditionType.BoudiorRoleNum:
                {
                    // Counts roles at star 1 whose config has touch_mode_enable equal to 1, and
                    // compares that count with values[0] as a minimum.
                    List<RoleModel> list = RoleModel.ListWith((RoleModel o) => {
                        return o.star == 1 && o.Config.touch_mode_enable == 1;
                    });
                    return list.Count >= values[0];
                }
            // The negated checks pass when the thing is absent. HaveNotBuild passes only when no
            // building exists for the config ID.
            case ConditionType.HaveNotBuild:
                {
                    return BuildingModel.GetFromConfigId(values[0]) == null;
                }
            case ConditionType.StoryNotDone:
                {
                    // StoryNotDone and StoryDone read the same story state and return opposite
                    // results.
                    return StoryModel.Get(values[0]).State != StoryState.Done;
                }
            case ConditionType.StoryDone:
                {
                    return StoryModel.Get(values[0]).State == StoryState.Done;
                }
            case ConditionType.HaveNotRole:
                {
                    return RoleModel.Get(values[0]) == null;
                }
            case ConditionType.HaveNotTrump:
                {
                    // Scans every TrumpModel in TrumpModel.Datas for a config_id equal to
                    // values[0]. HaveNotTrump and Trump below return opposite results from the
                    // same scan.
                    foreach (KeyValuePair<string, TrumpModel> item in TrumpModel.Datas)
                    {
                        if (item.Value.config_id == values[0])
                        {
                            return false;
                        }
                    }
                    return true;
                }
            case ConditionType.Trump:
                {
                    foreach (KeyValuePair<string, TrumpModel> item in TrumpModel.Datas)
                    {
                        if (item.Value.config_id == values[0])
                        {
                            return true;
                        }
                    }
                    return false;
                }
            case ConditionType.TeamRoleNum:
                {
                    //values[0]:队伍1,2,3
                    return TeamModel.GetRoleNum(values[0]) == values[1];
                }
            case ConditionType.TeamTrumpNum:
                {
                    //values[0]:队伍1,2,3
                    return TeamModel.GetTrumpNum(values[0]) == values[1];
                }
            case ConditionType.HaveNotMapEvent:
                {
                    // The inverse of MapEvent: it passes when the event model is missing or not
                    // yet explored.
                    MapEventModel model = MapEventModel.Get(values[0].ToString());
                    return model == null || !(model.isExplored);
                }
            case ConditionType.HaveNotItem:
                {
                    // Met only when the count for item values[0] is exactly 0. ItemMoreThan below
                    // is inclusive, so a count equal to values[1] passes.
                    return ItemModel.GetCount(values[0])==0;
                }
            case ConditionType.ItemMoreThan:
                {
                    return ItemModel.GetCount(values[0]) >= values[1];
                }
            case ConditionType.GuideNotFinished:
                {
                    return GuideModel.User.CheckFinished(values[0]);
                }
            case ConditionType.WorldCollectValue:
                {
                    // The collect-activity cases share one pattern. Each needs at least two values
                    // and fetches CollectActDataModel from ModelMgr. It fails when the model or
                    // its CacheCollectActData is absent, and otherwise compares one cached total
                    // with values[1]. values[0] is not read by these checks.
                    if (this.values == null || this.values.Count < 2)
                    {
                        return false;
                    }
                    CollectActDataModel collectActDataModel = ModelMgr.GetInstance().GetModel<CollectActDataModel>();
                    if (collectActDataModel == null || collectActDataModel.CacheCollectActData == null)
                    {
                        return false;
                    }
                    return collectActDataModel.CacheCollectActData.world_total_exp >= this.values[1];
                }
            case ConditionType.UserCollectValue:
                {
                    if (this.values == null || this.values.Count < 2)
                    {
                        return false;
                    }
                    CollectActDataModel collectActDataModel = ModelMgr.GetInstance().GetModel<CollectActDataModel>();
                    if (collectActDataModel == null || collectActDataModel.CacheCollectActData == null)
                    {
                        return false;
                    }
                    return collectActDataModel.CacheCollectActData.self_total_exp >= this.values[1];
                }
            case ConditionType.WorldCollectCount:
                {
                    if (this.values == null || this.values.Count < 2)
                    {
                        return false;
                    }
                    CollectActDataModel collectActDataModel = ModelMgr.GetInstance().GetModel<CollectActDataModel>();
                    if (collectActDataModel == null || collectActDataModel.CacheCollectActData == null)
                    {
                        return false;
                    }
                    return collectActDataModel.CacheCollectActData.world_collect_count >= this.values[1];
                }
            case ConditionType.UserCollectCount:
                {
                    if (this.values == null || this.values.Count < 2)
                    {
                        return false;
                    }
                    CollectActDataModel collectActDataModel = ModelMgr.GetInstance().GetModel<CollectActDataModel>();
                    if (collectActDataModel == null || collectActDataModel.CacheCollectActData == null)
                    {
                        return false;
                    }
                    return collectActDataModel.CacheCollectActData.self_collect_count >= this.values[1];
                }
            case ConditionType.WorldCollectLevel:
                {
                    if (this.values == null || this.values.Count < 2)
                    {
                        return false;
                    }
                    CollectActDataModel collectActDataModel = ModelMgr.GetInstance().GetModel<CollectActDataModel>();
                    if (collectActDataModel == null || collectActDataModel.CacheCollectActData == null)
                    {
                        return false;
                    }
                    return collectActDataModel.CacheCollectActData.global_level >= this.values[1];
                }
            case ConditionType.ItemCollectLevel:
                {
                    // Needs three values: values[1] is the key into the cached items dictionary
                    // and values[2] is the minimum world_level. An item missing from the
                    // dictionary fails. For example, {x, 501, 3} passes when
                    // items[501].world_level is 3 or more.
                    if (this.values == null || this.values.Count < 3)
                    {
                        return false;
                    }
                    CollectActDataModel collectActDataModel = ModelMgr.GetInstance().GetModel<CollectActDataModel>();
                    if (collectActDataModel == null || collectActDataModel.CacheCollectActData == null || collectActDataModel.CacheCollectActData.items == null)
                    {
                        return false;
                    }
                    CollectItemData collectItemData;
                    if (collectActDataModel.CacheCollectActData.items.TryGetValue(this.values[1], out collectItemData))
                    {
                        return collectItemData.world_level >= this.values[2];
                    }
                    return false;
                }
            case ConditionType.WorldWorldBossHurt:
                {
                    // The world-boss cases follow the collect pattern with WorldBossActDataModel
                    // and its CacheWorldBossActInfo. The World types read world totals and the
                    // User types read the player's own values, each compared with values[1].
                    if (this.values == null || this.values.Count < 2)
                    {
                        return false;
                    }
                    WorldBossActDataModel worldBossActDataModel = ModelMgr.GetInstance().GetModel<WorldBossActDataModel>();
                    if (worldBossActDataModel == null || worldBossActDataModel.CacheWorldBossActInfo == null)
                    {
                        return false;
                    }
                    return worldBossActDataModel.CacheWorldBossActInfo.total_hurt >= this.values[1];
                }
            case ConditionType.UserWorldBossHurt:
                {
                    if (this.values == null || this.values.Count < 2)
                    {
                        return false;
                    }
                    WorldBossActDataModel worldBossActDataModel = ModelMgr.GetInstance().GetModel<WorldBossActDataModel>();
                    if (worldBossActDataModel == null || worldBossActDataModel.CacheWorldBossActInfo == null)
                    {
                        return false;
                    }
                    return worldBossActDataModel.CacheWorldBossActInfo.self_hurt >= this.values[1];
                }
            case ConditionType.WorldWorldBossFightCount:
                {
                    if (this.values == null || this.values.Count < 2)
                    {
                        return false;
                    }
                    WorldBossActDataModel worldBossActDataModel = ModelMgr.GetInstance().GetModel<WorldBossActDataModel>();
                    if (worldBossActDataModel == null || worldBossActDataModel.CacheWorldBossActInfo == null)
                    {
                        return false;
                    }
                    return worldBossActDataModel.CacheWorldBossActInfo.world_fight_count >= this.values[1];
                }
            case ConditionType.UserWorldBossFightCount:
                {
                    if (this.values == null || this.values.Count < 2)
                    {
                        return false;
                    }
                    WorldBossActDataModel worldBossActDataModel = ModelMgr.GetInstance().GetModel<WorldBossActDataModel>();
                    if (worldBossActDataModel == null || worldBossActDataModel.CacheWorldBossActInfo == null)
                    {
                        return false;
                    }
                    return worldBossActDataModel.CacheWorldBossActInfo.self_fight_count >= this.values[1];
                }
            default:
                {
                    // Types without a case log an error and count as met, so they do not block a
                    // Condition.
                    Utils.LogError("不会出现此判定:" + type.ToString());
                    return true;
                }
        }
    }

    //战斗中触发的判定
    public bool Cond(System.Object target)
    {
        // The player-state group ignores target and returns CanEnter's answer. Only the two
        // HP-ratio types read target, and every other type passes.
        switch (type)
        {
            //Player
            case ConditionType.Role:
            case ConditionType.Skin:
            case ConditionType.RoleNum:
            case ConditionType.RoleSupLv:
            case ConditionType.RoleEupLv:
            case ConditionType.RoleBupLv:
            case ConditionType.RoleAwakeLv:
            case ConditionType.RoleAwakeNumLv:
            case ConditionType.RoleLove:
            case ConditionType.Memory:
            case ConditionType.TownLv:
            case ConditionType.UserLv:
            case ConditionType.Map:
            case ConditionType.MapExplore:
            case ConditionType.MapEvent:
            case ConditionType.Infinity:
            case ConditionType.RoleElement:
            case ConditionType.RoleElementMore:
            case ConditionType.RoleElements:
            case ConditionType.BuildLv:
            case ConditionType.BossLv:
            case ConditionType.CurrentRoleBup:
                return this.CanEnter();
            //Battle
            case ConditionType.HpLargeRate:
                {
                    // target is read as a Com_BuffData. The check compares the source unit's
                    // current hp, from ECS.GetParam, with its hp_max, and values[0] is in
                    // thousandths. For example, values[0] = 500 with 400 of 1000 hp gives 0.4 >
                    // 0.5, which is false. HpSmallRate uses <, so 0.4 < 0.5 is true there, and a
                    // ratio exactly at the threshold fails both.
                    Com_BuffData data = target as Com_BuffData;
                    float now = (float)ECS.GetParam(data.src, BuffType.hp);
                    float max = (float)data.src.Unit.hp_max;
                    if (now / max > (float)(this.values[0]) / 1000f)
                    {
                        return true;
                    }
                    return false;
                }
            case ConditionType.HpSmallRate:
                {
                    Com_BuffData data = target as Com_BuffData;
                    float now = (float)ECS.GetParam(data.src, BuffType.hp);
                    float max = (float)data.src.Unit.hp_max;
                    if (now / max < (float)(this.values[0]) / 1000f)
                    {
                        return true;
                    }
                    return false;
                }
            default:
                // Types not listed here do not restrict the battle check.
                return true;
        }
    }

    //条件的介绍
    public string GetConditionDes()
    {
        // Each case turns the IDs in values into display names, using ConfigModel<T>.Get lookups
        // or live models. It then passes those names, with any threshold from values, to
        // ConditionConfig.Get for the type's text.
        switch (type)
        {
            case ConditionType.Role:
                { return (ConditionConfig.Get(ConditionType.Role, ConfigModel<RoleConfig>.Get(values[0], true).role_name)); }
            case ConditionType.Skin:
                { return (ConditionConfig.Get(ConditionType.Skin, ConfigModel<SkinConfig>.Get(values[0], true).name)); }
            case ConditionType.RoleNum:
                { return (ConditionConfig.Get(ConditionType.RoleNum, values[0])); }
            case ConditionType.RoleSupLv:
                { return (ConditionConfig.Get(ConditionType.RoleSupLv, ConfigModel<RoleConfig>.Get(values[0], true).role_name, values[1])); }
            case ConditionType.RoleEupLv:
                { return (ConditionConfig.Get(ConditionType.RoleEupLv, ConfigModel<RoleConfig>.Get(values[0], true).role_name, values[1])); }
            case ConditionType.RoleBupLv:
                { return (ConditionConfig.Get(ConditionType.RoleBupLv, ConfigModel<RoleConfig>.Get(values[0], true).role_name, values[1])); }
            case ConditionType.RoleAwakeLv:
                {
                    return (ConditionConfig.Get(ConditionType.RoleAwakeLv, ConfigModel<RoleConfig>.Get(values[0], true).role_name, values[1]));
                }
            case ConditionType.RoleAwakeNumLv:
                {
                    return (ConditionConfig.Get(ConditionType.RoleAwakeLv, values[0], values[1]));
                }
            case ConditionType.RoleLove:
                { return (ConditionConfig.Get(ConditionType.RoleLove, ConfigModel<RoleConfig>.Get(values[0], true).role_name, values[1])); }
            case ConditionType.RoleEndingNum:
                { return (ConditionConfig.Get(ConditionType.RoleEndingNum, values[0])); }
            case ConditionType.RoleCompleteNum:
                { return (ConditionConfig.Get(ConditionType.RoleCompleteNum, values[0])); }
            case ConditionType.RoleStoryDone:
                {
                    // Builds one fragment per story ID and joins the fragments with 、. Each
                    // StoryConfig supplies the role_id used to find the role name. For example,
                    // {7, 9} gives story 7's fragment, then 、, then story 9's fragment.
                    string stories = string.Empty;
                    for (int i = 0; i < values.Count; i++)
                    {
                        int id = values[i];
                        if (i > 0)
                        {
                            stories += "、";
                        }
                        StoryConfig storyConfig = ConfigModel<StoryConfig>.Get(id, true);
                        RoleConfig roleConfig = ConfigModel<RoleConfig>.Get(storyConfig.role_id, true);
                        stories += ConditionConfig.Get(ConditionType.RoleStoryDone, roleConfig.role_name, storyConfig.name);
                    }
                    return stories;
                }
            case ConditionType.Memory:
                { return (ConditionConfig.Get(ConditionType.Memory, ConfigModel<MemoryConfig>.Get(values[0], true).name)); }
            case ConditionType.TownLv:
                { return (ConditionConfig.Get(ConditionType.TownLv, values[0])); }
            case ConditionType.UserLv:
                { return (ConditionConfig.Get(ConditionType.UserLv, values[0])); }
            // TrumpGallery and MainTrump have no description built here: they log an error and
            // return a fixed string.
            case ConditionType.TrumpGallery:
                Utils.LogError("不会出现此判定");
                return "#$df7deb4d$#";
            case ConditionType.MainTrump:
                Utils.LogError("不会出现此判定");
                return "#$c29e8c90$#";
            case ConditionType.Map:
                { return (ConditionConfig.Get(ConditionType.Map, MapModel.Get(values[0].ToString()).Config.map_name)); }
            case ConditionType.MapExplore:
                {
                    return (ConditionConfig.Get(ConditionType.MapExplore, MapExploreModel.Get(values[0].ToString()).Config.explore_name));
                }
            case ConditionType.MapEvent:
                {
                    // The event config leads through explore_id to its explore config. The explore
                    // tag and explore name are joined as the location, followed by the event name.
                    MapEventConfig evtConfig = ConfigModel<MapEventConfig>.Get(values[0], true);
                    MapExploreConfig tagConfig = ConfigModel<MapExploreConfig>.Get(evtConfig.explore_id, true);
                    return ConditionConfig.Get(ConditionType.MapEvent, tagConfig.explore_tag + tagConfig.explore_name, evtConfig.event_name);
                }
            case ConditionType.Infinity:
                { return ConditionConfig.Get(ConditionType.Infinity); }
            case ConditionType.RoleElement:
                {
                    // Element IDs are 1-based, but the Element strings in SortstringConfig are
                    // read from index 0, hence the - 1: element 1 reads entry 0.
                    string elementStr = SortstringConfig.GetString(SortType.Element, values[0] - 1);

                    return ConditionConfig.Get(ConditionType.RoleElement, elementStr);
                }
            case ConditionType.RoleElementMore:
                {
                    string elementString = string.Empty;
                    // Joins the element names with commas and leaves no comma after the last one.
                    for (int i = 0; i < values.Count; i++)
                    {
                        if (i == values.Count - 1)
                        {
                            elementString += SortstringConfig.GetString(SortType.Element, values[i] - 1);
                        }
                        else
                        {
                            elementString += (SortstringConfig.GetString(SortType.Element, values[i] - 1) + ",");
                        }
                    }
                    return ConditionConfig.Get(ConditionType.RoleElementMore, elementString);
                }
            case ConditionType.RoleElements:
                {
                    string elementsStr = SortstringConfig.GetString(SortType.Element, values[0] - 1);
                    return ConditionConfig.Get(ConditionType.RoleElement, elementsStr, values[1]);
                }
            case ConditionType.CurrentRoleEup:
            case ConditionType.CurrentRoleSup:
            case ConditionType.CurrentRoleBup:
            case ConditionType.CurrentRoleAwakeLv:
                {
                    // The CurrentRole types pass values[0] unchanged as the text argument.
                    return (ConditionConfig.Get(type, values[0]));
                }
            case ConditionType.CurrentRoleEnd:
                {
                    return (ConditionConfig.Get(type));
                }
            case ConditionType.BuildLv:
                {
                    // An unbuilt building gets a separate TextConfig.Tr text with the building
                    // name in both slots. A built one gets the BuildLv text with values[1] as the
                    // target level.
                    BuildingModel model = BuildingModel.GetFromConfigId(values[0]);
                    BuildingConfig config = ConfigModel<BuildingConfig>.Get(values[0], true);
                    if (model == null)
                    {
                        return TextConfig.Tr(10200112, config.build_name, config.build_name);
                    }
                    else
                    {
                        return ConditionConfig.Get(ConditionType.BuildLv, config.build_name, values[1]);
                    }
                }
            case ConditionType.BossLv:
                {
                    
                    // When the activity is missing or its enemy config is not found, the name
                    // stays empty, and the text still shows the level from values[1].
                    BossActivityModel model = BossActivityModel.GetModelByEventId(values[0]);
                    string enemyName = string.Empty;
                    EnemyConfig enemyConfig = null;
                    if (model != null)
                        enemyConfig = ConfigModel<EnemyConfig>.Get(model.boss_list[0].enemy_id, true);
                    if (enemyConfig != null)
                        enemyName = enemyConfig.Info.enemy_name;
                    return ConditionConfig.Get(ConditionType.BossLv, enemyName, values[1]);
                }
            case ConditionType.StoryDone:
                {
                    StoryTownConfig storyConfig = ConfigModel<StoryTownConfig>.Get(values[0], true);
                    // Story names here come from StoryTownConfig, not from the StoryConfig used by
                    // RoleStoryDone.
                    return ConditionConfig.Get(type, storyConfig.name);
                }
            case ConditionType.Share:
                {
                    return ConditionConfig.Get(type, values[0]);
                }
            case ConditionType.BossActCount:
            case ConditionType.BossActFloor:
            case ConditionType.BossActNum:
                {
                    // Boss activity texts show only the threshold in values[1] and no boss name.
                    return ConditionConfig.Get(type, values[1]);
                }
            case ConditionType.BoudiorRoleNum:
                {
                    return ConditionConfig.Get(ConditionType.BoudiorRoleNum, values[0]);
                }
            case ConditionType.MultiInviteNum:
            case ConditionType.MultiSupportNum:
                return ConditionConfig.Get(type, values[0]);
            case ConditionType.WorldCollectValue:
            case ConditionType.UserCollectValue:
                {
                    // Like the other activity cases below, only the threshold in values[1] goes
                    // into the text.
                    return ConditionConfig.Get(type, this.values[1]);
                }
            case ConditionType.WorldWorldBossHurt:
            case ConditionType.UserWorldBossHurt:
                {
                    return ConditionConfig.Get(type, this.values[1]);
                }
            case ConditionType.WorldCollectCount:
            case ConditionType.UserCollectCount:
                {
                    return ConditionConfig.Get(type, this.values[1]);
                }
            case ConditionType.WorldWorldBossFightCount:
            case ConditionType.UserWorldBossFightCount:
                {
                    return ConditionConfig.Get(type, this.values[1]);
                }
            case ConditionType.WorldCollectLevel:
                {
                    return ConditionConfig.Get(type, this.values[1]);
                }
            case ConditionType.ItemCollectLevel:
                {
                    // Falls back to the item ID as text when no item config is found.
                    ItemConfig config = ConfigModel<ItemConfig>.Get(this.values[1], true);
                    return ConditionConfig.Get(type, config == null ? this.values[1].ToString() : config.item_name, this.values[2]);
                }
            default:
                // Types without a case log an error and return a fixed string with the type name
                // appended.
                Utils.LogError("不会出现此判定" + type.ToString());
                return "#$5fa856f4$#" + type.ToString();
        }
    }
    #endregion
}

public class Condition : List<ConditionUnit>
{
    #region API
    /// <summary>
    /// Returns the first unit, or null when the list is empty. GetViewName dereferences it, so that
    /// method needs at least one unit.
    /// </summary>
    public ConditionUnit Unit
    {
        get
        {
            if (this.Count > 0)
            {
                return this[0];
            }
            return null;
        }
    }

    // 是否满足全部条件
    public bool CanEnter()
    {
        // An empty list means no requirement, so it returns true. Otherwise the loop stops at the
        // first unit that fails.
        if (null == this || Count < 1)
        {
            return true;
        }
        foreach (ConditionUnit unit in this)
        {
            if (!unit.CanEnter())
            {
                return false;
            }
        }
        return true;
    }

    // 是否满足条件（战斗中判定）
    public bool Cond(System.Object obj)
    {
        // Applies the same AND rule as CanEnter, handing obj to each unit's Cond; an empty list is
        // met.
        if (null == this || Count < 1)
        {
            return true;
        }
        foreach (ConditionUnit unit in this)
        {
            if (!unit.Cond(obj))
            {
                return false;
            }
        }
        return true;
    }

    //条件的介绍
    public string GetConditionDes(string s = ",")
    {
        // Puts s between units' texts, a comma by default, with no separator after the last one.
        // An empty list gives an empty string.
        string strs = string.Empty;
        int count = this.Count;
        for (int i = 0; i < count; i++)
        {
            strs += (this[i].GetConditionDes());
            if (i < count - 1)
            {
                strs += s;
            }
        }
        return strs;
    }

    //条件对应界面名称
    public string GetViewName()
    {
        // A non-empty viewName in ConditionConfig for the first unit's type takes precedence over
        // the switch below.
        ConditionConfig config = ConditionConfig.GetWithType(Unit.type);
        if (config != null && !string.IsNullOrEmpty(config.viewName))
        {
            return config.viewName;
        }
        // This switch is the fallback mapping. Types that reach break, such as Memory and the
        // element types, end with null.
        switch (Unit.type)
        {
            case ConditionType.Role:                return "LotterySelectView";
            case ConditionType.Skin:                return "LotterySelectView";
            case ConditionType.RoleNum:             return "LotterySelectView";
            case ConditionType.RoleSupLv:           return "RoleListView";
            case ConditionType.RoleBupLv:           return "RoleListView";
            case ConditionType.RoleEupLv:           return "RoleListView";
            case ConditionType.RoleLove:            return "RoleInfoView";
            case ConditionType.RoleEndingNum:       return "RoleListView";
            case ConditionType.RoleCompleteNum:     return "RoleListView";
            case ConditionType.Memory:              break;
            case ConditionType.TownLv:              return "TownView";
            case ConditionType.UserLv:              return "QuestView";
            case ConditionType.TrumpGallery:        return "TrumpListView";
            case ConditionType.Map:                 return "QuestView";
            case ConditionType.MapExplore:          return "QuestView";
            case ConditionType.MapEvent:            return "QuestView";
            case ConditionType.Infinity:
                Utils.LogError("[[Condition GetViewName]  ConditionType.Infinity]");
                break;
            case ConditionType.RoleElement:         break;
            case ConditionType.RoleElementMore:     break;
            case ConditionType.RoleElements:        break;
            case ConditionType.MainTrump:           break;
            case ConditionType.RoleEupNum:          return "RoleListView";
            case ConditionType.RoleSupNum:          return "RoleListView";
            case ConditionType.RoleAwakeLv:         return "RoleListView";
            case ConditionType.RoleAwakeNumLv :         return "RoleListView";
            case ConditionType.TownLike:            return "TownView";
            case ConditionType.LoginDays:           break;
            case ConditionType.Gacha:               return "LotterySelectView";
            case ConditionType.Cook:                break;
            case ConditionType.TrumpMake:           break;
            case ConditionType.MapEventNum:         return "QuestView";
            case ConditionType.MapEventCount:       return "QuestView";
            case ConditionType.MapEventCounts:         return "QuestView";
            case ConditionType.MapSearch:           return "QuestView";
            case ConditionType.TrumpEupNum:         return "TrumpListView";
            case ConditionType.TaskComplete:        break;
            case ConditionType.BuildLv:             return "TownView";
            case ConditionType.BossActCount:         return "BossActivityEntryView";
            case ConditionType.BossActFloor:        return "BossActivityEntryView";
            case ConditionType.BossActNum:        return "BossActivityEntryView";
            case ConditionType.WorldCollectValue:
            case ConditionType.UserCollectValue:
            case ConditionType.WorldCollectLevel:
            case ConditionType.ItemCollectLevel:
            case ConditionType.WorldCollectCount:
            case ConditionType.UserCollectCount:
                {
                    return "CollectActInfoView";
                }
            case ConditionType.WorldWorldBossHurt:
            case ConditionType.UserWorldBossHurt:
            case ConditionType.WorldWorldBossFightCount:
            case ConditionType.UserWorldBossFightCount:
                {
                    return "WorldBossActInfoView";
                }
            default:
                break;
        }
        return null;
    }
    #endregion
}
