/*
 * Computes the numbers for an attack, skill, heal or buff action by one entity. CreateAttackDamage
 * and CreateSkillDamage pick the targets and hand them to CreateDamage, CreateHeath or CreateBuff.
 * Each of those first rolls CalculateStopChance and, if the action goes ahead, fills one
 * DamageUnit per target. For a damage unit, CalculateValue sets damage.value. Damage deepening,
 * element restraint, element bonus and resistance, buff-tag bonuses and defense then multiply it
 * in turn, and a log line is appended after each step. CalculateMiss and CalculateCrit are public
 * and not part of that chain, so callers apply them to a finished unit.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Assets.SimpleLocalization.Scripts;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using Debug = UnityEngine.Debug;
using Image = UnityEngine.UI.Image;

public class System_Damage : BattleECSSystem
{
    public System_Damage()
    {
    }

    // 创建普攻伤害
    public Com_DamageData CreateAttackDamage(BattleEntity src)
    {
        var targets = new List<BattleEntity>();
        // 只打最近的一个
        var target = ECS.Position.FindNear(src.Team.team);
        targets.Add(target);

        // A normal attack hits one target, the one FindNear returns for the attacker's team value.
        // Rate 1, base 0 and isskill false mean skill_rate is not applied and the attacker's own
        // element is used.
        return CreateDamage(src, targets, (float)1, 0, src.Info.element, false);
    }

    // 创建技能伤害
    public Com_DamageData CreateSkillDamage(BattleEntity src, Com_Skill skill)
    {
        var targets = new List<BattleEntity>();
        // Target.Get fills the list in place from the skill's targeter, with BuffType.smoke_skill
        // passed along to it.
        ECS.Target.Get(src, skill.targeter, src.Team.team, targets, BuffType.smoke_skill);
        // A skill with no target returns null only when its animation has cut_in equal to 1. Other
        // skills go on with an empty list and return data with no target units.
        if (targets.Count == 0&&skill.skillAnim.Anim.cut_in==1)
        {
            return null;
        }

        Utils.Log($"技能{skill.config.skill_id}准备中……");
        // 伤害型技能
        if (skill.type == Com_Skill.SkillType.Damage)
        {
            // Damage skills pass isskill true, so the attacker's skill_rate multiplies the result,
            // and the skill's configured element replaces the attacker's own.
            return CreateDamage(src, targets, skill.rate, skill.config.skill_base, skill.config.element, true);
        }
        // 治疗型技能
        else if (skill.type == Com_Skill.SkillType.Health)
        {
            return CreateHeath(src, targets, skill.rate, skill.config.skill_base);
        }
        // 特殊型技能
        else
        {
            // Any skill type other than Damage or Health goes here, and no amount is recorded for
            // it.
            return CreateBuff(src, targets);
        }
    }

    // 创建一个伤害数据
    public Com_DamageData CreateDamage(BattleEntity src, List<BattleEntity> targets, float skill, int skill_base,
        int damageelement,bool isskill)
    {
        // The stop roll happens once per action, not per target. When it stops the action, the
        // returned data has is_stop set and no target entries.
        var data = new Com_DamageData();


        // 是否直接停止行动
        CalculateStopChance(src, data);
        // 如果停止了行动，直接返回
        if (data.is_stop)
        {
            return data;
        }

        // 计算每一个目标受到的伤害
        foreach (var target in targets)
        {
            var damage = new Com_DamageData.DamageUnit();
            CalculateDamage(src, target, damage, skill, skill_base, damageelement,isskill);
            Utils.Log(damage.log);

            // Each target is the key for its own unit, which is computed independently of the
            // other targets.
            data.targets[target] = damage;
        }
        


        return data;
    }

    // 创建一个治疗数据
    public Com_DamageData CreateHeath(BattleEntity src, List<BattleEntity> targets, float skill, int skill_base)
    {
        // Heals share the stop roll with damage, but their units skip the element, tag and defense
        // steps entirely.
        var data = new Com_DamageData();

        // 是否直接停止行动
        CalculateStopChance(src, data);
        // 如果停止了行动，直接返回
        if (data.is_stop)
        {
            return data;
        }

        // 计算每一个目标获得的治疗
        foreach (var target in targets)
        {
            var damage = new Com_DamageData.DamageUnit();
            CalculateHealth(src, target, damage, skill, skill_base);
            Utils.Log(damage.log);
            damage.type = Com_DamageData.DamageUnit.DamageType.Heal;

            data.targets[target] = damage;
        }

        return data;
    }

    // 创建一个特殊技能数据
    public Com_DamageData CreateBuff(BattleEntity src, List<BattleEntity> targets)
    {
        var data = new Com_DamageData();

        // 是否直接停止行动
        CalculateStopChance(src, data);
        // 如果停止了行动，直接返回
        if (data.is_stop)
        {
            return data;
        }

        // 计算每一个目标获得的状态
        foreach (var target in targets)
        {
            var damage = new Com_DamageData.DamageUnit();
            // Buff actions only record a placeholder unit of type None for each target; no status
            // effect is computed here.
            damage.log = "上了一个buff/debuff";
            Utils.Log(damage.log);
            damage.type = Com_DamageData.DamageUnit.DamageType.None;

            data.targets[target] = damage;
        }
        return data;
    }

    
    // 计算一次伤害
    private void CalculateDamage(BattleEntity src, BattleEntity target, Com_DamageData.DamageUnit damage,
        float skill, int skill_base,int damageelement,bool isskill)
    {
        // Only entities whose type value is below 4 get the who-hits-whom header in the log. The
        // numeric steps run for every type.
        if ((int)src.Type.type < 4)
        {
            damage.log +=
                $"{src.Team.team}队位置{src.Position.posIndex}的{src.Info.name} 对 {target.Team.team}队位置{target.Position.posIndex}的{target.Info.name} 造成伤害\n";
        }

        // Every step after CalculateValue multiplies damage.value, so their order changes only the
        // logged subtotals. CalculateValue assigns the value, so it must come first or it would
        // overwrite the earlier multipliers.
        damage.type = Com_DamageData.DamageUnit.DamageType.Damage;
        // 以下 6 步，是伤害基本计算所需要步骤
        damage.restraint = Com_DamageData.DamageUnit.ElementRestraint.Normal;

        // 计算攻击属性的合计
        CalculateValue(src, target, damage, skill, skill_base,isskill);
        // 计算伤害加深（伤害减伤相反）
        CalculateDamageRate(src, target, damage);
        damage.log += $"进攻合算：{damage.value}\n";
        // 计算元素克制
        CalculateElement(src, target, damage,damageelement);
        damage.log += $"元素相克合算：{damage.value}\n";
        // 计算元素伤害加成和抵抗
        CalculateElementAdd(src, target, damage,damageelement);
        damage.log += $"元素加成合算：{damage.value}\n";
        // 计算标签伤害加成
        CalculateTag(src, target, damage);
        damage.log += $"tag加成合算：{damage.value}\n";
        // 计算总减伤
        CalculateDefense(src, target, damage);
        damage.log += $"减伤合算：{damage.value}";
    }


    // 计算治疗
    private void CalculateHealth(
        BattleEntity src,
        BattleEntity target,
        Com_DamageData.DamageUnit damage,
        float skill,
        int skill_base
    )
    {
        damage.log +=
            $"{src.Team.team}队位置{src.Position.posIndex}的{src.Info.name} 对 {target.Team.team}队位置{target.Position.posIndex}的{target.Info.name} 进行治疗\n";
        damage.type = Com_DamageData.DamageUnit.DamageType.Heal;
        // 计算攻击属性的合计
        CalculateValue(src, target, damage, skill, skill_base,true);

        // Both heal factors are 1 plus thousandths and are not clamped. A healer heal_rate of 300
        // and a target recover_rate of -100 give 1.3 × 0.9 = 1.17 times the base value.
        var heal = ECS.GetParam(src, BuffType.heal_rate) / 1000f + 1;
        var being = ECS.GetParam(target, BuffType.recover_rate) / 1000f + 1;
        // 治疗是攻击值乘
        damage.value = damage.value * heal * being;
        damage.log += $"治疗合算：{damage.value}\n";
    }

    // 计算攻击属性的合计
    private void CalculateValue(BattleEntity src, BattleEntity target, Com_DamageData.DamageUnit damage,
        float skill, int skill_base,bool isskill)
    {
        var attack = ECS.GetParamRate(src, BuffType.attack);
        damage.log += $"攻击力：{attack}\n";
        float skilleffected=1;
        
        if (isskill)
        {
            // A skill_rate of 200 gives a skill effect of 1.2; normal attacks keep 1.
            skilleffected = ECS.GetParam(src, BuffType.skill_rate)/ 1000f + 1;
          
            damage.log += $"技能倍率：{skill}\n";
            damage.log += $"技能效果提升：{skilleffected}\n";
        }
        else
        {
            damage.log+="无技能效果\n";
        }
        
        // 心情对属性的影响
        var val = src.Mood == null ? 10f : src.Mood.mood * 0.2f;
        // A missing Mood component counts as 10, the same as a mood of 50. The factor is (mood ×
        // 0.2 + 90) / 100, so mood 0 gives 0.9 and mood 100 gives 1.1.
        var mood = (val + 90) / 100f;
        // Example: attack 1000, skill effect 1.2, rate 1.5, mood factor 1.0 and base 50 give 1000
        // × 1.2 × 1.5 × 1.0 + 50 = 1850. The base is added before all later multipliers, so they
        // scale it too.
        damage.log += $"心情值影响比例：{mood}\n";
        // 伤害 = 攻击力 * 技能效果 * 技能倍率 * 心情 + 技能基础值
        damage.value = attack* skilleffected * skill * mood + skill_base;
    }

    // 计算MISS
    public bool CalculateMiss(BattleEntity src, BattleEntity target, Com_DamageData.DamageUnit damage)
    {
        // Entities with type value 4 or above never miss, and heal units never miss. A true return
        // means a miss.
        if (src == null || (int)src.Type.type >= 4)
            return false;
        // 治疗暂时不能MISS
        if (damage.type == Com_DamageData.DamageUnit.DamageType.Heal)
        {
            return false;
        }

        var rnd1 = Utils.Rand.NextDouble();
        var rnd2 = Utils.Rand.NextDouble();
        var src_cost = src == null
            ? 1f
            : ECS.GetParam(src, BuffType.hit_down_rate) / 1000f + 1;
        // Either die can cause a miss. rnd1 lies in [0, 1), so the first die misses only when
        // hit_down_rate is negative: -200 gives a threshold of 0.8 and a 20% miss. The second die
        // misses with the target's miss parameter as the chance, so 150 gives 15%.
        var testee_miss = ECS.GetParam(target, BuffType.miss) / 1000f;

        //目标未闪避判定
        var ret = rnd1 >= src_cost || rnd2 <= testee_miss;

        Utils.Log($"目标闪避判定：骰子1={rnd1}，命中={src_cost}；骰子2={rnd2}，闪避={testee_miss}；结果={(ret ? "未命中" : "命中")} \n");
        return ret;
    }

    // 计算行动停止概率
    private void CalculateStopChance(BattleEntity src, Com_DamageData data)
    {
        // Entities with type value 4 or above skip the roll, leaving is_stop as the new data
        // object holds it.
        if ((int)src.Type.type >= 4)
            return;
        // stop_chance is in thousandths. A value of 150 stops the action on rolls below 0.15, a
        // 15% chance.
        var stop_chance = ECS.GetParam(src, BuffType.stop_chance) / 1000f;
        // 测试行动停止概率是否发生
        var rnd = Utils.Rand.NextDouble();
        if (rnd < stop_chance)
        {
            data.is_stop = true;
            Utils.Log($"{src.Team.team}队位置{src.Position.posIndex}的行动，被昏迷停止了:{rnd}<{stop_chance}");
        }
        else
        {
            data.is_stop = false;
            Utils.Log($"{src.Team.team}队位置{src.Position.posIndex}的行动:{rnd}>={stop_chance}");
        }
    }


    // 计算元素克制关系
    private void CalculateElement(BattleEntity src, BattleEntity target, Com_DamageData.DamageUnit damage,int damageelement)
    {
        // Elements 1, 2 and 3 form a cycle: 1 beats 2, 2 beats 3, 3 beats 1. The winner gets ×1.2
        // and ToRestraint, the loser ×0.8 and BeRestraint, and any other pair keeps ×1 and Normal.
        damage.restraint = Com_DamageData.DamageUnit.ElementRestraint.Normal;
        float element_restrait_rate = 1;
     
            // 元素 1 =>2 =>3 =>1，单向克制，克制 20%，被克制 20%
            if (damageelement == 1)
            {
                if (target.Info.element == 2)
                {
                    damage.restraint = Com_DamageData.DamageUnit.ElementRestraint.ToRestraint;
                    element_restrait_rate = 1.2f;
                }
                else if (target.Info.element == 3)
                {
                    damage.restraint = Com_DamageData.DamageUnit.ElementRestraint.BeRestraint;
                    element_restrait_rate = 0.8f;
                }
            }
            // 元素 1 =>2 =>3 =>1，单向克制，克制 20%，被克制 20%
            if (damageelement == 2)
            {
                if (target.Info.element == 3)
                {
                    damage.restraint = Com_DamageData.DamageUnit.ElementRestraint.ToRestraint;
                    element_restrait_rate = 1.2f;
                }
                else if (target.Info.element == 1)
                {
                    damage.restraint = Com_DamageData.DamageUnit.ElementRestraint.BeRestraint;
                    element_restrait_rate = 0.8f;
                }
            }
            // 元素 1 =>2 =>3 =>1，单向克制，克制 20%，被克制 20%
            if (damageelement == 3)
            {
                if (target.Info.element == 1)
                {
                    damage.restraint = Com_DamageData.DamageUnit.ElementRestraint.ToRestraint;
                    element_restrait_rate = 1.2f;
                }
                else if (target.Info.element == 2)
                {
                    damage.restraint = Com_DamageData.DamageUnit.ElementRestraint.BeRestraint;
                    element_restrait_rate = 0.8f;
                }
            }

            // Elements 4 and 5 counter each other, but the direction follows the target's team,
            // not the element. Hitting a team 1 target gives ×1.2 and hitting any other team gives
            // ×0.8, whichever of the two is attacking.
            if (damageelement == 4 && target.Info.element == 5)
            {
                if (target.Team.team == 1)
                {
                    damage.restraint = Com_DamageData.DamageUnit.ElementRestraint.ToRestraint;
                    element_restrait_rate = 1.2f;
                }
                else
                {
                    damage.restraint = Com_DamageData.DamageUnit.ElementRestraint.BeRestraint;
                    element_restrait_rate = 0.8f;
                }
            }

            if (damageelement == 5 && target.Info.element == 4)
            {
                if (target.Team.team == 1)
                {
                    damage.restraint = Com_DamageData.DamageUnit.ElementRestraint.ToRestraint;
                    element_restrait_rate = 1.2f;
                }
                else
                {
                    damage.restraint = Com_DamageData.DamageUnit.ElementRestraint.BeRestraint;
                    element_restrait_rate = 0.8f;
                }
            }


        // The marker appended to the log is chosen by the restraint outcome and does not affect
        // the value.
        string restain_color = "#$d9e8ea33$#";
        if (damage.restraint == Com_DamageData.DamageUnit.ElementRestraint.ToRestraint)
        {
            restain_color = "#$2a62ed$#";
        }
        else if (damage.restraint == Com_DamageData.DamageUnit.ElementRestraint.BeRestraint)
        {
            restain_color = "#$15b127f2$#"; ;
        }
        
        damage.log += $"克制关系：{damageelement}=>{target.Info.element}{restain_color}\n";
        damage.value *= element_restrait_rate;
    }

    // 计算元素伤害和抵抗
    private void CalculateElementAdd(BattleEntity src, BattleEntity target, Com_DamageData.DamageUnit damage,int damageelement)
    {
        // Parameter names are built from the damage element. Element 2 reads element_2_attack on
        // the attacker and element_2_defense on the target.
        var element = "element_" + damageelement + "_attack";
        var add = ECS.GetParam(src, element) / 1000f + 1;
        damage.log += $"元素{damageelement}加成：{add}\n";

        element = "element_" + damageelement + "_defense";
        var resistance = ECS.GetParam(target, element) / 1000f;
        // Resistance is clamped at zero but the attack bonus is not. Attack 500 and defense 1000
        // give 1.5 × 1 / (1 + 1) = 0.75.
        if (resistance < 0)
            resistance = 0;
        damage.log += $"元素{damageelement}抗性：{resistance}({1/(1+resistance)})\n";
        damage.value *= add * (1f / (1 + resistance));
    }

    // 计算特殊 tag 加成伤害
    private void CalculateTag(BattleEntity src, BattleEntity target, Com_DamageData.DamageUnit damage)
    {
        float allrate = 1;
        // Tags come from every buff on the target and are collected in a set, so a tag carried by
        // several buffs counts once.
        HashSet<string> tags = new HashSet<string>();
        foreach (var buff in target.Buffs)
        {
            foreach (var tag in buff.tags)
            {
                tags.Add(tag);
            }
        }

        foreach (var tag in tags)
        {
            var param = "damage_tag_rate_" + tag;
            // Each target tag adds the attacker's damage_tag_rate_ value for that tag to a sum
            // that starts at 1 and is clamped at 0. Values of 200 and -100 on two tags give 1.1.
            var value = ECS.GetParam(src, param) / 1000f;
            allrate += value;
            damage.log += $"目标处于{tag}时的伤害加成{value}\n";
        }

        if (allrate < 0)
            allrate = 0;

        float srcadd = 1;
        // The same set is reused for the attacker's own buff tags, whose bonuses come from its
        // src_tag_damage_rate_ parameters.
        tags.Clear();
        foreach (var buff in src.Buffs)
        {
            foreach (var tag in buff.tags)
            {
                tags.Add(tag);
            }
        }
            
        foreach (var tag in tags)
        {
            var param = "src_tag_damage_rate_" + tag;
            var value = ECS.GetParam(src, param) / 1000f;
            srcadd += value;
            damage.log += $"攻击者处于{tag}时的伤害加成{value}\n";
        }

        if (srcadd < 0)
            srcadd = 0;


        // The two sums multiply, so 1.1 and 1.2 give 1.32.
        damage.value *= allrate * srcadd;
    }

    // 计算 Crit 伤害
    public long CalculateCrit(BattleEntity src, BattleEntity target, long damage)
    {
        // Dividing crit by 10 gives a percentage compared with a roll of 0 to 99. A crit of 250
        // gives 25, met by rolls 0 through 24, a 25% chance.
        var crit = ECS.GetParam(src, BuffType.crit) / 10f;
        var rnd = Utils.Rand.Next() % 100;
        if (rnd < crit)
        {
            // The crit multiplier starts at 2: crit_damage 500 gives 2.5, so 1000 becomes 2500,
            // with the cast to long dropping any fraction.
            var crit_val_add = ECS.GetParam(src, BuffType.crit_damage) / 1000f + 2;
            return (long)(damage * crit_val_add);
        }

        return damage;
    }

    // 计算攻击值的减伤
    private void CalculateDefense(
        BattleEntity src,
        BattleEntity target,
        Com_DamageData.DamageUnit damage)
    {
        // Negative defense is clamped to 0, so this step never raises damage. A defense of 500
        // becomes 0.5 and leaves 1 / 1.5 ≈ 0.667 of the value.
        var defense = ECS.GetParamRate(target, BuffType.defense) / 1000f;
        if (defense < 0)
            defense = 0;
        damage.log += $"目标减伤：{defense}({1/(1+defense)})\n";
        // 计算目标的减伤
        damage.value = damage.value * (1f / (1 + defense));
    }

    // 计算伤害加深
    private void CalculateDamageRate(BattleEntity src, BattleEntity target, Com_DamageData.DamageUnit damage)
    {
        // damage_rate is read from the target, so it scales damage taken: 300 gives ×1.3, and any
        // value at or below -1000 clamps the factor to 0.
        var rate = ECS.GetParam(target, BuffType.damage_rate) / 1000f + 1;
        if (rate < 0)
            rate = 0;
        damage.log += $"伤害加深：{rate}\n";
        damage.value = damage.value * rate;
    }
}
