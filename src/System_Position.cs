using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places the units on the battle screen (the player's side on the left, enemies on the right) and
/// finds the nearest opponent. Outside a cut-in a unit's transform is where it stands; during a
/// cut-in knockbacks move Position.position, which is put back on the transform when it ends.
/// </summary>
public class System_Position : BattleECSSystem
{
    /// <summary>Walking speed of every unit, screen units a second.</summary>
    public const float MoveSpeed = 240f;

    /// <summary>Start point of slot posIdx: team 0 from x -200 leftwards, team 1 from x 200 rightwards.</summary>
    public Vector3 GetPos(int team, int posIdx)
    {
        float x = 200f + 110f * posIdx;
        float y = -120f - 40f * (posIdx % 3);
        // Lower units are nearer to the camera.
        return new Vector3(team == 0 ? -x : x, y, y);
    }

    /// <summary>The living opponent of team at the front of its line, a taunting one first.</summary>
    public BattleEntity FindNear(int team)
    {
        var pool = ECS.Target.Living(1 - team);
        var visible = pool.FindAll(u => ECS.GetParam(u, BuffType.smoke_attack) <= 0);
        if (visible.Count > 0)
        {
            pool = visible;
        }
        var taunts = pool.FindAll(u => ECS.GetParam(u, BuffType.taunt) > 0);
        if (taunts.Count > 0)
        {
            pool = taunts;
        }
        BattleEntity near = null;
        foreach (var unit in pool)
        {
            // Team 0 faces right, so the enemy most to the left is nearest; the other way for team 1.
            float x = X(unit);
            if (near == null || (team == 0 ? x < X(near) : x > X(near)))
            {
                near = unit;
            }
        }
        return near;
    }

    public BattleEntity Nearest(BattleEntity from, List<BattleEntity> pool)
    {
        BattleEntity near = null;
        foreach (var unit in pool)
        {
            if (near == null || Distance(from, unit) < Distance(from, near))
            {
                near = unit;
            }
        }
        return near;
    }

    public static float X(BattleEntity unit)
    {
        return unit.Spine != null && unit.Spine.Unit != null ? unit.Spine.Unit.transform.localPosition.x : unit.Position.position.x;
    }

    /// <summary>Gap between two units along x, less half the target's width (a boss is wide).</summary>
    public float Distance(BattleEntity from, BattleEntity to)
    {
        if (from.Position == null || to.Position == null)
        {
            return 0;
        }
        return Mathf.Abs(X(to) - X(from)) - to.Unit.boundsWidth / 2f;
    }

    public bool InRange(BattleEntity from, BattleEntity to)
    {
        return Distance(from, to) <= from.Unit.attackRange;
    }

    /// <summary>Steps a unit toward its target; stops at the edge of its attack range.</summary>
    public void MoveTowards(BattleEntity unit, BattleEntity target, float dt)
    {
        Transform t = unit.Spine.Unit.transform;
        Vector3 pos = t.localPosition;
        float gap = Distance(unit, target) - unit.Unit.attackRange;
        float step = Mathf.Min(MoveSpeed * dt, Mathf.Max(gap, 0));
        pos.x += X(target) > pos.x ? step : -step;
        t.localPosition = pos;
    }

    public override void Update()
    {
        bool cutin = ECS.PublicStatus.status == Com_PublicStatus.Type.Cutin;
        foreach (var unit in ECS.EntityManager.activeEntitys)
        {
            if (unit.Spine == null || unit.Spine.Unit == null)
            {
                continue;
            }
            if (!cutin)
            {
                unit.Position.position = unit.Spine.Unit.transform.localPosition;
            }
        }
    }

    /// <summary>After a cut-in: units go where its knockbacks put them.</summary>
    public void Apply()
    {
        foreach (var unit in ECS.EntityManager.activeEntitys)
        {
            if (unit.Spine != null && unit.Spine.Unit != null)
            {
                unit.Spine.Unit.transform.localPosition = unit.Position.position;
            }
        }
    }
}
