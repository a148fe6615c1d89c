using System.Collections.Generic;
using LitJson;

public class TownRequest : Request
{
    /// <summary>
    /// Stations the roles as the town's guards (sent as a JSON array of role ids).
    /// </summary>
    public static void SetRole(List<RoleModel> roles)
    {
        PostData data = new PostData();
        data.Add("guard", JsonMapper.ToJson(roles.ConvertAll(role => role.id)));
        Post("Town/Welfare", data, (JsonData json) =>
        {
            TownModel.User.roleEffectlist.Clear();
            TownModel.User.roleEffectlist.AddRange(roles);
        });
    }

    public static void SetTownName(string name)
    {
        PostData data = new PostData();
        data.Add("name", name);
        Post("Town/SetTownName", data, (JsonData json) =>
        {
            TownModel.User.town_name = name;
        });
    }
}
