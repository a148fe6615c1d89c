/*
 * Manages the buffs on battle entities: it builds Com_BuffData from sub-skill or skill-effect
 * configs, attaches them, ticks them every frame and removes them. Buffs from a damage record pass
 * through AddBuff(src, damage), which replaces non-stacking buffs and hands each one to
 * AddBuff(entity, buff). That overload may hold the buff in waitCutinBuffs during a cut-in, rolls
 * resistance, turns hot/dot into per-tick amounts and calls ActiveBuff to add stats into
 * entity.Add. Update advances timers, fires interval ticks, expires buffs and plays the summed
 * hot/dot, while RemoveBuff subtracts what activation added. CalculateDamage lets absorb, reflect
 * and shield pools soak incoming damage.
 */
using System.Collections.Generic;
using Anim;
using UnityEngine;
using DG.Tweening;

public class System_Buff : BattleECSSystem {
    /// <summary>
    /// Buffs held back while their target is using a skill that has a cut-in. AddBuff fills this
    /// list, Update passes its entries to AddBuff again, and both end-of-wave and end-of-battle
    /// clearing empty it.
    /// </summary>
    List<Com_BuffData> waitCutinBuffs = new List<Com_BuffData>();

    public System_Buff() { }


    /// <summary>
    /// Sub-skill buffs are passive. infiniteTime keeps Update from expiring them, isclear false
    /// keeps wave-end clearing away, and relieve_enabled false protects them from dispels. Their
    /// stats come from PropertyRate.Calculate filling buff.property.
    /// </summary>
    public Com_BuffData Create(SubSkillConfig cfg) {
		Com_BuffData buff = new Com_BuffData();
		buff.buff_id = cfg.sub_skill_id;
		buff.issubskill = true;
		buff.cond = cfg.Condition;
		buff.infiniteTime = true;
		buff.duration = 0;
		buff.isclear = false;
		buff.isshow = false;
		buff.relieve_enabled = false;
		buff.type = 2;
		buff.is_boss_resist = false;
		buff.info = cfg.description;
		buff.name = cfg.name;
		buff.resConfig = ConfigModel<ResourcesConfig>.Get(cfg.resource_id);
		cfg.PropertyRate.Calculate(buff);
		return buff;
	}
    /// <summary>
    /// Config times are in milliseconds and are converted to seconds, so a duration of 5000 becomes
    /// 5.0. Only types 0 to 2 are shown. Type 3 buffs are never stored in entity.Buffs by AddBuff.
    /// </summary>
    public Com_BuffData Create(SkillEffectConfig cfg)
    {
        Com_BuffData buff = new Com_BuffData();
        buff.buff_id = cfg.buff_id;
        buff.cond = cfg.AfterEffectCondition;
        buff.infiniteTime = false;
        buff.duration = cfg.duration / 1000.0f;
        buff.interval = cfg.interval / 1000.0f;
        buff.isclear = true;
        buff.isshow = cfg.type < 3;
        buff.relieve_enabled = (cfg.relieve_enabled == 1) ? true : false;
        buff.anime_player = cfg.anime_player;
        buff.anime_target = cfg.anime_target;
        buff.buffeffect_add = cfg.buffeffect_add;
        buff.buffeffect_running = cfg.buffeffect_running;
        buff.buff_effect_remove = cfg.buff_effect_remove;
        buff.buffeffect_trigger = cfg.buffeffect_trigger;
        buff.buff_anime = cfg.buff_anim;
        buff.type = cfg.type;
        buff.is_boss_resist = cfg.is_boss_resist == 0 ? false : true;
        buff.info = cfg.description;
        buff.name = cfg.buff_name;
        buff.resConfig = ConfigModel<ResourcesConfig> .Get(cfg.resource_id);
        cfg.PropertyRate.Calculate(buff);
        return buff;
    }

    /// <summary>
    /// Buffs are not removed here. Setting time to duration makes the next Update's expiry check
    /// remove them through RemoveBuff, which also subtracts their stats. Infinite buffs such as
    /// sub-skill buffs stay.
    /// </summary>
    public void ClearBuffsAtWaveEnd() {
        foreach (var entry in ECS.EntityManager.users) {
            BattleEntity entity = entry.Value;
            foreach (Com_BuffData buff in entity.Buffs) {
                // 移除伤害buff
                if (!buff.infiniteTime && buff.type < 2 && buff.isclear) {
                    buff.time = buff.duration;
                }
            }
        }
        waitCutinBuffs.Clear();
    }

    /// <summary>
    /// Every finite buff is removed at once. The loop runs backward because RemoveBuff shifts the
    /// buffs that follow.
    /// </summary>
    public void ClearBuffsAtBattleEnd() {
        foreach (BattleEntity entity in ECS.EntityManager.activeEntitys) {
            for (int i = entity.Buffs.Count - 1; i >= 0; --i) {
                Com_BuffData buff = entity.Buffs[i];
                if (!buff.infiniteTime) {
                    RemoveBuff(entity, i);
                }
            }
        }
        waitCutinBuffs.Clear();
    }

    public void ClearBuffAtDeath()
    {
    }
    /// <summary>
    /// With filter -1 every config is applied, 0 skips types 0 and 1, and 1 skips type 2. Each
    /// applied config is removed from damage.buffs. Configs skipped by the filter or by a dead
    /// target stay in the list for a later call.
    /// </summary>
    public void AddBuff(BattleEntity src, Com_DamageData damage, int filter = -1)
    {
        // When the source is dead, nothing is applied and damage.buffs is left untouched.
        if (src.Status != null && src.Status.action == Com_Status.Action.Death)
            return;

        foreach (var a in damage.buffs)
        {
            BattleEntity target = a.Key;
            for (int i = a.Value.Count - 1; i >= 0; --i)
            {
                SkillEffectConfig cfg = a.Value[i];
                if(a.Key.Status.action == Com_Status.Action.Death)
                    continue;
                if (filter == 0 && (cfg.type == 0 || cfg.type == 1))
                    continue;
                else if(filter == 1 && cfg.type == 2)
                    continue;

                Com_BuffData buff = null;
                // is_overlying 0 marks a non-stacking buff: an existing instance with the same id
                // is removed, undoing its stats, before a fresh one is made. Otherwise a second
                // instance is added beside the first.
                if(cfg.is_overlying == 0) {
                    int idx = -1;
                    buff = FindBuff(target, cfg.buff_id, ref idx);
                    if(buff != null) {
                        Utils.Log("Buff叠加" + cfg.buff_id);
                        RemoveBuff(target, idx);
                    }
                    buff = null;
                }
                if(buff == null) {
                    buff = Create(cfg);
                }
                // Elapsed time starts at 0, and ActiveBuff relies on this to add non-tick stats
                // only once.
                buff.time = 0;
                buff.src = src;
                Utils.Log("准备添加buff:" + cfg.buff_id);
                AddBuff(target, buff);
                
                a.Value.RemoveAt(i);
            }
        }
    }
    /// <summary>
    /// Steps run in this order: cut-in deferral, boss-resist roll, tag-immunity rolls, storing the
    /// buff, hot/dot scaling, activation, then visual effects. A buff that is resisted or deferred
    /// leaves no trace on the entity.
    /// </summary>
    public void AddBuff(BattleEntity entity, Com_BuffData buff)
    {
        // A type 0 buff landing on an entity in Skill action is queued if any of that entity's
        // timelines has a cut-in, with waitCutin keeping the target. If a non-stacking buff with
        // the same id is already queued, the new one is dropped.
        if (buff.type == 0 && entity.Status.action == Com_Status.Action.Skill) {
            foreach(Com_BuffData ewa in waitCutinBuffs) {
                if(ewa.buff_id == buff.buff_id && ConfigModel<SkillEffectConfig>.Get(buff.buff_id).is_overlying == 0)
                    return;
            }
            foreach(EffectTimeline time in entity.Timelines) {
                if(time.BattleAnim.cut_in > 0) {
                    buff.waitCutin = entity;
                    waitCutinBuffs.Add(buff);
                    return;
                }
            }
        }
        if(buff.is_boss_resist) {
            // The resist stat is per mille: 250 gives a rate of 0.25, so NextDouble resists about
            // one add in four.
            float rate = ECS.GetParam(entity, BuffType.boss_resist) / 1000.0f;
            if (Utils.Rand.NextDouble() < (double)rate) {
                Utils.Log(entity.Info.name + "添加debuff:" + buff.buff_id + "时被目标抵抗了");
                return;
            }
        }

        foreach(var tag in buff.tags) {
            // Each tag gets its own roll against its own "immunity_tag_" stat, and the first
            // success blocks the whole buff.
            string param = "immunity_tag_" + tag.ToString();
            if (Utils.Rand.NextDouble() < ECS.GetParam(entity, param) / 1000.0f) {
                Utils.Log(entity.Info.name + "添加debuff:" + buff.buff_id + "时被目标抵抗了");
                return;
            }
        }

		Utils.Log(entity.Info.name + "添加buff:" + buff.buff_id);

		// A type 3 buff is an instant effect. It is never stored, so Update never ticks it and
		// RemoveBuff never undoes it. Its effect comes only from the type 3 branch of ActiveBuff.
		if (buff.type != 3)
        {
            entity.Buffs.Add(buff);
        }
        

        if(buff.property[BuffType.hot] > 0)
        {
            int basevalue = ECS.GetParamRate(buff.src, BuffType.attack);
            int count = (int)(buff.duration/ buff.interval) + 1;
            // Spreads the per-mille total over the ticks. Example: attack 2000, hot 500, duration
            // 10 s, interval 2 s gives 6 ticks (one on add, then one per interval), so each tick
            // is 2000*500/1000/6 = 166. This replaces the stored property, so ActiveBuff then adds
            // the per-tick value.
            buff.property[BuffType.hot] = (int)(basevalue * buff.property[BuffType.hot] / 1000f / count);
        }
        // Dot is split the same way as hot, using the source's attack and the same tick count.
        if (buff.property[BuffType.dot] > 0)
        {
            int basevalue = ECS.GetParamRate(buff.src, BuffType.attack);
            int count = (int)(buff.duration / buff.interval) + 1;
            buff.property[BuffType.dot] = (int)(basevalue * buff.property[BuffType.dot] / 1000f / count);
        }
        // target must be set before activation, because UpdateBuffCond later adds and subtracts
        // stats through buff.target.
        buff.target = entity;
        ActiveBuff(entity, buff);
        // anime_player 0 plays the add and running effects on the target right away. The running
        // effect is saved so RemoveBuff can destroy it. Other anime_player values are played
        // through OnBuffTargetPlayEffect and OnBuffSrcPlayEffect.
        if (!buff.issubskill && buff.anime_player == 0)
        {
            PlayBuffEffect(entity, buff, buff.buffeffect_add);
            PlayBuffEffect(entity, buff, buff.buffeffect_running, true);
        }
        if (!buff.issubskill && buff.buff_anime != string.Empty)
        {
            entity.Spine.Unit.PlayAnimation(buff.buff_anime, true);
        }
    }
    /// <summary>
    /// Applies a buff's effect on add and on each interval tick, picking the first case that
    /// matches. Pool buffs (absorb, reflect, shield, suck) add nothing here because CalculateDamage
    /// draws them down. Type 3 runs only its first positive instant effect. Conditional buffs are
    /// left to UpdateBuffCond. All other buffs add their property values into entity.Add.
    /// </summary>
    private void ActiveBuff(BattleEntity entity, Com_BuffData buff)
    {
        if (buff.property[BuffType.absorbed] > 0 ||
            buff.property[BuffType.reflect] > 0 ||
            buff.property[BuffType.shield] > 0 ||
            buff.property[BuffType.suck] > 0)
        {
            return;
        }
        else if (buff.property[BuffType.knockback] != 0) {
            // This branch does not return, so after the push the loop below still adds the buff's
            // properties.
            entity.Spine.Unit.Knockback(buff.src, buff.property[BuffType.knockback]);
        }else if(buff.type == 3) {
            if(buff.property[BuffType.relieve_debuff] > 0) {
                // Each unit of relieve_debuff removes the first relievable type 0 or 1 buff, so a
                // value of 2 removes up to two. The break restarts the scan because removal shifts
                // the indices.
                for(int i = 0; i < buff.property[BuffType.relieve_debuff]; ++ i) {
                    for(int j = 0; j < entity.Buffs.Count; ++ j) {
                        var b = entity.Buffs[j];
                        if(b.type < 2 && b.relieve_enabled) {
                            RemoveBuff(entity, j);
                            break;
                        }
                    }
                }
                UpdateBuffIcons();
            } else if(buff.property[BuffType.relieve_buff] > 0) {
                for(int i = 0; i < buff.property[BuffType.relieve_buff]; ++ i) {
                    for(int j = 0; j < entity.Buffs.Count; ++ j) {
                        var b = entity.Buffs[j];
                        if(b.type == 2 && b.relieve_enabled) {
                            RemoveBuff(entity, j);
                            break;
                        }
                    }
                }
                UpdateBuffIcons();
            } else if(buff.property[BuffType.trump_power] > 0) {
                ECS.Trump.AddPower(entity, buff.property[BuffType.trump_power]);
            } else if(buff.property[BuffType.trump_power_rate] > 0) {
                ECS.Trump.AddPowerRate(entity, buff.property[BuffType.trump_power_rate]);
            } else if(buff.property[BuffType.heal] > 0) {
                Utils.Log("BUFF" + buff.buff_id + "对" + entity.Info.name + "造成瞬间" + buff.property[BuffType.heal] + "‰治疗");
                // Heal is the source's attack times heal per mille times one plus recover_rate per
                // mille. For example, attack 2000, heal 300 and recover_rate 100 give 2000 × 0.3 ×
                // 1.1 = 660.
                PlayHot(buff.src, entity, (int)(ECS.GetParamRate(buff.src, BuffType.attack) * buff.property[BuffType.heal] / 1000.0f * (ECS.GetParam(entity, BuffType.recover_rate) / 1000.0f + 1.0f)));
            } else if(buff.property[BuffType.damage] > 0) {
                Utils.Log("BUFF" + buff.buff_id + "对" + entity.Info.name + "造成瞬间" + buff.property[BuffType.damage] + "‰伤害");
                // This uses the same formula with the target's damage_rate. Going through PlayDot
                // means the target's absorb, reflect and shield buffs still apply.
                PlayDot(buff.src, entity, (int)(ECS.GetParamRate(buff.src, BuffType.attack) * buff.property[BuffType.damage] / 1000.0f * (ECS.GetParam(entity, BuffType.damage_rate) / 1000.0f + 1.0f)));
            } else {

            }
            return;
        }else if(buff.cond != null && buff.cond.Unit != null) {
            return;
        }
        // This also runs again on every interval tick from Update. For hot/dot that adds the
        // per-tick amount to a total that Update then plays and clears. Any other stat here is
        // added only on the first activation, while time is still 0.
        foreach (var entry in buff.property.values)
        {
            if (buff.time > 0 && entry.Key != "hot" && entry.Key != "dot")
                continue;
            entity.Add.values[entry.Key] += entry.Value;
        }
    }
    /// <summary>
    /// Returns the damage left after the target's pools. Example: input 500 against an absorb-200
    /// buff gives input 300 and absorbed 200, and that buff is removed. A shield-400 buff then
    /// drops to 100 and input becomes 0, so the method returns 0 and shows 200 as heal text on the
    /// target.
    /// </summary>
    public long CalculateDamage(BattleEntity src, BattleEntity target, long input)
    {
        long absorbed = 0;
        long suck = 0;
        long reflect = 0;

        // Buffs are ordered by elapsed time, ascending. Because the loop walks backward, the buff
        // that has run longest is drawn down first.
        target.Buffs.Sort((a, b) => a.time - b.time > 0 ? 1 : -1);

        // Walks backwards so RemoveBuff can drop the current index without skipping the next buff.
        // One buff may carry absorb, reflect and shield at once; a used-up pool only marks it,
        // and it is removed once after all three checks.
        for (int i = target.Buffs.Count - 1; i >= 0; --i)
        {
            Com_BuffData buff = target.Buffs[i];
            bool removed = false;
            if (buff.property[BuffType.absorbed] > 0)//吸收
            {
                if (input > buff.property[BuffType.absorbed])
                {
                    input -= buff.property[BuffType.absorbed];
                    absorbed += buff.property[BuffType.absorbed];
                    removed = true;
                }
                else
                {
                    buff.property[BuffType.absorbed] -= input;
                    absorbed += input;
                    input = 0;
                }
            }
            if (buff.property[BuffType.reflect] > 0) {//反弹
                if (input > buff.property[BuffType.reflect]) {
                    input -= buff.property[BuffType.reflect];
                    reflect += buff.property[BuffType.reflect];
                    removed = true;
                }else {
                    buff.property[BuffType.reflect] -= input;
                    reflect += input;
                    input = 0;
                }
            }
            if (buff.property[BuffType.shield] > 0) {
                if (input > buff.property[BuffType.shield]) {
                    input -= buff.property[BuffType.shield];
                    removed = true;
                }
                else {
                    buff.property[BuffType.shield] -= input;
                    input = 0;
                }
            }
            if (removed)
                ECS.Buff.RemoveBuff(target, i);
        }
        // Lifesteal is taken from the attacker's suck buffs on the damage left after the pools,
        // per mille: 1000 left with suck 100 gives 100. suck stays 0 when src is null, so the src
        // use below only happens with an attacker.
        if(src != null)
        foreach (Com_BuffData buff in src.Buffs)//吸血
        {
            if (buff.property[BuffType.suck] > 0)
            {
                suck += (int)(input * buff.property[BuffType.suck] / 1000f);
            }
        }
        if (suck > 0)
        {
            DamageAnim anim = src.Spine.Unit.CreateDamageText(TargetConfig.HitConfig, Com_DamageData.DamageUnit.DamageType.Heal);
            anim.Value = suck;
            anim.PlayDamage(src.Spine.Unit);
        }
        if(absorbed > 0)
        {
            DamageAnim anim = target.Spine.Unit.CreateDamageText(TargetConfig.HitConfig, Com_DamageData.DamageUnit.DamageType.Heal);
            anim.Value = absorbed;
            anim.PlayDamage(target.Spine.Unit);
        }
        if(reflect > 0 && src != null && src.Spine != null && src.Spine.Unit != null && src.Spine.Unit.Spine != null) {
            DamageAnim anim = src.Spine.Unit.CreateDamageText(TargetConfig.HitConfig, Com_DamageData.DamageUnit.DamageType.Damage);
            anim.Value = reflect;
            anim.PlayDamage(src.Spine.Unit);
        }
        return input;
    }
    /// <summary>
    /// Returns the first buff whose given property is positive, or null if there is none.
    /// </summary>
    public Com_BuffData GetBuff(BattleEntity entity, BuffType buff)
    {
        for (int i = 0; i < entity.Buffs.Count; ++i)
        {
            if (entity.Buffs[i].property[buff] > 0)
            {
                return entity.Buffs[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Undoes what activation added. hot and dot are skipped because their amounts were summed and
    /// cleared in Update. A conditional buff is undone only while actived, matching UpdateBuffCond.
    /// Callers that loop over Buffs must walk backward or break after calling it.
    /// </summary>
    private void RemoveBuff(BattleEntity entity, int idx)
    {
            Com_BuffData buff = entity.Buffs[idx];
            foreach(var a in buff.property.values) {
                if(a.Key == "hot" || a.Key == "dot" || (buff.cond != null && buff.cond.Unit != null && !buff.actived))
                    continue;
                entity.Add.values[a.Key] -= a.Value;
            }
            // A looping buff animation is replaced by idle, but only while the entity is alive.
            if(!buff.issubskill && entity.Buffs[idx].buff_anime != string.Empty && entity.Status.action != Com_Status.Action.Death)
            {
                entity.Spine.Unit.ShowIdle();
            }
            if(buff.buffeffect_running_object != null)
            {
                GameObject.Destroy(entity.Buffs[idx].buffeffect_running_object);
                entity.Buffs[idx].buffeffect_running_object = null;
            }
            if(!string.IsNullOrEmpty(buff.buff_effect_remove)) {
                PlayBuffEffect(entity, buff, buff.buff_effect_remove);
            }
			Utils.Log(entity.Info.name + "移除buff:" + entity.Buffs[idx].buff_id);
        entity.Buffs.RemoveAt(idx);
    }

    /// <summary>
    /// Responds only to changes in the condition. It adds every property value when the condition
    /// becomes true and subtracts them when it becomes false. The actived flag stops double
    /// counting, and RemoveBuff reads it to decide whether to undo.
    /// </summary>
    public void UpdateBuffCond(Com_BuffData buff)
    {
        if (buff.cond != null && buff.cond.Unit != null)
        {
            if (buff.cond.Cond(buff) && !buff.actived)
            {
                buff.actived = true;
                Utils.Log(buff.src.Info.name + " BUFF:" + buff.buff_id + " 生效");
                foreach (var entry in buff.property.values)
                {
                    buff.target.Add.values[entry.Key] += entry.Value;
                }
            }
            else if (!buff.cond.Cond(buff) && buff.actived)
            {
                buff.actived = false;
                Utils.Log(buff.src.Info.name + " BUFF:" + buff.buff_id + " 失效");
                foreach (var entry in buff.property.values)
                {
                    buff.target.Add.values[entry.Key] -= entry.Value;
                }
            }
        }
    }


    /// <summary>
    /// Runs only while the public status is Wait. Each queued cut-in buff is passed to AddBuff
    /// again and may be queued again if its target is still in a cut-in skill.
    /// </summary>
    public override void Update() {
        if(ECS.PublicStatus.status != Com_PublicStatus.Type.Wait)
            return;
        for(int i = waitCutinBuffs.Count - 1; i >= 0; -- i) {
            if(ECS.PublicStatus.status != Com_PublicStatus.Type.Cutin) {
                AddBuff(waitCutinBuffs[i].waitCutin, waitCutinBuffs[i]);
                waitCutinBuffs.RemoveAt(i);
            }
        }

        foreach (BattleEntity entity in ECS.EntityManager.activeEntitys)
        {
            for (int i = entity.Buffs.Count - 1; i >= 0; --i)
            {
                Com_BuffData buff = entity.Buffs[i];
                // A dead entity loses every buff, infinite ones included.
                if(entity.Status.action == Com_Status.Action.Death)
                {
                    RemoveBuff(entity, i);
                    continue;
                }
                UpdateBuffCond(buff);

                if (!buff.infiniteTime)
                {
                    if (buff.interval > 0)
                    {
                        // A tick fires when elapsed time crosses a multiple of interval. With
                        // interval 2, time 3.9 gives 1, and after a 0.2 s frame time is 4.1, which
                        // gives 2, so ActiveBuff fires once. A frame that crosses two multiples
                        // still fires only once.
                        int time1 = (int)(buff.time / buff.interval);
                        buff.time += UnityEngine.Time.deltaTime;
                        int time2 = (int)(buff.time / buff.interval);
                        if (time2 > time1)
                        {
                            ActiveBuff(entity, buff);
                        }
                    }
                    else
                    {
                        buff.time += UnityEngine.Time.deltaTime;
                    }

                    // Expiry is checked after the tick, so a tick that lands exactly on the
                    // duration still counts. With duration 10 and interval 2 there are ticks at 2,
                    // 4, 6, 8 and 10, plus the one on add, which makes 6, matching the count in
                    // AddBuff.
                    if (buff.time >= buff.duration)
                    {
                        RemoveBuff(entity, i);
                    }
                }
            }
            // The hot and dot ticks of all this entity's buffs this frame are played as one
            // number. A null source means no source statistics are credited, and the total is then
            // reset.
            if(entity.Add.values[BuffType.hot] > 0)
            {
                PlayHot(null, entity, entity.Add.values[BuffType.hot]);
                entity.Add.values[BuffType.hot] = 0;
            }
            if(entity.Add.values[BuffType.dot] > 0)
            {
                PlayDot(null, entity, entity.Add.values[BuffType.dot]);
                entity.Add.values[BuffType.dot] = 0;
            }
        }
        UpdateBuffIcons();
    }

    /// <summary>
    /// Shows heal text at the target's hit bone and credits the heal to the source's statistics
    /// when a source is given.
    /// </summary>
    void PlayHot(BattleEntity src, BattleEntity target, long value)
    {
        Utils.Log(target.Info.name + " 受到HOT治疗" + value);
        TargetConfig config = new TargetConfig();
        config.坐标类型 = TargetConfig.TargetType.目标方hit骨骼;
        DamageAnim anim = target.Spine.Unit.CreateDamageText(config, Com_DamageData.DamageUnit.DamageType.Heal);
        anim.Value = value;
        if (src != null)
        {
            src.Statistics.heal += value;
        }
        anim.PlayDamage(target.Spine.Unit);
    }

    /// <summary>
    /// The shown number is the damage after CalculateDamage's pools, while the statistics record
    /// the raw value from before them.
    /// </summary>
    void PlayDot(BattleEntity src, BattleEntity target, long value)
    {
        Utils.Log(target.Info.name + " 受到DOT伤害" + value);
        TargetConfig config = new TargetConfig();
        config.坐标类型 = TargetConfig.TargetType.目标方hit骨骼;
        DamageAnim anim = target.Spine.Unit.CreateDamageText(config, Com_DamageData.DamageUnit.DamageType.Dot);
        anim.Value = CalculateDamage(src, target, value);
        if(src != null)
        {
            src.Statistics.attack += value;
            target.Statistics.hurt += value;
        }
        anim.PlayDamage(target.Spine.Unit);
    }

    /// <summary>
    /// Refreshes the buff icons on both the ally head panels and the enemy panels.
    /// </summary>
    void UpdateBuffIcons()
    {
        foreach (BattleUnitInfoUI ui in ECS.View.UIView.Heads)
        {
            ui.UpdateBuffs();
        }
        foreach (BattleUnitInfoUI ui in ECS.View.UIView.Enemys)
        {
            ui.UpdateBuffs();
        }
    }

    /// <summary>
    /// Returns the first buff with this id and its index, or null with index -1 when none is found.
    /// </summary>
    Com_BuffData FindBuff(BattleEntity entity, int id, ref int index)
    {
        for(int i = 0; i < entity.Buffs.Count; ++ i) {
            Com_BuffData buff = entity.Buffs[i];
            if(buff.buff_id == id) {
                index = i;
                return buff;
            }
        }
        index = -1;
        return null;
    }
    /// <summary>
    /// Plays the trigger effect for buffs marked anime_player 2 and anime_target 1 on this entity.
    /// </summary>
    public void OnBuffTargetPlayEffect(BattleEntity target) {
        foreach(Com_BuffData buff in target.Buffs) {
            if(buff.anime_player == 2 && buff.anime_target == 1) {
                PlayBuffEffect(target, buff, buff.buffeffect_trigger);
            }
        }
    }
	/// <summary>
	/// Plays the trigger effect for buffs marked anime_player 1 and anime_target 0 on this entity.
	/// </summary>
	public void OnBuffSrcPlayEffect(BattleEntity target) {
        foreach(Com_BuffData buff in target.Buffs) {
            if(buff.anime_player == 1 && buff.anime_target == 0) {
                PlayBuffEffect(target, buff, buff.buffeffect_trigger);
            }
        }
    }
    /// <summary>
    /// Loads the prefab at "Effects/" plus path under the screen and places it one unit nearer the
    /// camera on z than the unit. It binds bone-following effects to the unit's Spine transform and
    /// mirrors the prefab for team 1. A null or empty path does nothing. With saved set, the object
    /// is kept so RemoveBuff can destroy it.
    /// </summary>
    public void PlayBuffEffect(BattleEntity entity, Com_BuffData buff, string path, bool saved = false) {
        if (!string.IsNullOrEmpty(path))
        {
                GameObject obj = Loader.GetViewPrefab("Effects/" + path, ECS.Screen.transform);
                obj.transform.position = entity.Spine.Unit.transform.position + new Vector3(0, 0, -1);
                SpineBoneEffect[] effects = obj.GetComponentsInChildren<SpineBoneEffect>();
                foreach(SpineBoneEffect effect in effects)
                    effect.SpineTransforn = entity.Spine.Unit.Spine.transform;
                SpineAnim anim = obj.GetComponent<SpineAnim>();
                if(anim != null)
                    anim.Entity = entity;
                if (entity.Team.team == 1)
                {
                    obj.transform.localEulerAngles = new Vector3(0, 180, 0);
                }
                if (saved) {
                    buff.buffeffect_running_object = obj;
                }
        }
    }
}
