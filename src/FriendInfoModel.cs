/*
 * Holds a single profile, built either from a friend entry or from the player's own data, and
 * changes its relation in place. CurrentFriend is a static slot that SetCurrent fills.
 */
using LitJson;

/// <summary>
/// A player's profile as Friend/View sends it (a friend entry, see FriendModel), or the player's
/// own; CurrentFriend is the one last looked at.
/// </summary>
public class FriendInfoModel
{
    public static FriendInfoModel CurrentFriend;

    public long user_id;
    public string nickname = string.Empty;
    public int level;
    public string summary = string.Empty;
    public FriendRelation Relation;
    public UserStruct Helper = new UserStruct();

    public static FriendInfoModel LoadFirmJson(JsonData json)
    {
        // Parses with FriendModel and copies its fields, so missing keys keep FriendModel's
        // defaults.
        FriendModel friend = FriendModel.FromJson(json);
        return new FriendInfoModel
        {
            user_id = friend.user_id,
            nickname = friend.nickname,
            level = friend.level,
            summary = friend.summary,
            Relation = friend.Relation,
            Helper = friend.Helper,
        };
    }

    public static void SetCurrent(FriendInfoModel model)
    {
        CurrentFriend = model;
    }

    public static FriendInfoModel GetSelfModel()
    {
        PlayerModel player = PlayerModel.I;
        // Relation is left at its default value.
        FriendInfoModel model = new FriendInfoModel
        {
            user_id = player.user_id,
            nickname = player.nickname,
            level = player.level,
            summary = player.summary,
        };
        model.Helper.uid = player.user_id;
        model.Helper.name = player.nickname;
        model.Helper.level = player.level;
        // If no role matches helper_id, the helper's icon id and star stay 0. Otherwise the role's
        // skin id and skin star are used.
        RoleModel helper = RoleModel.Get(player.helper_id);
        if (helper != null)
        {
            model.Helper.helper_id = helper.skin_id;
            model.Helper.star = helper.skin_star;
        }
        return model;
    }

    public void SetFollow()
    {
        // Same transitions as FriendDataModel: Fans becomes All and anything else becomes Follow;
        // UnFollow turns All back to Fans, else None.
        Relation = Relation == FriendRelation.Fans ? FriendRelation.All : FriendRelation.Follow;
    }

    public void UnFollow()
    {
        Relation = Relation == FriendRelation.All ? FriendRelation.Fans : FriendRelation.None;
    }

    public void SetBlack()
    {
        Relation = FriendRelation.InMyBlack;
    }

    public void UnBlack()
    {
        Relation = FriendRelation.None;
    }
}
