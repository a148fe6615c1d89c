/*
 * Drives one battle unit's Spine character: it plays and sequences animations, moves the unit on
 * knockback, applies hp changes and turns timeline effect events into floating text and buff calls
 * on the ECS systems. Most animation changes go through RunAnim, which stops the previous
 * coroutine, and CurAnimName records the state the other methods check. OnEffectPlayDamage works
 * out miss, crit and buff changes and hands the result to a DamageAnim whose PlayDamage calls
 * ChangeHp. The realDamage gathered per hit is later shown once by OnEffectPlaySumDamage. ChangeHp
 * only marks Death; CheckDeath decides when the death clip and drops play.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Anim;
using BattleECS;
using Cysharp.Text;
using DG.Tweening;
using Spine;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Event = Spine.Event;

public class BattleUnit : ActionEventSendObject
{
    public BattleEntity Entity;
    public Transform SpineNode;

    public SkeletonAnimation Spine;
    public BattleUnitHp HpBar;
    public UISpriteRenderer SkillNameTips;

    public ColorTo HitColorTo;
    public Shake HitShake;

    /// <summary>
    /// Default animation: the loop queued after one-shot clips and the state that CurAnimName falls
    /// back to.
    /// </summary>
    private BattleSpineAnimName _def = BattleSpineAnimName.idle2;
    /// <summary>
    /// Tracked state read by Hit, Death, Run, Idle and CheckDeath; it is set before a clip starts,
    /// so during a delay it already names the coming clip.
    /// </summary>
    public BattleSpineAnimName CurAnimName = BattleSpineAnimName.idle2;
    private float animTime;
    List<DamageAnim> DamageAnimList = new List<DamageAnim>();

    private float _timedown;
    public GameObject EntryEffect;
    /// <summary>
    /// True while the entity has a stop_chance or shield parameter above zero; such units skip hurt
    /// animations, and PlayAnimation calls unless told to ignore it.
    /// </summary>
    public bool IsVertigo()
    {
        return ECS.GetParam(Entity, BuffType.stop_chance) > 0 || ECS.GetParam(Entity, BuffType.shield) > 0;
    }
    void Start()
    {
        // Only team 0 units get a head UI, taken from ECS.UI.Heads at the unit's position index.
        if (Entity.Team.team == 0)
        {
            ECS.UISystem.SetUnitUI(Entity, ECS.UI.Heads[Entity.Position.posIndex]);
        }
        else
        {
        }

        // Bosses don't use the per-unit bar: it is hidden and HpBar becomes null, so later code
        // can't assume HpBar exists.
        if (Entity.Type.type == Com_TypeData.Com_EntityType.boss || Entity.Type.type == Com_TypeData.Com_EntityType.multyboss)
        {
            HpBar.gameObject.SetActiveEx(false);
            HpBar = null;
        }
        else
        {
            ECS.UISystem.SetHpBar(Entity, HpBar);
        }
    }

 
    public void SetSkillName(string name)
    {
        // The key is localized first, and the result goes into the TextMesh on the tip's first
        // child.
        name = LocalizationMgr.I.GetLanguage(name);
        SkillNameTips.transform.GetChild(0).GetComponent<TextMesh>().text = name;
        SkillNameTips.SetActiveEx(true);
        SkillNameTips.GetComponent<Animator>().Play("SkillNameTipsSmall");
        // Hides after 2 seconds via Invoke; a second call within that time doesn't cancel the
        // first Invoke, so the earlier one can hide the newer tip.
        Invoke("DelayHide", 2f);
    }

    void DelayHide()
    {
        SkillNameTips.SetActiveEx(false);
    }
    public bool FaceToEntity(BattleEntity entity)
    {
        // Compares the local x of both units, and equal x counts as left. Returns true when the
        // unit now faces right.
        if (entity.Spine.Unit.transform.localPosition.x > this.transform.localPosition.x)
        {
            FaceToRight();
            return true;
        }
   
        FaceToLeft();
        return false;
    }
    public void FaceToRight()
    {
        // Facing is the sign of the Spine scale x, so the magnitude is kept and only the sign is
        // set.
        Spine.transform.localScale = new Vector3(Mathf.Abs(Spine.transform.localScale.x), Spine.transform.localScale.y, Spine.transform.localScale.z);
    }

    public void FaceToLeft()
    {
        Spine.transform.localScale = new Vector3(-Mathf.Abs(Spine.transform.localScale.x), Spine.transform.localScale.y, Spine.transform.localScale.z);
    }

    public BattleSpineAnimName DefAnimName
    {
        get
        {
            return _def;
        }
    }

    public void Run()
    {
        // Skipped when already running, so the looping run clip isn't restarted on every call.
        if (CurAnimName != BattleSpineAnimName.run)
        {
            RunAnim(OnPlayAnim(BattleSpineAnimName.run, true, false));
        }
    }


    public void Idle(bool check = false)
    {
        // Without check, only a running unit returns to idle, so idle doesn't cut off attack, hurt
        // or death clips.
        if (check || CurAnimName == BattleSpineAnimName.run)
        {
            RunAnim(OnPlayAnim(BattleSpineAnimName.idle2, true, false));
        }
    }
    void RunAnim(IEnumerator e)
    {
        // Stopping all coroutines cancels any pending delay or end-of-clip wait in an earlier
        // OnPlayAnim, so its later CurAnimName reset can't overwrite the new state; it also stops
        // any other coroutine on this component.
        StopAllCoroutines();
        StartCoroutine(e);
    }

    public void Knockback(BattleEntity src, float v)
    {
        // During Cutin the ECS position is moved directly; otherwise the transform is tweened.
        if (ECS.PublicStatus.status == Com_PublicStatus.Type.Cutin)
        {
            Vector3 pos = Entity.Position.position;
            // Pushes away from the source: a source on the left moves the unit right by v, and
            // equal x pushes it left.
            if (src.Position.position.x < pos.x)
            {
                pos.x = pos.x + v;
            }
            else
            {
                pos.x = pos.x - v;
            }

            Entity.Position.position = pos;
        }
        else
        {
            Vector3 pos = transform.localPosition;

            if (src.Spine.Unit.transform.localPosition.x < pos.x)
            {
                pos.x = pos.x + v;
            }
            else
            {
                pos.x = pos.x - v;
            }
            // Clamped to half the design width on each side; e.g. with a width of 1280, x=600
            // pushed right by 100 stops at 640.
            if (pos.x > Utils.DesignWidth / 2.0f)
            {
                pos.x = Utils.DesignWidth / 2.0f;
            }
            if (pos.x < -Utils.DesignWidth / 2.0f)
            {
                pos.x = -Utils.DesignWidth / 2.0f;
            }

            // A MoveTo component slides the unit to the new x over 0.1 s and releases itself when
            // done.
            MoveTo mv = gameObject.AddComponent<MoveTo>();
            mv.EndPos = pos;
            mv.Duration = 0.1f;
            mv.ReleaseType = Anim.ReleaseType.ReleaseAction;
        }
    }

    public void Attack(string name)
    {
        // The enum state is set here because the string overload of OnPlayAnim doesn't touch it;
        // backIdle queues the default loop and resets the state when the clip ends.
        CurAnimName = BattleSpineAnimName.attack;
        RunAnim(OnPlayAnim(name, false, true));
    }
    public void Skill(string name)
    {
        CurAnimName = BattleSpineAnimName.skill;
        RunAnim(OnPlayAnim(name, false, true));
    }

    public void Hit()
    {
        // The colour flash plays for any live unit that isn't charging, even a stunned one that
        // returns below.
        if (Entity.Status.action != Com_Status.Action.Death && CurAnimName != BattleSpineAnimName.charge)
        {
            HitColorTo.Replay();
        }

        if (IsVertigo())
        {
            return;
        }

        // Relies on enum order: only states ordered at or after hurt are replaced by the hurt
        // clip, which then returns to the default loop.
        if (CurAnimName >= BattleSpineAnimName.hurt)
        {
            RunAnim(OnPlayAnim(BattleSpineAnimName.hurt, false, true));
        }
    }

    public void Charge()
    {
        CurAnimName = BattleSpineAnimName.charge;
        // No return to idle: charge holds until another animation replaces it.
        RunAnim(OnPlayAnim(BattleSpineAnimName.charge, false, false));
    }

    public void Death()
    {

        // None or death2 means the death sequence is already over or running, so repeat calls do
        // nothing.
        if (CurAnimName == BattleSpineAnimName.None || CurAnimName == BattleSpineAnimName.death2)
        {
            return;
        }

        // Multi-part bosses play death2; only the plain death clip deactivates the object when it
        // ends.
        if (Entity.Type.type == Com_TypeData.Com_EntityType.multyboss)
        {
            RunAnim(OnPlayAnim(BattleSpineAnimName.death2, false, false));
        }
        else
        {
            RunAnim(OnPlayAnim(BattleSpineAnimName.death, false, false));
        }
    }

    public void ShowIdle()
    {
        RunAnim(OnPlayAnim(BattleSpineAnimName.idle2, true, false));
    }

    public void Entry()
    {
        try
        {
            // The entry effect is moved to the unit's world position before it is shown.
            if (EntryEffect != null)
            {
                EntryEffect.transform.position = transform.position;
                EntryEffect.SetActiveEx(true);
            }
            // Slots are reset to the setup pose so the show clip starts from a clean skeleton,
            // then the default loop is queued after it.
            Spine.Skeleton.SetSlotsToSetupPose();
            Spine.AnimationState.SetAnimation(0, "show", false);
            Spine.AnimationState.AddAnimation(0, DefAnimName.ToString(), true, 0);
        }
        catch (Exception e)
        {
            // name here is the GameObject's name, since this method has no local of that name.
            Utils.LogError(Entity.Info.name + "无法播放" + name + "\n" + e.Message + "\n" + e.StackTrace);
            CurAnimName = DefAnimName;
        }
       
    }

    public void Win(int idx, float delay)
    {
        // idx is fixed at 1, so the win clip is the one played after the delay.
        idx = 1;
        if (idx == 2)
        {
            RunAnim(OnPlayAnim(BattleSpineAnimName.win2, false, false, delay));
        }
        else
        {
            RunAnim(OnPlayAnim(BattleSpineAnimName.win, false, false, delay));
        }
    }

    IEnumerator OnPlayAnim(BattleSpineAnimName name, bool loop, bool backIdle, float delay = 0)
    {
        // The state is set before the null check and the delay, so callers see it at once; a
        // missing Spine reverts it.
        CurAnimName = name;
        if (Spine == null)
        {
            CurAnimName = DefAnimName;
            yield break;
        }

        if (delay > 0)
        {
            yield return Yielders.GetWaitForSeconds(delay);
        }

        // The nested iterator runs as a nested coroutine, so this one finishes only when the clip
        // ends.
        yield return OnPlayAnim(name.ToString(), loop, backIdle);
    }
    IEnumerator OnPlayAnim(string name, bool loop, bool backIdle)
    {
        Utils.Log(Entity.Info.name + " 播放动作 " + name);
        float time = 0;
        try
        {
            // A yield can't sit in a try block that has a catch, so the clip duration is captured
            // here and waited on afterwards. SetAnimation replaces whatever plays on track 0.
            time = Spine.AnimationState.SetAnimation(0, name, loop).Animation.Duration;
            if (backIdle)
            {
                // Queued with zero delay, the default loop starts right after this clip.
                Spine.AnimationState.AddAnimation(0, DefAnimName.ToString(), true, 0);
            }
        }
        catch (Exception e)
        {
            Utils.LogError(Entity.Info.name + "无法播放" + name + "\n" + e.Message + "\n" + e.StackTrace);
            CurAnimName = DefAnimName;
            yield break;
        }

        // Waits for the clip length; if a later RunAnim stops this coroutine, the steps below
        // never run.
        yield return new WaitForSeconds(time);
        // The state is reset only if no death began in the meantime.
        if (backIdle && CurAnimName != BattleSpineAnimName.None && CurAnimName != BattleSpineAnimName.death2)
        {
            Utils.Log(Entity.Info.name + " 播放动作" + name + "结束 " + DefAnimName);
            CurAnimName = DefAnimName;
        }

        // Only the plain death clip hides the unit; death2 leaves it active.
        if(name == "death")
        {
            this.gameObject.SetActiveEx(false);
        }
    }

    public void ChangeHp(long value)
    {
        // Heals don't revive: positive changes on a dead entity are dropped.
        if (value > 0 && Entity.Status.action == Com_Status.Action.Death)
        {
            return;
        }

        Entity.Unit.values[BuffType.hp] += value;
        // Example: hp 50 and value -80 gives -30, which is clamped to 0 and marked Death; this
        // sets only the status, and CheckDeath plays the animation.
        if (Entity.Unit.values[BuffType.hp] <= 0)
        {
            Entity.Unit.values[BuffType.hp] = 0;
            Entity.Status.action = Com_Status.Action.Death;
        }
        // Overheal is capped, e.g. hp 90 plus 30 with hp_max 100 gives 100.
        if (Entity.Unit.values[BuffType.hp] > Entity.Unit.hp_max)
        {
            Entity.Unit.values[BuffType.hp] = Entity.Unit.hp_max;
        }
        ECS.UISystem.ChangeHp(Entity);
    }

    public void CheckDeath()
    {
        if (Entity.Status.action == Com_Status.Action.Death && Entity.Spine.Unit.CurAnimName !=  BattleSpineAnimName.None &&  Entity.Spine.Unit.CurAnimName != BattleSpineAnimName.death2)
        {
            // Sources still targeting this entity; death plays only when at most one remains, so
            // it is put off while several attackers still target it.
            var src = ECS.EntityManager.GetSrcWithTarget(Entity);
            if (src.Count <= 1)
            {
                Utils.Log("准备死亡动画");
                Death();
                // Only team 1 units drop rewards.
                if (Entity.Team.team == 1)
                {
                    ECS.RewardSystem.DropItems(Entity);
                }
            }
            else
            {//会出现动画还没完成又被设置为死亡目标，过多，抱怨一下。
                Utils.Log("过多敌方将死者设为目标");
            }
        }
    }

    public void FadeOut()
    {
        // Fades the Spine to alpha 0 over 0.3 s; the action releases itself when done.
        var trans = Anim.Action.AddAction<FadeTo>(Spine);
        trans.End = 0;
        trans.ReleaseType = ReleaseType.ReleaseAction;
        trans.Duration = 0.3f;
    }

    #region  事件逻辑
    public override SkeletonAnimation GetSpine()
    {
        return Spine;
    }

    public override void OnEffectTimelineFinished(EffectTimeline timeline)
    {
        ECS.Action.OnActionEnd(Entity, timeline);
    }

    public override void OnEffectPlayHitAnimation()
    {
        Utils.Log(Entity.Info.name + " 开始播放受击动作，当前action" + Entity.Status.action);
        // Dead units ignore hit animation events.
        if (Entity.Status.action != Com_Status.Action.Death)
        {
            Hit();
        }
    }
    public override void PlayAnimation(string name, bool loop = true, bool ignoreVertigo = false)
    {
        if (ignoreVertigo == false && IsVertigo()) //眩晕状态
        {
            return;
        }

        try
        {
            // Only idle maps to idle2, and every other name is tracked as buff. The state is set
            // before SetAnimation, so it changes even if the clip fails. This bypasses RunAnim, so
            // a running OnPlayAnim coroutine can still reset the state when its wait ends.
            if (name == "idle")
            {
                CurAnimName = BattleSpineAnimName.idle2;
            }
            else
            {
                CurAnimName = BattleSpineAnimName.buff;
            }
            Spine.AnimationState.SetAnimation(0, name, loop);
        }
        catch (Exception e)
        {
            Utils.LogError(e.Message + "\n\n" + e.StackTrace);
        }
    }


    public override void OnEffectPlaySumDamage(EffectTimeline timeline)
    {
        Com_DamageData dmg = timeline.DamageData;
        Com_DamageData.DamageUnit unit = dmg.targets[Entity];
        BattleUnit fromunit = null;
        // The attacker is looked up as a BattleUnit only when its GetSpine returns a Spine.
        if (timeline.发起方.GetSpine() != null)
        {
            fromunit = timeline.发起方.GetComponent<BattleUnit>();
        }

        // A team 0 attacker is recorded as the stage's last damage source before any early return.
        if(timeline.发起方.GetSpine() != null && fromunit.Entity.Team.team == 0)
        {
            ECS.Stage.lastDamage = fromunit.Entity;
        }

        if (unit.type == Com_DamageData.DamageUnit.DamageType.None)
        {
            return;
        }

        if (ECS.PublicStatus.status != Com_PublicStatus.Type.Cutin) //全屏文字只有大招能播放
        {
            return;
        }


        // The sum text is placed at the target's hit bone.
        TargetConfig cfg = new TargetConfig();
        cfg.坐标类型 = TargetConfig.TargetType.目标方hit骨骼;
        DamageAnim vt = CreateDamageText(cfg, Com_DamageData.DamageUnit.DamageType.Sum);
        if (fromunit != null)
            vt.name = fromunit.Entity.Info.name + "#$182c083b$#";
        else
            vt.name = "#$5fe05f20$#";

        // realDamage holds the total of every hit's value from OnEffectPlayDamage; it is shown as
        // an int, then zeroed and marked finished so it appears once.
        vt.Value = (int)(unit.realDamage);
        vt.Restraint = unit.restraint;
        vt.PlayDamage(this);
        unit.damageFinished = true;
        unit.realDamage = 0;
    }
    public override void OnEffectPlayDamage(EffectActionHit hit, int idx, bool shake)
    {
        Com_DamageData dmg = hit.Timeline.DamageData;
        Com_DamageData.DamageUnit unit = dmg.targets[Entity];
        BattleUnit fromunit = null;
        if(hit.Timeline.发起方.GetSpine() != null)
        {
            fromunit = hit.Timeline.发起方.GetComponent<BattleUnit>();
        }

        if (hit.Timeline.发起方.GetSpine() != null && fromunit.Entity.Team.team == 0)
        {
            ECS.Stage.lastDamage = fromunit.Entity;
        }

        if (unit.type == Com_DamageData.DamageUnit.DamageType.None)
        {
            return;
        }

        // Each hit deals its share of the total, truncated: a value of 1000 with DamagePerc 0.3
        // gives 300.
        long totalvalue = (long)(unit.value * hit.DamagePerc);

        long value; //最终结果
        bool isCrit = false;

        // A null attacker is passed when it isn't a BattleUnit.
        bool miss = ECS.Damage.CalculateMiss(fromunit == null ? null : fromunit.Entity, Entity, unit);

        DamageAnim vt = null;
        // A miss only creates the miss text and returns: PlayDamage isn't called, nothing is added
        // to realDamage, hp doesn't change and no buff effects fire.
        if (miss)
        {
             vt = CreateDamageText(hit.生成坐标配置, Com_DamageData.DamageUnit.DamageType.Miss);
            value = 0;
            return;
        }
        else
        {
            if(fromunit == null)
            {
                value = totalvalue;
            }
            else
            {
                // CalculateCrit returns the possibly raised amount; a changed value on a Damage
                // hit counts as a crit and shakes the screen.
                value = ECS.Damage.CalculateCrit(fromunit.Entity, Entity, totalvalue);

                if (value != totalvalue && unit.type == Com_DamageData.DamageUnit.DamageType.Damage) //剩余的为伤害而不是治疗，才播震动。
                {
                    isCrit = true;
                    ECS.Screen.OnShake(0.2f, 10, 10);
                }
            }
        }

        // The text prefab follows unit.type, so heals get the heal text.
        vt = CreateDamageText(hit.生成坐标配置, unit.type);
        vt.IsCrit = isCrit;
        if (fromunit != null)
            vt.name = fromunit.Entity.Info.name + "#$182c083b$#";
        else
            vt.name = "#$5fe05f20$#";

        //计算buff对伤害的加成。
        if (unit.type != Com_DamageData.DamageUnit.DamageType.Heal)
        {
            // Heals skip buff modifiers, and every other type passes through them.
            value = ECS.Buff.CalculateDamage(fromunit == null ? null : fromunit.Entity, Entity, value);
        }
        // Accumulated per hit for the later Sum text.
        unit.realDamage += value;
        vt.Value = value;
        // Statistics credit the attacker's heal or attack total and, for non-heals, the target's
        // hurt total.
        if (fromunit != null)
        {
            if (unit.type == Com_DamageData.DamageUnit.DamageType.Heal)
            {
                fromunit.Entity.Statistics.heal += value;
            }
            else
            {
                fromunit.Entity.Statistics.attack += value;
                Entity.Statistics.hurt += value;
            }
        }
        vt.Restraint = unit.restraint;
        // PlayDamage is what changes hp, through ChangeHp in each text subclass.
        vt.PlayDamage(this);
        // Target buff effects fire only for a live target; attacker buff effects fire whenever the
        // attacker is known.
        if (Entity.Status.action != Com_Status.Action.Death)
        {
            ECS.Buff.OnBuffTargetPlayEffect(Entity);
        }
        if (fromunit != null)
        {
            ECS.Buff.OnBuffSrcPlayEffect(fromunit.Entity);
        }
        // When the hit's 连发 equals 1, this hit marks the target's damage finished.
        if (hit.连发 == 1)
        {
            unit.damageFinished = true;
        }
    }

    public DamageAnim CreateDamageText(TargetConfig cfg, Com_DamageData.DamageUnit.DamageType type)
    {
        GameObject go = null;
        switch (type)
        {
            // Damage, Crit and Dot share the normal text prefab; each text is created under the
            // unit's parent.
            case Com_DamageData.DamageUnit.DamageType.Damage:
            case Com_DamageData.DamageUnit.DamageType.Crit:
            case Com_DamageData.DamageUnit.DamageType.Dot:
                go = Loader.GetViewPrefab("Prefabs/Battle/Unit/DamageNormalAnim", this.transform.parent);
                break;
            case Com_DamageData.DamageUnit.DamageType.Miss:
                go = Loader.GetViewPrefab("Prefabs/Battle/Unit/DamageMissAnim", this.transform.parent);
                break;
            case Com_DamageData.DamageUnit.DamageType.Immunity:
                go = Loader.GetViewPrefab("Prefabs/Battle/Unit/DamageImmunityAnim", this.transform.parent);
                break;
            case Com_DamageData.DamageUnit.DamageType.Heal:
                go = Loader.GetViewPrefab("Prefabs/Battle/Unit/DamageHealthAnim", this.transform.parent);
                break;
            case Com_DamageData.DamageUnit.DamageType.Sum:
                go = Loader.GetViewPrefab("Prefabs/Battle/Unit/DamageSumAnim", this.transform.parent);
                break;
            case Com_DamageData.DamageUnit.DamageType.Absorbed:
                break;
            case Com_DamageData.DamageUnit.DamageType.Reflect:
                break;
            case Com_DamageData.DamageUnit.DamageType.Shield:
                break;
            case Com_DamageData.DamageUnit.DamageType.None:
                break;
        }

        DamageAnim vt = go.GetComponent<DamageAnim>();
        vt.IsCrit = false;
        // Slots reuse the first null entry; a destroyed DamageAnim compares equal to null in
        // Unity, so finished texts free their slots.
        bool isnew = true;
        int idx = 0;
        for (int i = 0; i < DamageAnimList.Count; i++)
        {
            if (DamageAnimList[i] == null)
            {
                DamageAnimList[i] = vt;
                isnew = false;
                idx = i;
                break;
            }
        }

        if (isnew)
        {
            idx = DamageAnimList.Count;
            DamageAnimList.Add(vt);
        }
        // The position comes from the target config, with z set 200 below the unit's local z.
        Vector3 position = cfg.GetPos(this.GetComponent<ActionEventSendObject>(), true);
        position.z = transform.localPosition.z - 200f;

        var tran = go.transform;
        tran.localPosition = position;
        return vt;
    }
    /// <summary>
    /// After 0.4 s this clears every slot in the list, not only the given anim.
    /// </summary>
    IEnumerator RemoveDamage(DamageAnim anim)
    {
        yield return new WaitForSeconds(0.4f);
        for (int i = 0; i < DamageAnimList.Count; i++)
        {
            DamageAnimList[i] = null;
        }
    }

    public override void OnEffectPlayHealth(EffectActionHit hit, int idx)
    {
        // Heals share the damage path; unit.type selects the heal text and skips buff modifiers.
        OnEffectPlayDamage(hit, idx, false);
    }

    public override void OnEffectPlayBuff(EffectActionBuff hit)
    {
        Com_DamageData dmg = hit.Timeline.DamageData;
        // The last argument is 0 for buffs and 1 for debuffs.
        ECS.Buff.AddBuff(Entity, dmg, 0);
    }
    public override void OnEffectPlayDebuff(EffectActionDebuff hit)
    {
        Com_DamageData dmg = hit.Timeline.DamageData;
        ECS.Buff.AddBuff(Entity, dmg, 1);
    }
    #endregion
}
