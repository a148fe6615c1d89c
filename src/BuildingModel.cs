/*
 * Manages the player's buildings, each tied to a BuildingConfig. updateExtra reads level,
 * orientation, position and timers from server JSON, derives the footprint and the level config,
 * moves this building's effects in BuildingDataModel, and re-evaluates its state. A static
 * per-second tick calls a shared delegate, and a building stays subscribed to it while its build
 * or upgrade timer is pending. LvupDatas groups the owned buildings by config id with a count, and
 * UpdateList uses it to fill the build list.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
public class BuildingModel : UserModel<BuildingModel, BuildingConfig>
{
    public int level;
    public int createtime;
    public int updatetime;
    public int next_level_time;
    public int last_gather_time;
    /// <summary>
    /// This value decides at 376 whether the footprint's width and height from Config.Space are
    /// swapped.
    /// </summary>
    public int isLeft = 1;//0在右上角  1在左上角
    /// <summary>
    /// Assigned from Config.GetLvup(level), and ApplyEffects reads it to know which effects to add
    /// or remove.
    /// </summary>
    public BuildingLvupConfig LevelUpConfig;//程序录入
    public int MaxLevel; //当前开放的最大等级

    //新加地图需要的属性
    public BuildingState state;
    public Vector3Int Pos = new Vector3Int();
    public Vector2Int Space = Vector2Int.zero;
    /// <summary>
    /// The static constructor runs once per type, so the per-second callback is registered a single
    /// time for all buildings.
    /// </summary>
    static BuildingModel()
    {
        //每秒钟刷新建筑状态
        LocalTimeManager.AddUpdatePersecond(UpdateBuildingState);
    }
    public static Dictionary<int,BuildingCellData> LvupDatas = new Dictionary<int, BuildingCellData>();
    //更新建筑的状态
    private static void UpdateBuildingState(int sceonds)
    {
        //做相应变更
        if (_buildingStateUpdate != null)
            _buildingStateUpdate();
    }
    public override void updateSimple(JsonData json)
    {
        config_id = json["build_id"].ToInt();
        base.updateSimple(json);
        // MaxLevel comes from the config once config_id has been read from the JSON.
        MaxLevel = Config.buildlv_max; 
    }
    //更新等级和状态
    public override void updateExtra(JsonData json)
    {
        base.updateExtra(json);
        level = json["level"].ToInt();
        isLeft = json["isLeft"].ToInt();
        Pos.x = json["position"][0].ToInt();
        Pos.y = json["position"][1].ToInt();
        // An isLeft of 0 swaps the axes: a Config.Space of [3,2] gives Space (2,3), while an
        // isLeft of 1 gives (3,2).
        if (isLeft == 0)
        {
            Space.x = Config.Space[1];
            Space.y = Config.Space[0];
        }
        else
        {
            Space.x = Config.Space[0];
            Space.y = Config.Space[1];
        }

        ApplyEffects(false);
        LevelUpConfig = Config.GetLvup(level);

        // Optional timestamps keep their previous values when the JSON lacks them.
        if (json["createtime"] != null)
        {
            createtime = json["createtime"].ToInt();
        }

        if (json["next_level_time"] != null)
        {
            next_level_time = json["next_level_time"].ToInt();
        }
        if (json["last_gather_time"] != null)
        {
            last_gather_time = json["last_gather_time"].ToInt();
        }

        if (json["updatetime"] != null)
        {
            updatetime = json["updatetime"].ToInt();
        }

        //出生的时候就是一级
        if (json["level"] != null)
        {
            level = json["level"].ToInt();
        }

        CheckBuildingState();

        ApplyEffects(true);
    }

    /// <summary>根据建筑的唯一ID获取对象</summary>
    public static BuildingModel GetFromConfigId(int cfgid)
    {
        // Returns the first building in Datas order whose config_id matches, or null when none
        // does.
        foreach (var cell in Datas)
        {
            if (cell.Value.config_id == cfgid)
            {
                return cell.Value;
            }
        }
        return null;
    }

    public static List<BuildingModel> GetModelsByEffectType(BuildingEffectType buildingEffectType)
    {
        List<BuildingModel> targetList = new List<BuildingModel>();
        foreach (var kv in Datas)
        {
            // Every building in Datas needs a non-null LevelUpConfig here, or this line throws
            // NullReferenceException.
            if (kv.Value.LevelUpConfig.HaveEffect(buildingEffectType))
            {
                targetList.Add(kv.Value);
            }
        }

        return targetList;
    }

    /// <summary>判断指定建筑是否达到指定等级</summary>
    public static bool IsToLevel(int cfg_id,int level)
    {
        foreach (var cell in Datas)
        {
            // The result is true as soon as any building with that build_id is at or above the
            // level, even when other copies are lower.
            if (cell.Value.Config.build_id == cfg_id)
            {
                if (cell.Value.level >= level)
                    return true;
            }
        }
        return false;
    }
    public void LevelUp()
    {
        // Moves the BuildingDataModel totals from the old level's effects to the new level's.
        ApplyEffects(false);
        level++;
        LevelUpConfig = Config.GetLvup(level);
        ApplyEffects(true);
    }

    private void ApplyEffects(bool add)
    {
        if (LevelUpConfig == null)
            return;
        foreach (var kv in LevelUpConfig.BuildEffect)
        {
            int value = 0;
            // When a value does not parse, TryParse leaves 0, so that effect changes nothing.
            int.TryParse(kv.Value, out value);
            ModelMgr.GetInstance().GetModel<BuildingDataModel>().Update(kv.Key, value, add);
        }
    }

    //建筑状态
    private delegate void BuildingModelState();
    private static BuildingModelState _buildingStateUpdate;
    bool isAddUpdate;

    /// <summary>
    /// Removes the building's effects from the totals and lowers its group's count in LvupDatas.
    /// The group is dropped when the count reaches 0.
    /// </summary>
    public override void OnDelete()
    {
        base.OnDelete();
        ApplyEffects(false);
        if (LvupDatas.ContainsKey(config_id))
        {
            LvupDatas[config_id].Count--;
            if (LvupDatas[config_id].Count == 0)
                LvupDatas.Remove(config_id);
        }
    }
    /// <summary>是否能显示气泡</summary>
    public bool CanShowBubble()
    {
        //非资源类建筑不能显示气泡
        if (Config.BuildType != BuildingType.Resource)
            return false;
        //未拥有的建筑不能显示气泡
        if (level == 0)
            return false;
        // With last_gather_time 1000 and a bubble of 300, the bubble shows from server time 1300
        // on.
        return GameTimeTool.ServerTime() >= last_gather_time + LevelUpConfig.bubble;
    }

    public void UpgradeSuccess()
    {
        next_level_time = 0;
        LevelUp();
        // LevelUp runs first, and next_level_time is already 0, so this check sets the state to
        // None and unsubscribes from the tick.
        CheckBuildingState();
    }
    /// <summary>
    /// While the timer is pending, the state is Lvuping for an owned building or Building for a new
    /// one, and the building subscribes to the tick. Once the time passes it becomes UplvSuccessed
    /// or BuildingSuccessed; with no timer it becomes None. In both of those cases it unsubscribes.
    /// isAddUpdate keeps it from being added to the delegate twice.
    /// </summary>
    public void CheckBuildingState()
    {
        //是否存在下一个升级数据
        if (next_level_time > 0)
        {
            //还没到下一次升级时间
            if (next_level_time > GameTimeTool.ServerTime())
            {
                state = level > 0 ? BuildingState.Lvuping : BuildingState.Building;
                if (!isAddUpdate)
                {
                    _buildingStateUpdate += CheckBuildingState;
                    isAddUpdate = true;
                }
            }
            //已经到达下一次升级
            else
            {
                state = level > 0 ?BuildingState.UplvSuccessed : BuildingState.BuildingSuccessed;
                if (isAddUpdate)
                {
                    _buildingStateUpdate -= CheckBuildingState;
                    isAddUpdate = false;
                }
            
            }
        }
        else
        {
            state = BuildingState.None;
            if(isAddUpdate)
            {
                _buildingStateUpdate -= CheckBuildingState;
                isAddUpdate = false;
            }
        }
    }

    /// <summary>
    /// Upgrading is allowed only when the building is below MaxLevel and the server time has
    /// reached next_level_time; a next_level_time of 0 never blocks.
    /// </summary>
    public bool CanUpgrade()
    {
        //判断是否满级
        if (level >= MaxLevel)
            return false;
        //判断升级冷却时间 是不是可升级
        if (GameTimeTool.ServerTime() < next_level_time)
            return false;
        return true;
    }

    //刷新升级字典
    public static void RefreshLvDatas()
    {
        // The dictionary is rebuilt from scratch. Model is the first building seen for each config
        // id, and Count is the number of buildings with that id.
        LvupDatas.Clear();
        //所有是建筑类型的
        foreach (var kv in Datas)
        {
            if (!LvupDatas.ContainsKey(kv.Value.config_id))
            {
                LvupDatas[kv.Value.config_id] = new BuildingCellData();
                LvupDatas[kv.Value.config_id].Config = kv.Value.Config;
                LvupDatas[kv.Value.config_id].Model = kv.Value;
            }
            LvupDatas[kv.Value.config_id].Count++;
        }

        
    }

    public static void UpdateList(List<BuildingCellData> list, BuildingType buildingType )
    {
        //列出所有配置表内的
        foreach (var kv in ConfigModel<BuildingConfig>.Datas)
        {
            BuildingConfig config = kv.Value;
            // Config ids 121001 and 121002 are never listed.
            if (config.build_id == 121001 || config.build_id == 121002)
                continue;

            if (config.BuildType == buildingType)
            {
                //已建造的建筑
                if (LvupDatas.ContainsKey(config.build_id))
                {
                    var Cell = LvupDatas[config.build_id];
                    Cell.CheckBuildState();
                    if (!Cell.IsBuildMax)
                    {
                        list.Add(Cell);
                    }
                    continue;
                }
                else
                {
                    ItemModel itemModel = UserModel<ItemModel, ItemConfig>.Get(config.item_id.ToString());
                    // An unbuilt building is listed only when its item is held (num above 0) or
                    // force_visible is 1. Such a cell has Enabled false and Count 0.
                    if ((itemModel != null && itemModel.num > 0) || kv.Value.force_visible == 1)
                    {
                        BuildingCellData BuildingCellData = new BuildingCellData();
                        BuildingCellData.Config = config;
                        BuildingCellData.Enabled = false;
                        BuildingCellData.Count = 0;
                        BuildingCellData.CheckBuildState();
                        if (!BuildingCellData.IsBuildMax)
                        {
                            list.Add(BuildingCellData);
                        }
                        continue;
                    }
                }
            }


        }
    }

    public static void UpdateDesignList(List<BuildingConfig> list,int tabidx)
    {
    }

    //相同的建筑只要获取到第一个就行
    public static BuildingModel GetFirstSameID(int buildId)
    {
        // Returns the first match in Datas iteration order, or null when none matches.
        foreach (var kv in Datas)
        {
            if (kv.Value.Config.build_id == buildId)
            {
                return kv.Value;
            }
        }
        return null;
    }
}
