using System.Collections.Generic;
using LitJson;
using UnityEngine;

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

    /// <summary>
    /// Raises the town one level for the Cost of its level's town_lvup row (more roles may stay).
    /// </summary>
    public static void LevelUpTown()
    {
        Post("Town/LevelUp", null, (JsonData json) =>
        {
            TownModel.User.level = json["user_town"]["level"].ToInt();
        });
    }

    /// <summary>
    /// Loads another player's town: its buildings take the place of the player's (cached by the
    /// caller) and TownModel.User gets its friend fields.
    /// </summary>
    public static void GetFriendTown(long uid, Callback callback)
    {
        PostData data = new PostData();
        data.Add("fUid", uid);
        Post("Town/FriendTown", data, (JsonData json) =>
        {
            UserModel<BuildingModel, BuildingConfig>.LoadFromJsonList(json["user_build"], "build_uuid");
            TownModel.User.LoadFromFriendJson(json["user_town"]);
            callback();
        });
    }

    /// <summary>
    /// Builds a building from its blueprint on the tile pos (isLeft 0: turned, its width and
    /// height swapped); the reply's user_build adds it, its town_boom is the new prosperity.
    /// </summary>
    public static void Build(int buildId, Vector3Int pos, int isLeft)
    {
        PostData data = new PostData();
        data.Add("build_id", buildId);
        data.Add("x", pos.x);
        data.Add("y", pos.y);
        data.Add("is_left", isLeft);
        Post("Build/Build", data, (JsonData json) =>
        {
            UserModel<BuildingModel, BuildingConfig>.UpdateFromJsonList(json["user_build"], "build_uuid");
            PlayerModel.I.town_boom = json["town_boom"].ToInt();
        });
    }

    /// <summary>
    /// Raises the building one level for its level's BuildCost; the reply's user_build updates it,
    /// its town_boom is the new prosperity.
    /// </summary>
    public static void LevelUp(BuildingModel building)
    {
        PostData data = new PostData();
        data.Add("build_uuid", building.id);
        Post("Build/LevelUp", data, (JsonData json) =>
        {
            UserModel<BuildingModel, BuildingConfig>.UpdateFromJsonList(json["user_build"], "build_uuid");
            PlayerModel.I.town_boom = json["town_boom"].ToInt();
        });
    }
}
