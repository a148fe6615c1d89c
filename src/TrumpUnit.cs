/*
 * Effect event receiver for an entity: it forwards timeline completion to the action system and
 * applies buffs (0) or debuffs (1) from the timeline's damage data to Entity.
 */
using System;
using Spine;
using Spine.Unity;
using UnityEngine;
using Event = Spine.Event;

public class TrumpUnit : ActionEventSendObject
{
    public BattleEntity Entity;

    #region  事件逻辑
    public override void OnEffectTimelineFinished(EffectTimeline timeline)
    {
        BattleECS.ECS.Action.OnActionEnd(Entity, timeline);
    }
    public override void OnEffectPlayBuff(EffectActionBuff hit)
    {
        Com_DamageData dmg = hit.Timeline.DamageData;
        BattleECS.ECS.Buff.AddBuff(Entity, dmg, 0);
    }
    public override void OnEffectPlayDebuff(EffectActionDebuff hit)
    {
        Com_DamageData dmg = hit.Timeline.DamageData;
        BattleECS.ECS.Buff.AddBuff(Entity, dmg, 1);
    }
    #endregion
}
