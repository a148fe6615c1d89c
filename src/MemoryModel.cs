using LitJson;

/// <summary>
/// A memory card the player holds, keyed by its memory id; entry {memory_id, role_id,
/// memory_index, createtime}. A card worn by a role (role_id above 0) sits in that role's slot.
/// </summary>
public class MemoryModel : UserModel<MemoryModel, MemoryConfig>
{
    public RoleModel Role;
    public int index;
    public int createtime;

    public override void updateExtra(JsonData json)
    {
        base.updateExtra(json);
        UpdateValue(ref createtime, JsonField.Get(json, "createtime"));
        int roleId = Role == null ? 0 : Role.config_id;
        UpdateValue(ref roleId, JsonField.Get(json, "role_id"));
        UpdateValue(ref index, JsonField.Get(json, "memory_index"));
        Wear(RoleModel.Get(roleId), index);
    }

    /// <summary>
    /// Takes the card off the role wearing it and puts it in the role's slot (null: off).
    /// </summary>
    public void Wear(RoleModel role, int slot)
    {
        if (Role != null && index >= 0 && index < Role.memorys.Length && Role.memorys[index] == this)
        {
            Role.memorys[index] = null;
        }
        Role = role;
        index = slot;
        if (Role != null && slot >= 0 && slot < Role.memorys.Length)
        {
            if (Role.memorys[slot] != null && Role.memorys[slot] != this)
            {
                Role.memorys[slot].Role = null;
            }
            Role.memorys[slot] = this;
        }
    }

    public override void OnDelete()
    {
        Wear(null, 0);
    }
}
