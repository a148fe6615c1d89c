// Stand-in for the game's server: a role's growth, gifts, nickname and skin (Role), from the role_* config tables.
using System;
using System.Collections.Generic;
using LitJson;

public partial class GameServer
{
    /// <summary>Error codes of the role calls: the role is not owned, or cannot take that step now.</summary>
    const int RoleUnknown = 30, RoleCannot = 31;

    /// <summary>The account's entry of role_id, or a RoleUnknown error.</summary>
    JsonData OwnedRole(Account a, int roleId)
    {
        JsonData role = a.Roles.Find(r => Num(r, "role_id") == roleId);
        if (role == null)
        {
            throw new GameError(RoleUnknown, "no such role: " + roleId);
        }
        return role;
    }

    /// <summary>game_config list[index1][index2], as the game's ExtraType.GetStarRarity reads it (index2 = rarity - 1).</summary>
    long GameConfigAt(string key, int index1, int index2)
    {
        JsonData list = Field(GameConfig, key);
        if (list == null || !list.IsArray || index1 < 0 || index1 >= list.Count || index2 < 0 || index2 >= list[index1].Count)
        {
            return 0;
        }
        return Num(list[index1][index2]);
    }

    int RoleMaxLevel(JsonData role)
    {
        return (int)GameConfigAt("MaxLvRoleEup", Int(role, "star"), Int(Row("role", "role_id", Int(role, "role_id")), "rarity") - 1);
    }

    /// <summary>The row of table whose role_id and step key (star, awake_lv) match, or null.</summary>
    JsonData RoleStep(string table, int roleId, string stepKey, int step)
    {
        return Rows(table).Find(r => Int(r, "role_id") == roleId && Int(r, stepKey) == step);
    }

    int RoleSteps(string table, int roleId)
    {
        return Rows(table).FindAll(r => Int(r, "role_id") == roleId).Count;
    }

    static void RoleCheck(bool ok, string msg)
    {
        if (!ok)
        {
            throw new GameError(RoleCannot, msg);
        }
    }

    /// <summary>{user_role: [entry], changed: {user_base, user_role, user_item, ...}} after a role's change.</summary>
    JsonData RoleReply(Account a, JsonData role, JsonData block = null)
    {
        JsonData changed = ShopChanged(a, Mark(a), block ?? Obj());
        changed["user_role"] = Arr(new[] { role });
        return Obj("user_role", Arr(new[] { role }), "changed", changed);
    }

    /// <summary>Spends soul for exp: soul × game_config.soul_to_role_exp × EffectRoleSup[1][success - 1]
    /// (success 1, a plain one), levelling through role_sup up to the level cap of the role's star.</summary>
    JsonData Role_Strengthen(Call c)
    {
        Account a = c.User;
        JsonData role = OwnedRole(a, c.Int("role_id"));
        int soul = c.Int("soul");
        int max = RoleMaxLevel(role);
        RoleCheck(soul > 0, "no soul given");
        RoleCheck(Int(role, "level") < max, "the role is at its level cap");
        ShopPay(a, Unit("soul", 0, soul), 1);
        const int success = 1;
        double rate = Math.Max(1, Int(GameConfig, "soul_to_role_exp"));
        JsonData effect = Field(GameConfig, "EffectRoleSup");
        if (effect != null && effect.IsArray && effect.Count > 1 && effect[1].Count >= success)
        {
            JsonData e = effect[1][success - 1];
            rate *= e.IsDouble ? (double)e : Num(e);
        }
        int level = Int(role, "level");
        long exp = Int(role, "exp") + (long)Math.Ceiling(soul * rate);
        for (long need; level < max && exp >= (need = Num(Row("role_sup", "level_id", level), "exp")); level++)
        {
            exp -= need;
        }
        role["level"] = level;
        role["exp"] = level >= max ? 0 : (int)exp;
        JsonData r = RoleReply(a, role);
        r["success"] = success;
        return r;
    }

    /// <summary>At the level cap, spends the role_eup row of the role's star for the next star.</summary>
    JsonData Role_Evolution(Call c)
    {
        Account a = c.User;
        JsonData role = OwnedRole(a, c.Int("role_id"));
        int id = Int(role, "role_id"), star = Int(role, "star");
        JsonData row = RoleStep("role_eup", id, "star", star);
        RoleCheck(row != null && star < RoleSteps("role_eup", id), "the role cannot evolve further");
        RoleCheck(Int(role, "level") >= RoleMaxLevel(role), "the role is below its level cap");
        ShopPay(a, Field(row, "Cost"), 1);
        role["star"] = star + 1;
        return RoleReply(a, role);
    }

    /// <summary>An evolved role below role.awake_lv_max whose awaken_score reaches the role_awake_lv row of its
    /// level spends the role_awake row of its level for the next level.</summary>
    JsonData Role_Awake(Call c)
    {
        Account a = c.User;
        JsonData role = OwnedRole(a, c.Int("role_id"));
        int id = Int(role, "role_id"), lv = Int(role, "awakening_level");
        JsonData row = RoleStep("role_awake", id, "awake_lv", lv);
        RoleCheck(Int(role, "star") > 0 && lv < Int(Row("role", "role_id", id), "awake_lv_max") && row != null,
            "the role cannot awaken further");
        RoleCheck(Int(role, "awaken_score") >= Int(Row("role_awake_lv", "lv_id", lv), "exp"), "awaken score too low");
        ShopPay(a, Field(row, "Cost"), 1);
        role["awakening_level"] = lv + 1;
        return RoleReply(a, role);
    }

    /// <summary>Below its break limit (the role's role_bup rows, at most role.role_bup), spends the role_bup row of
    /// its break count for one break more.</summary>
    JsonData Role_Broke(Call c)
    {
        Account a = c.User;
        JsonData role = OwnedRole(a, c.Int("role_id"));
        int id = Int(role, "role_id"), broke = Int(role, "broke");
        JsonData row = RoleStep("role_bup", id, "star", broke);
        RoleCheck(row != null && broke < Math.Min(RoleSteps("role_bup", id), Int(Row("role", "role_id", id), "role_bup")),
            "the role cannot break further");
        ShopPay(a, Field(row, "Cost"), 1);
        role["broke"] = broke + 1;
        return RoleReply(a, role);
    }

    /// <summary>Gives one item: a gift (item_type 2) raises love up to MaxRoleLove of the role's star, anything
    /// else raises mood up to MaxRoleMood. The role's GiftOffset/FoodOffset value for the item (1 loved, -1 hated)
    /// sets the feel (FeedRecordType: 0 favour, 2 common, 4 hate) and the rise (20, 10, 0).</summary>
    JsonData Role_TakeItem(Call c)
    {
        Account a = c.User;
        JsonData role = OwnedRole(a, c.Int("role_id"));
        int itemId = c.Int("item_id");
        JsonData item = Row("item", "item_id", itemId);
        RoleCheck(item != null, "no such item");
        ShopPay(a, Unit("item", itemId, 1), 1);
        JsonData cfg = Row("role", "role_id", Int(role, "role_id"));
        bool gift = Int(item, "item_type") == 2;
        int offset = (int)Num(Field(Field(cfg, gift ? "GiftOffset" : "FoodOffset"), itemId.ToString()));
        int feel = offset > 0 ? 0 : offset < 0 ? 4 : 2;
        int rise = offset > 0 ? 20 : offset < 0 ? 0 : 10;
        int rarityIndex = Int(cfg, "rarity") - 1;
        string key = gift ? "love" : "mood";
        long max = gift ? GameConfigAt("MaxRoleLove", Int(role, "star"), rarityIndex) : GameConfigAt("MaxRoleMood", 0, rarityIndex);
        role[key] = (int)Math.Min(max, Int(role, key) + rise);
        JsonData r = RoleReply(a, role);
        r["feel"] = feel;
        return r;
    }

    /// <summary>1 to 12 characters; an empty one goes back to the role's name.</summary>
    JsonData Role_SetNickname(Call c)
    {
        Account a = c.User;
        JsonData role = OwnedRole(a, c.Int("role_id"));
        string name = c["nickname"].Trim();
        if (name.Length > 12)
        {
            throw new GameError(Errors.BadNickname, "nickname too long");
        }
        role["nickname"] = name;
        return Obj("user_role", Arr(new[] { role }));
    }

    /// <summary>A skin of the role's skins list, at skin_star.</summary>
    JsonData Role_SetSkin(Call c)
    {
        Account a = c.User;
        JsonData role = OwnedRole(a, c.Int("role_id"));
        int skin = c.Int("skin_id");
        bool owned = false;
        for (int i = 0; i < role["skins"].Count; i++)
        {
            owned |= Num(role["skins"][i]) == skin;
        }
        RoleCheck(owned, "skin not owned");
        role["skin_id"] = skin;
        role["skin_star"] = c.Int("skin_star");
        return Obj("user_role", Arr(new[] { role }));
    }
}
