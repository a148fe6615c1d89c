/*
 * Creates battle entities and their on-screen units, and sets starting HP once all data is loaded.
 * Create builds a BattleEntity from JSON with a new key and its skills grouped by trigger type.
 * CreateUnit instantiates the unit prefab, loads the Spine skeleton and moves hit feedback onto
 * it. InitAfterData computes final hp and hp_max for users, enemies and trumps.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class System_Unit : BattleECSSystem
{
    protected virtual BattleEntity Create(JsonData json, int posIdx)
    {
        var unit = new BattleEntity();
        unit.Key = new Com_KeyData();
        unit.Type = new Com_TypeData();
        // Post-increment: each entity takes the current static key, and the next entity gets one
        // more.
        unit.Key.key = EntityManager.StaticKey++;
        unit.Team = new Com_TeamData();
        unit.Status = new Com_Status();
        unit.Status.entity = unit;
        unit.Status.action = Com_Status.Action.Free;
        unit.Target = new Com_Target();
        unit.Position = new Com_Transform();
        unit.SkillTriggerValue = new Com_SkillTriggerValue();
        unit.Position.posIndex = posIdx;

        unit.Info = new Com_InfoData();
        unit.Info.level = json["level"].ToInt();
        // star, broke and mood default to 0 when absent, while level, attack, hp, speed, skill_ids
        // and sub_skill_ids are read without a check.
        unit.Info.star = json["star"] == null ? 0 : json["star"].ToInt();
        unit.Info.broke = json["broke"]== null ? 0 : json["broke"].ToInt();

        unit.Spine = new Com_SpineData();
        unit.AttackAnim = new Com_AnimData();
        unit.Mood = new Com_Mode();
        unit.Mood.mood = json["mood"] == null ? 0 : json["mood"].ToInt();
        unit.Add = new Com_AddData();
        unit.UI = new Com_UI();

        unit.Unit = new Com_UnitData();
        unit.Unit.values[BuffType.attack] = (long)json["attack"].ToInt();
        unit.Unit.values[BuffType.hp] = json["hp"].ToInt();
        unit.Unit.values[BuffType.speed] = json["speed"].ToInt();
        if (json["debuff_resist"] != null)
        {
            unit.Unit.values[BuffType.debuff_resist] = json["debuff_resist"].ToInt();
        }
        unit.Drop = new Com_DropItem();


        var skillid = json["skill_ids"].ToArray();
        foreach (JsonData skill in skillid)
        {
            var config = ConfigModel<SkillConfig>.Get(skill.ToInt());
            var s = BattleECS.ECS.Skill.Create(config);
            // Skills are grouped into lists keyed by trigger type; a list is created the first
            // time its type appears.
            if (!unit.Skills.ContainsKey(s.trigger.type))
            {
                unit.Skills[s.trigger.type] = new List<Com_Skill>();
            }
            unit.Skills[s.trigger.type].Add(s);
        }
        skillid = json["sub_skill_ids"].ToArray();
        foreach (JsonData skill in skillid)
        {
            var config = ConfigModel<SubSkillConfig>.Get(skill.ToInt());
            unit.SubSkills.Add(config);
        }
        return unit;
    }
    /// <summary>
    /// Returns the origin whatever team and slot are given.
    /// </summary>
    protected Vector3 GetPos(int team, int posIdx)
    {
        return Vector3.zero;
    }

    public BattleUnit CreateUnit(BattleEntity entity, BattleSpineAnimName animName = BattleSpineAnimName.idle2, bool loop = true)
    {
        var go = Loader.GetViewPrefab("Prefabs/Battle/Unit/BattleUnit", ECS.Screen.transform);
        var unit = entity.Spine.Unit = go.GetComponent<BattleUnit>();
        unit.Entity = entity;
        unit.Spine = SpineManager.GetSpineAnimation(entity.Spine.path, unit.SpineNode, animName.ToString(), entity.Spine.skin, loop);
        unit.Spine.transform.Init();


        // The prefab keeps a configured ColorTo on SpineNode. Its settings are copied onto the
        // loaded skeleton's object, where ColorTo can find the SkeletonAnimation, and the original
        // is destroyed.
        var hitcolor = unit.SpineNode.GetComponent<Anim.ColorTo>();
        var newhit = unit.Spine.gameObject.AddComponent<Anim.ColorTo>();
        newhit.enabled = hitcolor.enabled;
        newhit.Duration = hitcolor.Duration;
        newhit.Ease = hitcolor.Ease;
        newhit.EndColor = hitcolor.EndColor;
        GameObject.Destroy(hitcolor);

        // The hit shake starts disabled and lasts 0.1 s, with a ±10 jitter on x and y.
        var newshake = unit.Spine.gameObject.AddComponent<Anim.Shake>();
        newshake.enabled = false;
        newshake.Duration = 0.1f;
        newshake.Wave.Set(10, 10);
        unit.HitColorTo = newhit;
        unit.HitShake = newshake;




        unit.ShowIdle();

        var config = ConfigModel<EnemyInfoConfig>.Get(entity.Info.id);
        // Example: a config scale of 1.5 gives a local scale of 0.9 on x and y.
        unit.Spine.transform.localScale = new Vector3(config.scale * 0.6f, config.scale * 0.6f, 1);
        return unit;
    }

    public override void InitAfterData()
    {
        foreach (var item in ECS.EntityManager.users)
        {
            // Final hp comes from ECS.GetParamRate; the hp and hp_rate entries in Add are then
            // zeroed, and hp_max is set to that result.
            item.Value.Unit.values[BuffType.hp] = (long)ECS.GetParamRate(item.Value, BuffType.hp);
            item.Value.Add.values[BuffType.hp] = 0;
            item.Value.Add.values[BuffType.hp_rate] = 0;
            item.Value.Unit.hp_max = item.Value.Unit.values[BuffType.hp];
        }

        foreach (var item in ECS.EntityManager.enemys)
        {
            foreach (var item2 in item)
            {
                item2.Value.Unit.values[BuffType.hp] = (long)ECS.GetParamRate(item2.Value, BuffType.hp);
                item2.Value.Add.values[BuffType.hp] = 0;
                item2.Value.Add.values[BuffType.hp_rate] = 0;
                item2.Value.Unit.hp_max = item2.Value.Unit.values[BuffType.hp];
                // In these battle types, hp_max and current hp are replaced by
                // CurrentBoss.maxBlood and leftBlood; in every case entry_hp records the starting
                // hp.
                if (BattleHelper.Type == BattleHelper.BattleType.MultyBossBattle
                   || BattleHelper.Type == BattleHelper.BattleType.BossActivityBattle
                   || BattleHelper.Type == BattleHelper.BattleType.WorldBossActBattle)
                {
                    item2.Value.Unit.hp_max = BattleHelper.CurrentBoss.maxBlood;
                    item2.Value.Unit.values[BuffType.hp] = item2.Value.Unit.entry_hp =  BattleHelper.CurrentBoss.leftBlood;
                }
                else
                {
                    item2.Value.Unit.entry_hp = item2.Value.Unit.hp_max;
                }
            }
        }
        foreach (var item in ECS.EntityManager.trumps)
        {
            // Slots 0 and 1 may still hold System_Trump's null placeholders; trumps start at full
            // power.
            if (item != null)
            {
                item.Unit.values[BuffType.hp] = item.Unit.hp_max;
            }
        }
    }
}
