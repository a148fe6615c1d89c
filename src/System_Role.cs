/*
 * Builds the player's role entities on team 0 from the battle JSON's user_roles array.
 * InitWithData creates one entity per non-null slot, using the slot index as position, and adds to
 * it the stats of each trump already in EntityManager.trumps. Create fills identity and element
 * from the role config, entry delay and bounds from the enemy info row with the same id, and Spine
 * resources from the skin. It then links the role to a per-role reward record and registers it in
 * EntityManager.users.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class System_Role : System_Unit
{
    public System_Role()
    {
    }

    // 设置基础信息
    public override void InitWithData(JsonData json)
    {
        IList<JsonData> roles = json["user_roles"].ToArray();
        for (int pos_idx = 0; pos_idx < roles.Count; pos_idx++)
        {
            JsonData json_role = roles[pos_idx];
            if (json_role == null)
                continue;

            var entity = Create(json_role, pos_idx);
            CalculateTrumps(entity);
        }
    }

    protected override BattleEntity Create(JsonData json, int posIdx)
    {
        var entity = base.Create(json, posIdx);
        Utils.Log($"初始化角色：（序号{posIdx}）\n" + json.ToJson());
        // 类型
        entity.Type.type = Com_TypeData.Com_EntityType.user_role;
        // 队伍
        entity.Team.team = 0;
        // 位置
        entity.Position.position = GetPos(0, posIdx);

        // 角色先关属性
        var role = ConfigModel<RoleConfig>.Get(json["role_id"].ToInt());
        entity.Info.config_id = role.role_id;
        entity.Info.id = role.role_id;
        entity.Info.name = LocalizationMgr.I.GetLanguage(role.role_name);
        entity.Info.rarity = role.rarity;
        entity.Info.element = role.element;

        // The enemy info table is read with the role id, so each role needs a row there for its
        // entry delay and bounds width.
        EnemyInfoConfig info = ConfigModel<EnemyInfoConfig>.Get(json["role_id"].ToInt());
        entity.Info.entry_delay = info.entry_delay_time / 1000f;
        // Resource 属性
        var skinConfig = ConfigModel<SkinConfig>.Get(json["skin_id"].ToInt());
        var resConfig = ConfigModel<ResourcesConfig>.Get(skinConfig.resource_id);
        entity.Spine.path = resConfig.spine;
        entity.Spine.skin = resConfig.spine_skin;
        entity.AttackAnim.Anim = ConfigModel<BattleAnimConfig>.Get(resConfig.anim_id);
        entity.Unit.attackRange = entity.AttackAnim.Anim.attack_range;
        entity.Unit.boundsWidth = info.boss_bound_x;
        // 奖励
        if (!BattleECS.ECS.Reward.roles.ContainsKey(json["role_id"].ToInt()))
        {
            // The first time a role id appears, its level, exp and love from the JSON are kept as
            // the before-battle values. A later entry with the same id shares that record instead.
            entity.Reward =  new Com_RoleReward();
            entity.Reward.oldlevel = json["level"].ToInt();
            entity.Reward.oldexp = json["exp"].ToInt();
            entity.Reward.oldlove = json["love"].ToInt();
            BattleECS.ECS.Reward.roles[json["role_id"].ToInt()] = entity.Reward;
        }
        else
        {
            entity.Reward = BattleECS.ECS.Reward.roles[json["role_id"].ToInt()];
        }

        // 加入角色map
        ECS.EntityManager.users[entity.Key.key] = entity;

        return entity;
    }

    private void CalculateTrumps(BattleEntity entity)
    {
        // Only attack, hp and speed are summed, and only from trumps present when this runs; null
        // slots are skipped. A role with 500 attack and trumps of 100 and 50 ends with 650.
        foreach (var trump in ECS.EntityManager.trumps)
        {
            if (trump == null)
                continue;
            // 加法属性
            entity.Unit.values[BuffType.attack] += trump.Unit.values[BuffType.attack];
            entity.Unit.values[BuffType.hp] += trump.Unit.values[BuffType.hp];
            entity.Unit.values[BuffType.speed] += trump.Unit.values[BuffType.speed];
        }
    }
}
