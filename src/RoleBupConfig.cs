/*
 * Holds per-star break-up rows for each role and indexes them in a static two-level table, keyed
 * by role_id and then star, which is filled as each row finishes loading. Get resolves a row,
 * logging an error and returning null when the role or star is absent. GetBup reads one stat bonus
 * from a row, and GetAttribute adds up those bonuses over every star below the one requested.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 角色突破配置
/// </summary>
public class RoleBupConfig : ConfigModel<RoleBupConfig>
{
    /// <summary>
    /// Shared by all instances. Reset must empty it before rows are loaded again, because
    /// OnCheckLoadEnded uses Dictionary.Add and would throw on a repeated role and star pair.
    /// </summary>
    private static Dictionary<int, Dictionary<int, RoleBupConfig>> roleBupDatas = new Dictionary<int, Dictionary<int, RoleBupConfig>>();
    public int id;
    public int star;
    public int role_id;
    public Cost Cost;
    public int attack_up;
    public int hp_up;
    public int speed_up;
    public int product_up;
    public int autoquest_up;
    public int attack_rate;
    public int hp_rate;
    public int speed_rate;
    public int product_rate;
    public int autoquest_rate;

    public static void Reset()
    {
        roleBupDatas.Clear();
    }

    public override void OnCheckLoadEnded()
    {
        base.OnCheckLoadEnded();
        if (!roleBupDatas.ContainsKey(role_id))
        {
            roleBupDatas.Add(role_id, new Dictionary<int, RoleBupConfig>());
        }
        // Dictionary.Add throws ArgumentException when two rows share both role_id and star.
        roleBupDatas[role_id].Add(star, this);
    }

    public static RoleBupConfig Get(int roleid, int star)
    {
        if (!roleBupDatas.ContainsKey(roleid))
        {
            Utils.LogError("没有找到该角色的信息" + roleid);
            return null;
        }

        if (!roleBupDatas[roleid].ContainsKey(star))
        {
            Utils.LogError("没有找到该角色的信息" + roleid + "/" + star);
            return null;
        }

        return roleBupDatas[roleid][star];
    }

    /// <summary>
    /// Gets the role break times.
    /// </summary>
    /// <returns>The role break times.</returns>
    /// <param name="roleid">Role id.</param>
    public static int GetRoleBreakTimes(int roleid)
    {
        if (roleBupDatas.ContainsKey(roleid))
        {
            // Counts the star rows present for the role, not the highest star value; a role with
            // rows for stars 0, 1 and 2 gives 3.
            return roleBupDatas[roleid].Count;
        }

        return 0;
    }

    public static int GetBup(BasicAttribute type, int role_id, int star)
    {
        var role = Get(role_id, star);
        // A missing row contributes 0 to totals instead of failing, though Get still logs an error
        // for it.
        if (role == null)
            return 0;

        switch (type)
        {
            case BasicAttribute.Hp:
                return role.hp_up;
            case BasicAttribute.Attack:
                return role.attack_up;
            case BasicAttribute.Speed:
                return role.speed_up;

            case BasicAttribute.Quest:
                return role.autoquest_up;
            case BasicAttribute.Production:
                return role.product_up;
        }

        // Attribute types not listed in the switch give 0.
        return 0;
    }

    public static int GetAttribute(BasicAttribute type, int role_id, int star)
    {
        if (star > 0)
        {
            int total = 0;
            // Sums stars 0 through star-1: star 3 adds the bonuses of rows 0, 1 and 2, and a star
            // of 0 or below returns 0.
            for (int i = 0; i < star; i++)
            {
                total += GetBup(type, role_id, i);
            }

            return total;
        }

        return 0;
    }
}
