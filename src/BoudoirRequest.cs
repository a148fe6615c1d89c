/*
 * Calls the boudoir endpoints for info, begin, end and cooldown reset. Begin and end send the
 * building id read from BoudoirModel.BoudoirBuildingModel, so that model must be filled before
 * they run. End passes its reply to BoudoirModel and to the role store. Info and reset pass their
 * replies only to BoudoirModel.
 */
using LitJson;

public class BoudoirRequest : Request
{
    public static void BoudoirInfo(Callback callback = null)
    {
        Post("Boudoir/Info", null, (json) =>
        {
            BoudoirModel.UpdateInfo(json);
            if (callback != null)
            {
                callback();
            }
        });
    }

    public static void BoudoirBegin(string roleId, Callback callback = null)
    {
        string building_uuid = BoudoirModel.BoudoirBuildingModel.id;
        PostData data = new PostData();
        data.Add("build_uuid", building_uuid);
        data.Add("role_id", roleId);
        Post("Boudoir/GuiGeBegin", data, (json) =>
        {
            if (callback != null)
            {
                callback();
            }
        });
    }

    public static void BoudoirEnd(RoleModel role, int interaction,  Callback callback = null)
    {
        string building_uuid = BoudoirModel.BoudoirBuildingModel.id;
        PostData data = new PostData();
        // The interaction count is sent to the server as user_score.
        data.Add("user_score", interaction);
        data.Add("build_uuid", building_uuid);
        data.Add("role_id", role.id);
        Post("Boudoir/GuiGeEnd", data, (json) =>
        {
            // The role's awake exp is recorded before the role store is updated from user_role, so
            // BoudoirModel keeps the value from before this reply.
            BoudoirModel.SetRoleLastAwakeExp(role.awakeExp);
            BoudoirModel.UpdateEnd(json);
            UserModel<RoleModel,RoleConfig>.UpdateFromJsonList(json["user_role"], "role_id", null);
            if (callback != null)
            {
                callback();
            }
        });
    }

    public static void BoudoirReset(Callback callback = null)
    {
        Post("Boudoir/ResetCoolingTime", null, (json) =>
        {
            BoudoirModel.UpdateReset(json);
            if (callback != null)
            {
                callback();
            }
        });
    }
}
