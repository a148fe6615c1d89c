/*
 * Stores enhancement rows per role and star in a static table keyed by role_id and then star,
 * filled by each row's load hook. Get returns only a row's Cost and GetEup returns the whole row;
 * both return null without logging when the row is absent. The attribute helpers turn rows into
 * stat bonuses and sum them over the stars below the one requested.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 角色突破配置
/// </summary>
public class RoleEupConfig : ConfigModel<RoleEupConfig>
{
    /// <summary>
    /// Static across all instances. Reset empties it so that a reload does not make Dictionary.Add
    /// throw on repeated role_id and star pairs.
    /// </summary>
    private static Dictionary<int, Dictionary<int, RoleEupConfig>> RoleConfigs = new Dictionary<int, Dictionary<int, RoleEupConfig>>();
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
        RoleConfigs.Clear();
    }

    public override void OnCheckLoadEnded()
    {
        base.OnCheckLoadEnded();
        if (!RoleConfigs.ContainsKey(role_id))
        {
            RoleConfigs.Add(role_id, new Dictionary<int, RoleEupConfig>());
        }
        // A duplicate star for the same role_id throws here.
        RoleConfigs[role_id].Add(star, this);
    }

    public static Cost Get(int role_id, int star)
    {
        if (!RoleConfigs.ContainsKey(role_id))
        {
            return null;
        }

        if (!RoleConfigs[role_id].ContainsKey(star))
        {
            return null;
        }

        return RoleConfigs[role_id][star].Cost;
    }

    public static RoleEupConfig GetEup(int role_id, int star)
    {
        if (!RoleConfigs.ContainsKey(role_id))
        {
            return null;
        }

        if (!RoleConfigs[role_id].ContainsKey(star))
        {
            return null;
        }

        return RoleConfigs[role_id][star];
    }

    /// <summary>
    /// Gets the role break times.
    /// </summary>
    /// <returns>The role break times.</returns>
    /// <param name="role_id">Role id.</param>
    public static int GetEupTimes(int role_id)
    {
        if (RoleConfigs.ContainsKey(role_id))
        {
            // Number of star rows for the role, not the highest star value.
            return RoleConfigs[role_id].Count;
        }

        return 0;
    }

    public static int GetEup(BasicAttribute type, int role_id, int star)
    {
        var role = GetEup(role_id, star);
        // An absent row counts as a bonus of 0.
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

        // Attribute types outside the switch give 0.
        return 0;
    }

    public static int GetAttribute(BasicAttribute type, int role_id, int star)
    {
        if (star > 0)
        {
            int total = 0;
            // Adds rows 0 to star-1: star 2 sums the bonuses of stars 0 and 1, and a star of 0 or
            // less returns 0.
            for (int i = 0; i < star; i++)
            {
                total += GetEup(type, role_id, i);
            }


            return total;
        }

        return 0;
    }
}
