/*
 * Marks each held role with its RoleUseFor from the user_role_out map. LoadFromjson first resets
 * every role to None, then marks the listed ones through AddState. RemoveState is AddState with
 * None.
 */
using LitJson;

/// <summary>
/// Marks roles that are away (auto exploration, town, team). user_role_out is
/// {role_id: RoleUseFor number}.
/// </summary>
public static class RoleStateHelper
{
    public static void LoadFromjson(JsonData json)
    {
        foreach (RoleModel role in RoleModel.Datas.Values)
        {
            role.ChangeRoleUseFor(RoleUseFor.None);
        }
        // The reset runs before this check, so a missing or non-object map leaves every role at
        // None.
        if (json == null || !json.IsObject)
        {
            return;
        }
        foreach (string roleId in json.Keys)
        {
            AddState(int.Parse(roleId), (RoleUseFor)json[roleId].ToInt());
        }
    }

    public static void AddState(int roleId, RoleUseFor useFor)
    {
        RoleModel role = RoleModel.Get(roleId);
        // Ids of roles the player does not hold are skipped.
        if (role != null)
        {
            role.ChangeRoleUseFor(useFor);
        }
    }

    public static void RemoveState(int roleId)
    {
        AddState(roleId, RoleUseFor.None);
    }
}
