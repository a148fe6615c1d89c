/*
 * Turns the battle JSON's enemy groups into enemy entities on team 1. InitWithData walks each
 * group and each position, skipping null slots without shifting the position index. It stores each
 * created entity in one dictionary per group, appended to EntityManager.enemys. Create fills
 * identity, timing, element, boss status, Spine resources and the attack range from config rows.
 * The range is widened afterwards for repeated copies of the same enemy, so that adjustment must
 * stay after Create.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class System_Enemy : System_Unit
{
    public System_Enemy()
    {
    }

    public override void InitWithData(JsonData json)
    {
        IList<JsonData> enemy_group = json["enemy_group"].ToArray();
        //有几队怪
        for (int group_idx = 0; group_idx < enemy_group.Count; group_idx++)
        {
            IList<JsonData> group = enemy_group[group_idx].ToArray();

            //怪物大波数
            BattleConfig battle_config = BattleConfig.GetBattleConfig(ECS.BattleId, group_idx);
            Dictionary<int, BattleEntity> enemys = new Dictionary<int, BattleEntity>();
            ECS.EntityManager.enemys.Add(enemys);
            for (int pos_idx = 0; pos_idx < group.Count; pos_idx++)
            {
                JsonData json_enemy = group[pos_idx];
                if (json_enemy == null)
                    continue;

                Utils.Log($"初始化怪物：（序号{group_idx}:{pos_idx}）\n" + json_enemy.ToJson());
                // 格式化实体
                var entity = Create(json_enemy, pos_idx);
                // Entities are keyed by Key.key, one dictionary per group, in group order.
                enemys[entity.Key.key] = entity;
            }

           
            // 如果是群体怪物，需要调整攻击距离
            Dictionary<int, int> countdict=new Dictionary<int, int>();
            foreach (var enemy in enemys)
            {
                // 看看这是第几个同id的敌人
                if(!countdict.ContainsKey(enemy.Value.Info.id))
                    countdict[enemy.Value.Info.id]=0;
                // The nth copy of an id within a group gets n × 10 added to its range. Three
                // copies get +0, +20 and +30, in dictionary enumeration order.
                countdict[enemy.Value.Info.id]++;
                if (countdict[enemy.Value.Info.id] > 1)
                {
                    enemy.Value.Unit.attackRange += countdict[enemy.Value.Info.id] * 10;
                }

            }
        }
    }

    // 格式化敌人
    protected override BattleEntity Create(JsonData json, int posIdx)
    {
        var entity = base.Create(json, posIdx);
        entity.Type.type = Com_TypeData.Com_EntityType.enemy;
        entity.Team.team = 1;
        entity.Position.position = GetPos(1, posIdx);


        // enemy_info_id selects the config row for name, timing, element, type and resources.
        // enemy_id is kept only as the config id.
        var enemy_info_id = json["enemy_info_id"].ToInt();
        var enemy_info = ConfigModel<EnemyInfoConfig>.Get(enemy_info_id);
       
        entity.Info.config_id = json["enemy_id"].ToInt();
        entity.Info.id = enemy_info.enemy_info_id;
        entity.Info.name = LocalizationMgr.I.GetLanguage(enemy_info.enemy_name);
        entity.Info.rarity = 1;
        // Config times are in milliseconds and are stored as seconds, so 1500 becomes 1.5.
        entity.Info.entry_delay=enemy_info.entry_delay_time / 1000f;
        entity.Info.boss_entry = enemy_info.boss_entry / 1000f;
        entity.Info.element = enemy_info.element;
        entity.Info.entry = enemy_info.entry_type > 0;
        // Any non-zero enemy_type makes the enemy a boss, and it becomes multyboss when the quest
        // reports several bosses.
        if (enemy_info.enemy_type != 0)
        {
            entity.Type.type = Com_TypeData.Com_EntityType.boss;
            if (QuestRequest.HaveMultyBoss)
            {
                entity.Type.type = Com_TypeData.Com_EntityType.multyboss;
            }
        }

        var resConfig = ConfigModel<ResourcesConfig>.Get(enemy_info.resource_id);
        entity.Spine.path = resConfig.spine;
        entity.Spine.skin = resConfig.spine_skin;
        entity.AttackAnim.Anim = ConfigModel<BattleAnimConfig>.Get(resConfig.anim_id);
        entity.Unit.attackRange = entity.AttackAnim.Anim.attack_range;
        entity.Unit.boundsWidth = enemy_info.boss_bound_x;
        return entity;
    }
}
