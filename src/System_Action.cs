using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the units do each frame while the battle runs: the dead fall, ready skills are cast (one at
/// a time), the others walk to their target and attack when in range and their cooldown is over.
/// An attack or skill is an effect timeline; it ends in OnActionEnd.
/// </summary>
public class System_Action : BattleECSSystem
{
    /// <summary>Trump power that each attack of the player's side uses up (the gauge runs down to 0).</summary>
    public const int TrumpPowerPerAttack = 10;

    public override void Update()
    {
        if (ECS.PublicStatus.status != Com_PublicStatus.Type.Wait)
        {
            return;
        }
        UpdateDeaths();
        if (ECS.Winner.status != Com_Winner.Status.None)
        {
            return;
        }
        UpdateSkills();
        if (ECS.PublicStatus.status != Com_PublicStatus.Type.Wait)
        {
            return;
        }
        float dt = Time.deltaTime;
        foreach (var unit in ECS.EntityManager.activeEntitys.ToArray())
        {
            if (unit.IsDead)
            {
                continue;
            }
            unit.AttackAnim.attackCD -= dt;
            var action = unit.Status.action;
            if (action != Com_Status.Action.Free && action != Com_Status.Action.Move)
            {
                continue;
            }
            var target = unit.Target.target;
            if (target == null || target.IsDead || !ECS.EntityManager.activeEntitys.Contains(target))
            {
                target = unit.Target.target = ECS.Position.FindNear(unit.Team.team);
            }
            if (target == null)
            {
                unit.Status.action = Com_Status.Action.Free;
                unit.Spine.Unit.Idle();
                continue;
            }
            if (!ECS.Position.InRange(unit, target))
            {
                unit.Status.action = Com_Status.Action.Move;
                unit.Spine.Unit.FaceToEntity(target);
                unit.Spine.Unit.Run();
                ECS.Position.MoveTowards(unit, target, dt);
                continue;
            }
            unit.Status.action = Com_Status.Action.Free;
            unit.Spine.Unit.Idle();
            if (unit.AttackAnim.attackCD <= 0)
            {
                Attack(unit, target);
            }
        }
    }

    /// <summary>Seconds between two attacks: 150 / speed (speed 100 attacks every 1.5 s).</summary>
    public float AttackInterval(BattleEntity unit)
    {
        return 150f / Mathf.Max(1, ECS.GetParamRate(unit, BuffType.speed));
    }

    /// <summary>
    /// A dead unit falls once no more than one opponent still targets it (see BattleUnit.CheckDeath),
    /// then leaves the field; those that targeted it look for another.
    /// </summary>
    private void UpdateDeaths()
    {
        foreach (var unit in ECS.EntityManager.activeEntitys.ToArray())
        {
            if (!unit.IsDead)
            {
                continue;
            }
            foreach (var src in ECS.EntityManager.activeEntitys)
            {
                if (src.Target.target == unit && src.Status.action != Com_Status.Action.Attack && src.Status.action != Com_Status.Action.Skill)
                {
                    src.Target.target = null;
                }
            }
            unit.Spine.Unit.CheckDeath();
            var anim = unit.Spine.Unit.CurAnimName;
            if (anim == BattleSpineAnimName.death || anim == BattleSpineAnimName.death2 || anim == BattleSpineAnimName.None)
            {
                ECS.EntityManager.activeEntitys.Remove(unit);
                unit.Target.target = null;
            }
        }
    }

    /// <summary>
    /// Trumps on auto use their skill once their power is spent; then the first ready skill of any
    /// unit (System_Skill.GetSkill's order) is cast if its owner is free.
    /// </summary>
    private void UpdateSkills()
    {
        if (GameOption.BattleAuto)
        {
            for (int i = 0; i < 2 && i < ECS.EntityManager.trumps.Count; i++)
            {
                var trump = ECS.EntityManager.trumps[i];
                if (trump != null && trump.Skills.ContainsKey(Com_SkillTrigger.SkillActivityType.none) && ECS.GetParam(trump, BuffType.hp) <= 0)
                {
                    trump.Skills[Com_SkillTrigger.SkillActivityType.none][0].IsWaitDone = true;
                    trump.Unit.values[BuffType.hp] = trump.Unit.hp_max;
                    ECS.UISystem.ChangePower(trump);
                }
            }
        }
        foreach (var unit in ECS.EntityManager.activeEntitys.ToArray())
        {
            if (!unit.IsDead && unit.Status.action != Com_Status.Action.Attack)
            {
                ECS.Skill.CheckSkill(unit);
            }
        }
        BattleEntity owner = null;
        Com_Skill skill = null;
        ECS.Skill.GetSkill(ref owner, ref skill);
        if (skill == null)
        {
            return;
        }
        if (owner.Status != null && owner.Status.action != Com_Status.Action.Free && owner.Status.action != Com_Status.Action.Move)
        {
            return;
        }
        CastSkill(owner, skill);
    }

    /// <summary>A plain attack on the nearest opponent with the unit's attack animation.</summary>
    public void Attack(BattleEntity unit, BattleEntity target)
    {
        unit.AttackAnim.attackCD = AttackInterval(unit);
        unit.SkillTriggerValue.attackCount++;
        unit.SkillTriggerValue.attackOnceCount++;
        var damage = ECS.Damage.CreateAttackDamage(unit);
        if (damage.is_stop)
        {
            return;
        }
        unit.Status.action = Com_Status.Action.Attack;
        unit.Target.target = target;
        unit.Spine.Unit.FaceToEntity(target);
        var anim = unit.AttackAnim.Anim;
        unit.Spine.Unit.Attack(string.IsNullOrEmpty(anim.spine_anim) ? BattleSpineAnimName.attack.ToString() : anim.spine_anim);
        CountHits(damage);
        if (unit.Team.team == 0)
        {
            for (int i = 0; i < 2 && i < ECS.EntityManager.trumps.Count; i++)
            {
                if (ECS.EntityManager.trumps[i] != null)
                {
                    ECS.Trump.AddPower(ECS.EntityManager.trumps[i], TrumpPowerPerAttack);
                }
            }
        }
        Play(unit, anim, damage);
    }

    /// <summary>
    /// Casts a ready skill: its damage, heal or buffs on the targets, and its effect, after the
    /// cut-in when its animation has one. A skill triggered by attacks counts as an attack.
    /// </summary>
    public void CastSkill(BattleEntity unit, Com_Skill skill)
    {
        skill.IsWaitDone = false;
        var damage = ECS.Damage.CreateSkillDamage(unit, skill);
        if (damage == null)
        {
            return;
        }
        if (unit.AttackAnim != null)
        {
            unit.AttackAnim.attackCD = AttackInterval(unit);
        }
        if (skill.trigger.type == Com_SkillTrigger.SkillActivityType.attack_times || skill.trigger.type == Com_SkillTrigger.SkillActivityType.attack_times_once)
        {
            unit.SkillTriggerValue.attackCount++;
            unit.SkillTriggerValue.attackOnceCount++;
        }
        if (damage.is_stop)
        {
            return;
        }
        Utils.Log(unit.Info.name + " 释放技能 " + skill.config.skill_id);
        ECS.Skill.ReadyBuffs(unit, skill, damage);
        CountHits(damage);
        if (unit.Status != null)
        {
            unit.Status.action = Com_Status.Action.Skill;
        }
        var anim = skill.skillAnim.Anim;
        if (unit.Spine != null && unit.Spine.Unit != null)
        {
            var config = ConfigModel<EnemyInfoConfig>.Get(unit.Info.id, true);
            if (config == null || config.hide_skillname == 0)
            {
                unit.Spine.Unit.SetSkillName(skill.config.skill_name);
            }
            unit.Spine.Unit.Skill(string.IsNullOrEmpty(anim.spine_anim) ? BattleSpineAnimName.skill.ToString() : anim.spine_anim);
        }
        if (anim.cut_in > 0)
        {
            ECS.PublicStatus.status = Com_PublicStatus.Type.Cutin;
            ECS.StartCoroutine(PlayAfterCutIn(unit, anim, damage));
        }
        else
        {
            Play(unit, anim, damage);
        }
    }

    private IEnumerator PlayAfterCutIn(BattleEntity unit, BattleAnimConfig anim, Com_DamageData damage)
    {
        yield return ECS.Screen.CutInStart(unit);
        Play(unit, anim, damage);
    }

    private void Play(BattleEntity unit, BattleAnimConfig anim, Com_DamageData damage)
    {
        unit.Timelines.Add(ECS.PlayEffect(anim.src_path, unit.Sender, damage, anim));
    }

    private static void CountHits(Com_DamageData damage)
    {
        foreach (var target in damage.targets.Keys)
        {
            if (target.SkillTriggerValue != null)
            {
                target.SkillTriggerValue.hitCount++;
            }
        }
    }

    /// <summary>An attack or skill effect has ended: the unit is free again, and a cut-in ends.</summary>
    public void OnActionEnd(BattleEntity unit, EffectTimeline timeline)
    {
        unit.Timelines.Remove(timeline);
        if (unit.Status != null && unit.Status.action != Com_Status.Action.Death)
        {
            unit.Status.action = Com_Status.Action.Free;
        }
        if (timeline.BattleAnim != null && timeline.BattleAnim.cut_in > 0 && ECS.PublicStatus.status == Com_PublicStatus.Type.Cutin)
        {
            ECS.Screen.CutInEnd();
            ECS.StartCoroutine(ECS.Screen.CutOutStart());
            ECS.Position.Apply();
            ECS.PublicStatus.status = Com_PublicStatus.Type.Wait;
        }
        // A trump's skill greyed the HUD's switches out (BattleUIView.OnTrumpSkill*Click).
        if (unit.Status == null && ECS.Winner.status == Com_Winner.Status.None)
        {
            ECS.UI.SetBtnEnabled(true);
        }
    }
}
