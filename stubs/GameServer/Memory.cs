// Stand-in for the game's server: wearing and unlocking memory cards (Memory), from the memory table.
using LitJson;

public partial class GameServer
{
    /// <summary>Puts an owned memory in slot memory_index (0-2; slot 1 needs an evolved role) of an owned role that
    /// may wear it (its WearRoleIds empty or naming the role); the card in that slot comes off. Replies the entries
    /// that changed.</summary>
    JsonData Memory_SetMemory(Call c)
    {
        Account a = c.User;
        int id = c.Int("memory_id"), slot = c.Int("memory_index");
        JsonData role = OwnedRole(a, c.Int("role_id"));
        long roleId = Num(role, "role_id");
        JsonData memory = a.Memories.Find(m => Num(m, "memory_id") == id);
        RoleCheck(memory != null, "no such memory: " + id);
        RoleCheck(slot >= 0 && slot <= 2 && (slot != 1 || Int(role, "star") > 0), "slot not open");
        JsonData wear = Field(Row("memory", "memory_id", id), "WearRoleIds");
        RoleCheck(wear == null || !wear.IsArray || wear.Count == 0 || InList(wear, roleId.ToString()), "the role cannot wear it");
        JsonData changed = Arr();
        foreach (JsonData m in a.Memories)
        {
            if (m != memory && Num(m, "role_id") == roleId && Int(m, "memory_index") == slot)
            {
                m["role_id"] = 0;
                changed.Add(m);
            }
        }
        memory["role_id"] = roleId;
        memory["memory_index"] = slot;
        changed.Add(memory);
        return Obj("user_memory", changed, "changed", Obj("user_memory", changed));
    }

    /// <summary>Unlocks a memory not held yet whose row has a Cost, spending it.</summary>
    JsonData Memory_ActiveMemory(Call c)
    {
        Account a = c.User;
        int id = c.Int("memory_id");
        JsonData row = Row("memory", "memory_id", id);
        JsonData cost = Field(row, "Cost");
        RoleCheck(row != null && cost != null && cost.IsArray && cost.Count > 0, "the memory is not unlocked this way");
        RoleCheck(!a.Memories.Exists(m => Num(m, "memory_id") == id), "memory already held");
        ShopPay(a, cost, 1);
        JsonData memory = Obj("memory_id", id, "role_id", 0, "memory_index", 0, "createtime", Now);
        a.Memories.Add(memory);
        JsonData changed = ShopChanged(a, Mark(a), Obj());
        changed["user_memory"] = Arr(new[] { memory });
        return Obj("user_memory", memory, "changed", changed);
    }
}
