/*
 * Reads one player entry of a friend reply field by field, and orders entries for the lists.
 */
using LitJson;

/// <summary>
/// Another player in a friend list. Entry: {user_id, nickname, level, last_logintime, summary,
/// town_lv, relation (FriendRelation number), helper_id: {role_id, star}}.
/// </summary>
public class FriendModel
{
    public long user_id;
    public string nickname = string.Empty;
    public int level;
    public int last_logintime;
    public string summary = string.Empty;
    public int town_lv;
    public FriendRelation Relation;
    public UserStruct Helper = new UserStruct();

    public static FriendModel FromJson(JsonData json)
    {
        FriendModel model = new FriendModel();
        JsonData value;
        // Each field is set only when its key is present; a missing key leaves the default, such
        // as an empty nickname.
        if ((value = JsonField.Get(json, "user_id")) != null) model.user_id = value.ToLong();
        if ((value = JsonField.Get(json, "nickname")) != null) model.nickname = value.ToString();
        if ((value = JsonField.Get(json, "level")) != null) model.level = value.ToInt();
        if ((value = JsonField.Get(json, "last_logintime")) != null) model.last_logintime = value.ToInt();
        if ((value = JsonField.Get(json, "summary")) != null) model.summary = value.ToString();
        if ((value = JsonField.Get(json, "town_lv")) != null) model.town_lv = value.ToInt();
        // The number is cast as it is, so a value that matches no FriendRelation member is kept
        // unchanged.
        if ((value = JsonField.Get(json, "relation")) != null) model.Relation = (FriendRelation)value.ToInt();
        // The helper copies the player's own id, name and level; only its role and star come from
        // helper_id.
        model.Helper.uid = model.user_id;
        model.Helper.name = model.nickname;
        model.Helper.level = model.level;
        JsonData helper = JsonField.Get(json, "helper_id");
        if ((value = JsonField.Get(helper, "role_id")) != null) model.Helper.helper_id = value.ToInt();
        if ((value = JsonField.Get(helper, "star")) != null) model.Helper.star = value.ToInt();
        return model;
    }

    /// <summary>
    /// Latest login first, then higher level.
    /// </summary>
    public static int Sort(FriendModel a, FriendModel b)
    {
        // For example, logins of 100 and 200 put the 200 player first; equal logins compare level,
        // higher first.
        int result = b.last_logintime.CompareTo(a.last_logintime);
        return result != 0 ? result : b.level.CompareTo(a.level);
    }
}
