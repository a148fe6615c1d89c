/*
 * Holds the few public fields of a user, filled from a server message or from the current player,
 * and resolves that user's icon.
 */
using UnityEngine;
using LitJson;
public class UserStruct
{
    public long uid;
    public int helper_id;
    public int star;
    public string name;
    public int level;

    public void UpdateInfoForMessage(JsonData data)
    {
        // Only keys present in the message overwrite fields, so a partial message keeps earlier
        // values. helper_id arrives as an object whose role_id and star are copied.
        if (data == null) return;

        JsonData temp = null;
        temp = data[ "user_id" ];
        if (null != temp)
        {
            this.uid = temp.ToLong();
        }
        temp = data[ "nickname" ];
        if (null != temp)
        {
            this.name = temp.ToString();
        }
        temp = data[ "level" ];
        if (null != temp)
        {
            this.level = temp.ToInt();
        }

        JsonData clothes = data[ "helper_id" ];
        if (null != clothes)
        {
            temp = clothes[ "role_id" ];
            if (null != temp)
            {
                this.helper_id = temp.ToInt();
            }
            temp = clothes[ "star" ];
            if (null != temp)
            {
                this.star = temp.ToInt();
            }
        }
    }

    public SpriteInfo GetIcon()
    {
        // For the player's own uid the icon comes from the current helper role, and helper_id and
        // star stored here are not used.
        if (uid == PlayerModel.I.user_id)
        {
            return RoleModel.Get(PlayerModel.I.helper_id).GetIcon();
        }
        else
        {
            SkinConfig config = ConfigModel<SkinConfig>.Get(helper_id);
            // Returns null when no skin config exists for helper_id.
            if (config == null) return null;
            return config.GetIcon(star);
        }
    }

    /// <summary>
    /// Single cached instance for the current player. uid is set only when it is created, while
    /// helper, name and star are refreshed on every GetFromPlayerModel call.
    /// </summary>
    static UserStruct Player = null;

    public static UserStruct GetFromPlayerModel()
    {
        if (Player == null)
        {
            Player = new UserStruct();
            Player.uid = PlayerModel.I.user_id;
        }
        RoleModel model = RoleModel.Get(PlayerModel.I.helper_id);
        Player.helper_id = model.skin.skin_id;
        Player.name = PlayerModel.I.nickname;
        Player.star = model.skin_star;

        return Player;
    }

    public static void ClearPlayer()
    {
        // The next GetFromPlayerModel call builds a new instance and reads user_id again.
        Player = null;
    }
}
