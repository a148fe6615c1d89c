using System.Collections.Generic;

/// <summary>
/// Picks the targets of skills and passives among the units on the field (trumps are never targets).
/// </summary>
public class System_Target : BattleECSSystem
{
    /// <summary>"kind:side" (see Com_TargetRange); an empty text gives null (no target).</summary>
    public Com_TargetRange Create(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }
        var range = new Com_TargetRange();
        string[] vs = text.Split(':');
        range.range = (Com_TargetRange.RangeType)vs[0].ToInt();
        range.enemy = vs.Length > 1 && vs[1].Trim() == "1";
        return range;
    }

    /// <summary>
    /// Adds to targets the living units that range reaches from entity (of team team). A unit whose
    /// hide value (e.g. smoke_skill) is above 0 is left out while others can be chosen; a unit with
    /// taunt draws a single-target pick of the other team.
    /// </summary>
    public void Get(BattleEntity entity, Com_TargetRange range, int team, List<BattleEntity> targets, BuffType hide)
    {
        if (range == null)
        {
            return;
        }
        if (range.range == Com_TargetRange.RangeType.Self)
        {
            if (entity.Position != null && !entity.IsDead)
            {
                targets.Add(entity);
            }
            return;
        }
        int side = range.enemy ? 1 - team : team;
        var pool = new List<BattleEntity>();
        foreach (var unit in Living(side))
        {
            if (hide == BuffType.none || ECS.GetParam(unit, hide) <= 0)
            {
                pool.Add(unit);
            }
        }
        if (pool.Count == 0)
        {
            pool = Living(side);
        }
        if (pool.Count == 0)
        {
            return;
        }
        if (range.range == Com_TargetRange.RangeType.All)
        {
            targets.AddRange(pool);
            return;
        }
        if (range.enemy)
        {
            var taunts = pool.FindAll(u => ECS.GetParam(u, BuffType.taunt) > 0);
            if (taunts.Count > 0)
            {
                pool = taunts;
            }
        }
        BattleEntity pick = pool[0];
        switch (range.range)
        {
            case Com_TargetRange.RangeType.Random:
                pick = pool[Utils.Rand.Next() % pool.Count];
                break;
            case Com_TargetRange.RangeType.LowHp:
                foreach (var unit in pool)
                {
                    if (HpShare(unit) < HpShare(pick))
                    {
                        pick = unit;
                    }
                }
                break;
            default:
                pick = ECS.Position.Nearest(entity, pool);
                break;
        }
        targets.Add(pick);
    }

    /// <summary>The living units of a team on the field now.</summary>
    public List<BattleEntity> Living(int team)
    {
        var list = new List<BattleEntity>();
        foreach (var unit in ECS.EntityManager.activeEntitys)
        {
            if (unit.Team.team == team && !unit.IsDead)
            {
                list.Add(unit);
            }
        }
        return list;
    }

    private static float HpShare(BattleEntity unit)
    {
        return unit.Unit.hp_max <= 0 ? 1 : ECS.GetParam(unit, BuffType.hp) / (float)unit.Unit.hp_max;
    }
}
